using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.XBrowserMng6;
using IXRIRIA.MATRIX6.XBrowserMng6.Common;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.Model.Manager;
using IXRIRIA.MATRIX6.XBrowserMng6.Properties;
using IXRIRIA.MATRIX6.XBrowserMng6.WebSocket;
using IXRIRIA.ZENRELIO.Core.Data;
using Newtonsoft.Json;
using Xunit;

namespace IXRIRIA.Tests.Portal
{
    /// <summary>
    /// XBrowserMng6 (053): the parts of the portal shell that do not touch WPF. The password change's RSA encryption,
    /// the per-user start screen the left menu stores and Program reads, the Excel processes the service leaves behind
    /// (XLProcessManager), and the local bridge (WebSocketServerHelper: "/rfb" frames of RFBArgument JSON in,
    /// RFBEventArgs JSON out) over the WebSockets stand-in's server half.
    /// </summary>
    public class BrowserMngTests
    {
        [Fact]
        public void PasswordIsEncryptedForThePortalsKey()
        {
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                RSAParameters key = rsa.ExportParameters(false);
                var info = new RSAPublicKeyInfo { publicKeyModulus = BitConverter.ToString(key.Modulus).Replace("-", "").ToLower(), publicKeyExponent = "10001" };

                string hex = MatrixHelper.RSAEncrypt(info, "new-password", 2048);

                Assert.Equal(512, hex.Length);
                Assert.Equal(hex.ToUpperInvariant(), hex);
                Assert.Equal("new-password", Encoding.UTF8.GetString(rsa.Decrypt(MatrixHelper.HexStringToByte(hex), false)));
                // A key the page did not send (not hex) gives no password at all.
                Assert.Equal("", MatrixHelper.RSAEncrypt(new RSAPublicKeyInfo { publicKeyModulus = "zz" }, "new-password"));
            }
        }

        [Fact]
        public void StartScreenIsKeptPerUserAndServer()
        {
            string saved = Settings.Default.DefaultScreenProfiles;
            try
            {
                // What the left menu's "start screen" item stores (ucMainLeftControl).
                var profiles = new Dictionary<string, string>();
                XmlDocument doc = DefaultScreen.CreateUserProfile("u1", "http://127.0.0.1/matrix", "REP0001", "Sales", "FLD01");
                profiles.Add(MTXEncoder.DoHash("u1http://127.0.0.1/matrix"), doc.OuterXml);
                Settings.Default.DefaultScreenProfiles = Global.SerializeXML(profiles);

                var property = new MatrixProperty { UserCode = "u1", BaseURL = "http://127.0.0.1/matrix", UsePortalMenu = true };
                Assert.Equal("REP0001", Program.GetDefaultScreenInfo(property, "ReportCode"));
                Assert.Equal("Sales", Program.GetDefaultScreenInfo(property, "ReportName"));

                // Another user of the same server, and a popup window, have no start screen.
                Assert.Equal("", Program.GetDefaultScreenInfo(new MatrixProperty { UserCode = "u2", BaseURL = property.BaseURL, UsePortalMenu = true }, "ReportCode"));
                property.UsePortalMenu = false;
                Assert.Equal("", Program.GetDefaultScreenInfo(property, "ReportCode"));
                Assert.Equal("REP0001", Program.GetDefaultScreenInfo(property, "ReportCode", true));
            }
            finally
            {
                Settings.Default.DefaultScreenProfiles = saved;
            }
        }

        [Fact]
        public void LeftExcelIdHeldByAnotherProgramIsNotKilled()
        {
            string saved = Settings.Default.XLProcessInfo;
            var service = new ServiceViewModel(null);
            using (Process other = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false }))
            {
                try
                {
                    // The last session recorded an Excel under this ID; another program holds it now.
                    var records = new Dictionary<string, XLProcessModel> { { "V-1", new XLProcessModel("V-1", (uint)other.Id) } };
                    Settings.Default.XLProcessInfo = Global.SerializeXML(records);
                    var janitor = new XLProcessManager(service);

                    // The one-minute collection, with no viewer open.
                    typeof(XLProcessManager).GetMethod("_tmrCollect_Elapsed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(janitor, new object[] { null, null });

                    Assert.False(other.WaitForExit(500));
                    Assert.DoesNotContain("V-1", Settings.Default.XLProcessInfo);
                }
                finally
                {
                    if (!other.HasExited) other.Kill();
                    Settings.Default.XLProcessInfo = saved;
                    Settings.Default.Save();
                }
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void BridgeTakesArgumentFramesAndPushesEvents()
        {
            int port = FreePort();

            using (var server = new WebSocketServerHelper())
            using (var connected = new ManualResetEventSlim())
            using (var client = new ClientWebSocket())
            {
                MXWebService page = null;
                RFBArgument received = null;
                server.OnConnected += (s, e) => { page = s as MXWebService; received = e; connected.Set(); };
                server.Listen(port);

                client.ConnectAsync(new Uri("ws://127.0.0.1:" + port + "/rfb"), CancellationToken.None).Wait(5000);
                var arg = new RFBArgument { CommandType = enCommandType.Connectioning, Tag = "T-1", Property = new MatrixProperty { WorkPath = Path.GetTempPath() } };
                byte[] frame = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(arg));
                client.SendAsync(new ArraySegment<byte>(frame), WebSocketMessageType.Text, true, CancellationToken.None).Wait(5000);

                Assert.True(connected.Wait(5000));
                Assert.NotNull(page);
                Assert.Equal("T-1", received.Tag);
                Assert.Equal(Path.GetTempPath(), received.Property.WorkPath);

                // The viewer pushes its events to the page as JSON text frames.
                page.PushMessage(new RFBEventArgs(enMessageType.REPORT_OPEN_EVENT, "REP0001"));
                var buffer = new byte[4096];
                WebSocketReceiveResult result = client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).Result;
                var pushed = JsonConvert.DeserializeObject<Dictionary<string, object>>(Encoding.UTF8.GetString(buffer, 0, result.Count));
                Assert.Equal((long)enMessageType.REPORT_OPEN_EVENT, (long)pushed["MessageType"]);
                Assert.Equal("REP0001", pushed["Message"]);
            }
        }

        /// <summary>The bridge's plain HTTP side answers a request without an argument with a file of its web root, and none from outside it.</summary>
        [Fact]
        public void BridgeServesFilesOfItsWebRootOnly()
        {
            int port = FreePort();
            string root = AppDomain.CurrentDomain.BaseDirectory;
            string outside = Path.Combine(Directory.GetParent(root.TrimEnd(Path.DirectorySeparatorChar)).FullName, "bridge-outside.txt");
            File.WriteAllText(Path.Combine(root, "bridge-inside.txt"), "inside");
            File.WriteAllText(outside, "outside");
            using (var server = new WebSocketServerHelper())
            {
                server.Listen(port);
                Func<string, string> get = path =>
                {
                    using (var tcp = new TcpClient("127.0.0.1", port))
                    {
                        byte[] request = Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");
                        tcp.GetStream().Write(request, 0, request.Length);
                        return new StreamReader(tcp.GetStream()).ReadToEnd();
                    }
                };
                Assert.EndsWith("\r\n\r\ninside", get("/bridge-inside.txt"));
                Assert.StartsWith("HTTP/1.1 404", get("/../bridge-outside.txt"));
            }
            File.Delete(outside);
            File.Delete(Path.Combine(root, "bridge-inside.txt"));
        }
    }
}
