/*
 * Starts designer tools in one of two ways. Some methods open Internet Explorer on a URL built by
 * Util.GetSSOToken. Others ask a local agent service to launch an executable found next to the
 * parent of the assembly directory. ExecuteProcess opens a WebSocket client to the agent, sends
 * one JSON command once the connection opens, and disposes the client on the first text reply,
 * which lets the blocking open return. Each method catches every exception and only logs it
 * through MTXTrace, so callers get no failure signal.
 */
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.WebSocket;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using WebSockets.Events;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public static class ExecuteProcessHelper
    {
        /// <summary>
        /// Both paths start with "/" and are joined by plain string concatenation onto the
        /// DirectoryInfo of the assembly directory's parent.
        /// </summary>
        static string iMetaExName = "/Matrix 4.0/MatrixMetaDesigner.exe";
        static string canvas6ExName = "/Bin/iCanvasDesigner.exe";

        public static void ExecuteCanvas(MatrixProperty property)
        {
            try
            {
                // The string returned for the base URL, user code and designer page is passed
                // straight to iexplore.exe as its argument.
                string url = Util.GetSSOToken(property.BaseURL, property.UserCode, property.BaseURL + "/iCanvas5/designer.jsp");
                ProcessStartInfo testProcStart = new ProcessStartInfo("iexplore.exe", url);
                Process.Start(testProcStart);
            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString()); }
        }

        public static void ExecuteCanvas6_64bit(MatrixProperty property)
        {
            try
            {
                string assemblyPath = MatrixProperty.AssemblyDirectory;
                // GetParent goes one level up, so an assembly directory C:\App\Module yields
                // C:\App and filePath C:\App/Bin/iCanvasDesigner.exe.
                DirectoryInfo path = Directory.GetParent(assemblyPath);

                string filePath = path + canvas6ExName;

                // Server URL and user code are joined as "{ServerURL}/@{UserCode}". The whole
                // string is encoded with MTXEncoder.Encrypt using the BASE64 type before becoming
                // the process argument.
                string urlEx = string.Format("{0}/@{1}", property.ServerURL, property.UserCode);

                ExecuteProcess(filePath, MTXEncoder.Encrypt(enEncodeType.BASE64, urlEx));

            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString()); }
        }

        public static void ExecuteCanvas6(MatrixProperty property)
        {
            try
            {
                string url = Util.GetSSOToken(property.BaseURL, property.UserCode, property.BaseURL + "/iStudio/designer.jsp");
                ProcessStartInfo testProcStart = new ProcessStartInfo("iexplore.exe", url);
                Process.Start(testProcStart);
            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString()); }
        }

        public static void ExecuteCanvas6_64bit(MatrixProperty property, string ReportCode = null)
        {
            try
            {
                string assemblyPath = MatrixProperty.AssemblyDirectory;
                DirectoryInfo path = Directory.GetParent(assemblyPath);

                string filePath = path + canvas6ExName;

                string urlEx = MTXEncoder.Encrypt(enEncodeType.BASE64, string.Format("{0}/@{1}", property.ServerURL, property.UserCode));
                // ReportCode follows the encoded URL after one space. When it is null,
                // string.Format inserts nothing, leaving the encoded URL plus a trailing space.
                string args = string.Format("{0} {1}", urlEx, ReportCode);

                ExecuteProcess(filePath, args);

            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString()); }
        }

        public static void ExecuteMetaDesinger(MatrixProperty property)
        {
            try
            {
                string assemblyPath = MatrixProperty.AssemblyDirectory;
                DirectoryInfo path = Directory.GetParent(assemblyPath);

                string iMetaPath = path + iMetaExName;

                // Every value is quoted after its flag. The -l, -c and -r options are always sent
                // as empty strings, and the user is passed as EncryptedUserCode rather than the
                // plain code.
                string args = string.Format(
                    " -s \"{0}\" -u \"{1}\" -l \"{2}\" -c \"{3}\" -r \"{4}\" -d \"{5}\" -g \"{6}\" ",
                    property.ServerURL, property.EncryptedUserCode, "", "", "", property.OrgPath, property.LanguageCode);

                ExecuteProcess(iMetaPath, args);
            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString()); }
        }

        /// <summary>
        /// 프로세스를 실행시킨다.
        /// </summary>
        public static void ExecuteProcess(string FilePath, string args)
        {
            try
            {
                var webSocketLogger = new WebSocketLogger();

                // The agent service is expected on the local loopback address, port 7801, path
                // /cmd.
                const string serviceSocketUri = "ws://127.0.0.1:7801/cmd";

                using (var agentServiceSocket = new AgentServiceWebSocketClient(trace: webSocketLogger))
                {
                    Uri uri = new Uri(serviceSocketUri);
                    // The first text frame is treated as the agent's answer. It is logged, then
                    // the sender is disposed so that OpenBlocking below returns.
                    agentServiceSocket.TextFrame += (s, e) =>
                    {

                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.DEBUG, string.Format("Service callback : {0}", e.Text));
                        var self = (AgentServiceWebSocketClient)s;
                        self.Dispose();
                    };

                    // Handlers are attached before OpenBlocking because that call does not return
                    // while the connection is open. The command number is the
                    // DeskTopFunctionCommand value cast to Int32.
                    agentServiceSocket.ConnectionOpened += (s, e) =>
                    {

                        JObject body = new JObject();
                        body.Add("Command", (Int32)DeskTopFunctionCommand.ExcuteProcessArgument);
                        body.Add("Filename", FilePath);
                        body.Add("Param", args);

                        agentServiceSocket.Send(body.ToString());
                    };

                    // If the agent never sends a text reply, this call keeps waiting until the
                    // connection closes some other way.
                    agentServiceSocket.OpenBlocking(uri); // block until connection closed (disposing stops blocking)

                }

            }
            catch (Exception ex)
            {
                // Connection failures, such as no agent listening on port 7801, end up here and
                // are only logged.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

        }
    }
}
