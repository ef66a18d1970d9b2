using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace IXRIRIA.Tests.XLRecoveryHelper
{
    public class ProgramTests
    {
        const string Office = @"Software\Microsoft\Office\16.0\Excel";

        [Fact]
        public void MainRepairsTheExcelOptionKeys()
        {
            using (var options = Registry.CurrentUser.CreateSubKey(Office + @"\Options"))
                options.SetValue("Options", 1, RegistryValueKind.DWord);
            Registry.CurrentUser.CreateSubKey(Office + @"\Resiliency\DocumentRecovery\abc").Dispose();

            var program = Assembly.Load("IXRIRIA.MATRIX6.XLRecoveryHelper").GetType("IXRIRIA.MATRIX6.XLRecoveryHelper.Program");
            program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "16" } });

            using (var options = Registry.CurrentUser.OpenSubKey(Office + @"\Options"))
            {
                Assert.Equal(0x43, options.GetValue("Options"));
                Assert.Equal(1, options.GetValue("DDEAllowed"));
                Assert.Equal(1, options.GetValue("ShowWindowsInTaskbar"));
            }
            Assert.Null(Registry.CurrentUser.OpenSubKey(Office + @"\Resiliency\DocumentRecovery"));
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\16.0");
        }
    }
}
