extern alias designer;
using System.Linq;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using designer::IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.Tests.MatrixServer;
using Xunit;
using DesignerUtil = designer::IXRIRIA.MATRIX6.DesignerModule.Common.Util;

namespace IXRIRIA.Tests.Designer
{
    /// <summary>The designer's single sign-on and session keep-alive against the server stand-in.</summary>
    public class DesignerServerTests : IClassFixture<MatrixServerFixture>
    {
        private readonly MatrixServerFixture _server;
        private readonly string _baseURL;

        public DesignerServerTests(MatrixServerFixture server)
        {
            _server = server;
            _baseURL = server.BaseURL.Substring(0, server.BaseURL.Length - "/servlet/".Length);
        }

        private int SessionsOf(string user)
        {
            return _server.Server.Sessions.Values.Count(u => u == user);
        }

        [Fact]
        public void SsoTokenLogsTheUserInOnce()
        {
            string token = DesignerUtil.GetSSOToken(_baseURL, "admin");
            Assert.False(string.IsNullOrEmpty(token));

            int before = SessionsOf("admin");
            string cookies = DesignerUtil.SSOLogin(_server.Connect(), _baseURL, token);
            Assert.Equal(before + 1, SessionsOf("admin"));
            Assert.Contains("JSESSIONID", cookies);

            // The token is good for one login only.
            DesignerUtil.SSOLogin(_server.Connect(), _baseURL, token);
            Assert.Equal(before + 1, SessionsOf("admin"));
        }

        [Fact]
        public void SessionCheckSignsOnThroughATokenUrl()
        {
            var property = new MatrixProperty { BaseURL = _baseURL, ServerURL = _server.ServerURL, UserCode = "designer" };
            int before = SessionsOf("designer");
            new WebSessionCheck(property).PostSessionSyncCheck();
            Assert.Equal(before + 1, SessionsOf("designer"));
        }
    }
}
