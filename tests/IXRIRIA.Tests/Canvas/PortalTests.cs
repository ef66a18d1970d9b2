using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.ZENRELIO.iPortal;
using IXRIRIA.ZENRELIO.iPortal.Model;
using Xunit;

namespace IXRIRIA.Tests.Canvas
{
    /// <summary>The portal client's (031) data call; its window stops at Internet Explorer's ActiveX instance under Mono.</summary>
    public class PortalTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public PortalTests(MatrixServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// A window relaunched by a portal popup ("baseURL|url|Base64(user)|") signs on with a one-time token from
        /// SimpleSSO.maf (frmMain.InitPortal appends it to the start URL); the portal page that redeems it opens a
        /// session of that user, once.
        /// </summary>
        [Fact]
        public void RelaunchedWindowGetsAOneTimeTokenOfItsUser()
        {
            string baseURL = server.BaseURL.Substring(0, server.BaseURL.Length - "/servlet/".Length);
            frmMain window = (frmMain)FormatterServices.GetUninitializedObject(typeof(frmMain));
            typeof(frmMain).GetProperty("Model", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, new PortalModel() { BaseURL = baseURL, UserCode = "portaluser" });

            string token = (string)typeof(frmMain).GetMethod("GetSSOToken", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, null);

            Assert.False(string.IsNullOrEmpty(token));
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                Assert.Equal("OK", client.UploadString(server.BaseURL + "sso_url_login.jsp", "token=" + token));
                Assert.Equal(1, server.Server.Sessions.Values.Count(user => user == "portaluser"));
                Assert.NotEqual("OK", client.UploadString(server.BaseURL + "sso_url_login.jsp", "token=" + token));
                Assert.Equal(1, server.Server.Sessions.Values.Count(user => user == "portaluser"));
            }
        }
    }
}
