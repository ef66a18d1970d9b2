using System;
using System.Globalization;
using System.Threading;
using Extensibility;
using IXRIRIA.MATRIX4.ExcelModule;
using Excel = Microsoft.Office.Interop.Excel;
using Xunit;

namespace IXRIRIA.Tests.Addins
{
    /// <summary>007: the add-in reads Excel's version ("14.0") as a number whatever the machine's number format.</summary>
    public class Matrix4AddinModuleTests
    {
        [Fact]
        public void DesignerHookIsLeftOutBelowVersion15UnderALocaleWithDotGroups()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var module = new AddinModule();
                Array custom = new object[0];
                module.OnConnection(new Excel.ApplicationClass { Version = "14.0" }, ext_ConnectMode.ext_cm_Startup, null, ref custom);

                // Excel 2010: no CBT hook (read as 140, the hook's user32 call would throw here), no designer mode.
                module.SetExcelHook();
                Assert.False(module.IsDesigner);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
