/*
 * Asks the local agent service to download and install a designer package. The public overload
 * maps a DesingerType to a source folder, a version file and a title, and builds the download URL
 * from BaseUrl plus SourceUrl. It then delegates to the string overload. That overload sends one
 * JSON InstallPackage command over a WebSocket and blocks until the agent's first text reply
 * disposes the client. Errors are logged, never rethrown.
 */
using System;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.WebSocket;
using Newtonsoft.Json.Linq;
using WebSockets.Events;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public static class InstallPackageHelper
    {
        private const int ShowMode = 1;
        private const int InstallFlag = 3;
        private const string UpdateFileName = "BIUpdate.exe";
        /// <summary>
        /// Source folder and version file come in pairs per designer. The Meta and Matrix pairs
        /// share the file name "MTXViewSetup.xml".
        /// </summary>
        public const string SourcePathMeta = "binary/MetaDesigner";
        public const string VersionFilePathMeta = "MTXViewSetup.xml";
        public const string SourcePathCanvas = "binary/MTXViewer";
        public const string VersionFilePathCanvas = "ScriptEditorSetup.xml";
        public const string SourcePathMatrix = "binary/belveLia";
        public const string VersionFilePathMatrix = "MTXViewSetup.xml";
        /// <summary>
        /// Appended directly to BaseUrl, so a BaseUrl ending in "/" produces a double slash.
        /// </summary>
        public const string SourceUrl = "/servlet/Download.maf";

        /// <summary>
        /// EXCEL has the same value as Matrix (0), so it is handled by the Matrix case in the
        /// switch.
        /// </summary>
        public enum DesingerType
        {
            Matrix = 0,
            MetaDesinger = 1,
            Canvas = 2,
            Canvas6 = 3,
            EXCEL = Matrix,
        }



        /// <summary>
        /// STUDIO_REPORT_TYPE is used only as the title for Canvas6, defaulting to "i-CANVAS".
        /// </summary>
        public static void InstallPackage(
            DesingerType desingerType, string BaseUrl, string langueageCode, string STUDIO_REPORT_TYPE = "i-CANVAS")
        {
            try
            {
                string downloadURL = BaseUrl + SourceUrl;

                // A DesingerType value outside these four cases sends nothing and returns
                // silently.
                switch (desingerType)
                {
                    case DesingerType.Matrix:
                        InstallPackage(downloadURL, SourcePathMatrix, VersionFilePathMatrix, "i-Matrix", langueageCode);
                        break;
                    case DesingerType.MetaDesinger:
                        InstallPackage(downloadURL, SourcePathMeta, VersionFilePathMeta, "i-META", langueageCode);
                        break;
                    case DesingerType.Canvas:
                        InstallPackage(downloadURL, SourcePathCanvas, VersionFilePathCanvas, "i-CANVAS", langueageCode);
                        break;

                    // Canvas6 reuses the Canvas source folder and version file and differs only in
                    // the title sent.
                    case DesingerType.Canvas6:
                        InstallPackage(downloadURL, SourcePathCanvas, VersionFilePathCanvas, STUDIO_REPORT_TYPE, langueageCode);
                        break;
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex);
            }
        }

        public static void InstallPackage(
            string downloadURL, string sourcePath, string versionFile, string title, string languageCode)
        {
            try
            {

                var webSocketLogger = new WebSocketTrace();

                const string serviceSocketUri = "ws://127.0.0.1:7801/cmd";

                using (var agentServiceSocket = new AgentServiceWebSocketClient(trace: webSocketLogger))
                {
                    Uri uri = new Uri(serviceSocketUri);
                    // The first text reply is logged as the agent's answer, and the sender is
                    // disposed so OpenBlocking returns.
                    agentServiceSocket.TextFrame += (s, e) =>
                    {

                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.DEBUG, string.Format("NewProcessPopup Service callback : {0}", e.Text));
                        var self = (AgentServiceWebSocketClient)s;
                        self.Dispose();
                    };

                    agentServiceSocket.ConnectionOpened += (s, e) =>
                    {
                        // Key names are case-sensitive as the agent receives them. SessionID is
                        // always sent as an empty string.
                        JObject body = new JObject();
                        body.Add("Command", (Int32)DeskTopFunctionCommand.InstallPackage);
                        body.Add("downloadURL", downloadURL);
                        body.Add("versionFile", versionFile);
                        body.Add("sourcePath", sourcePath);
                        body.Add("title", title);
                        body.Add("languageCode", languageCode);
                        body.Add("SessionID", "");

                        agentServiceSocket.Send(body.ToString());
                    };


                    // If the agent never replies, the call waits until the connection closes by
                    // other means.
                    agentServiceSocket.OpenBlocking(uri); // block until connection closed (disposing stops blocking)

                }
            }
            catch (Exception ex)
            {
                // A failure to reach the agent on port 7801 lands here and is only logged.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex);
            }
        }
    }
}
