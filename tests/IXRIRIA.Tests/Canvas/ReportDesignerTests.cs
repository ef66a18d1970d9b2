extern alias designer;
using System;
using System.Linq;
using System.Text;
using designer::IXRIRIA.MATRIX6.DesignerModule.Helper;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.Tests.MatrixServer;
using Newtonsoft.Json;
using Xunit;
using DesignerUtil = designer::IXRIRIA.MATRIX6.DesignerModule.Common.Util;

namespace IXRIRIA.Tests.Canvas
{
    /// <summary>
    /// The report designer launcher (050): its App is WPF and does not run here, so this takes its arguments through
    /// the calls App.Application_Startup and App.NewSession make, in the forms the portal passes.
    /// </summary>
    public class ReportDesignerTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public ReportDesignerTests(MatrixServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// argv[1], the Base64 property JSON of the page, loses the page's browser cookie, so NewSession's SSO token and
        /// login open a session of its own for the property's user, whose cookie the popup window then carries.
        /// </summary>
        [Fact]
        public void ThePropertyArgumentOpensANewSessionOfItsUser()
        {
            string baseURL = server.BaseURL.Substring(0, server.BaseURL.Length - "/servlet/".Length);
            string argument = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new MatrixProperty()
            { BaseURL = baseURL, ServerURL = server.ServerURL, UserCode = "reporter", ForceSimpleSSO = true, CookieString = "JSESSIONID=PAGE" })));

            MatrixProperty property = JsonConvert.DeserializeObject<MatrixProperty>(
                WebControlOptions.RemoveCookieDataForMatrixProperty(Encoding.UTF8.GetString(Convert.FromBase64String(argument))));
            Assert.Null(property.CookieString);
            Assert.True(property.ForceSimpleSSO);

            property.Token = DesignerUtil.GetSSOToken(property.BaseURL, property.UserCode, "");
            property.CookieString = DesignerUtil.SSOLogin(property.GetConnection(""), property.BaseURL, property.Token);

            string session = property.CookieString.Split(';').Select(c => c.Trim()).Single(c => c.StartsWith("JSESSIONID=")).Substring("JSESSIONID=".Length);
            Assert.Equal("reporter", server.Server.Sessions[session]);
        }
    }
}
