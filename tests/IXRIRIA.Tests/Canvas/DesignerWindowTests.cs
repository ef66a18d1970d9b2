extern alias designer;
using System;
using System.Drawing;
using System.Text;
using designer::IXRIRIA.MATRIX6.DesignerModule.Helper;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using designer::IXRIRIA.MATRIX6.DesignerModule.Views;
using Newtonsoft.Json;
using Xunit;

namespace IXRIRIA.Tests.Canvas
{
    /// <summary>
    /// The report designer launcher (050) opens 010's PopupWindow, a WPF window; this takes the page the window opens
    /// (PopupWindowStartPage) for the arguments of opendesigner/editreport as App reads them.
    /// </summary>
    public class DesignerWindowTests
    {
        [Fact]
        public void ADesignerWindowWithBoundsOnlyOpensTheDesignersAddress()
        {
            string propertyArgument = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new MatrixProperty()
            { BaseURL = "http://127.0.0.1:7032/matrix", DesignerMainURL = "http://127.0.0.1:7032/matrix/designer" })));
            MatrixProperty property = JsonConvert.DeserializeObject<MatrixProperty>(
                WebControlOptions.RemoveCookieDataForMatrixProperty(Encoding.UTF8.GetString(Convert.FromBase64String(propertyArgument))));

            // The normal request: argv[3] holds the window bounds, which is no URL, so App passes an empty one.
            Assert.Throws<UriFormatException>(() => new Uri(JsonConvert.SerializeObject(new Rectangle(0, 0, 800, 600))));
            Assert.Equal("http://127.0.0.1:7032/matrix/designer", PopupWindowStartPage.URL(property, true, ""));
            // An export carries its URL; a viewer window is no designer.
            Assert.Equal("http://127.0.0.1:7032/export", PopupWindowStartPage.URL(property, true, "http://127.0.0.1:7032/export"));
            Assert.Equal("", PopupWindowStartPage.URL(property, false, ""));
        }
    }
}
