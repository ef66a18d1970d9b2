using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Windows.Threading;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using MahApps.Metro.Controls;
using IXRIRIA.MATRIX6.XBrowserMng6.Common;
using IXRIRIA.MATRIX6.XBrowserMng6.WebSocket;
using System.ComponentModel;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Helper
{
    /// <summary>
    /// Asks the local agent service to download and install designer packages from the reporting
    /// server.
    /// </summary>
    public static class InstallHelper
    {
        /// <summary>
        /// Designer에서 쓰일 패키지 설치
        /// 설치 대상
        ///  i-META Designer 
        ///  i-META BelveLia Viewer
        /// </summary>
        public static void InstallPackage(InstallPackageHelper.DesingerType desingerType, string BaseUrl, string langueageCode, string STUDIO_REPORT_TYPE="i-CANVAS")
        {
            try
            {
                // Every package is fetched through the same download servlet under BaseUrl.
                string downloadXMLurl = BaseUrl + "/servlet/Download.maf";
                switch (desingerType)
                {
                    // The belveLia viewer and the Designer share MTXViewSetup.xml but come from
                    // different server folders.
                    case InstallPackageHelper.DesingerType.Matrix:
                        InstallPackage(
                            downloadXMLurl
                            , "binary/belveLia"
                            , "MTXViewSetup.xml"
                            , "i-META"
                            , langueageCode
                            );
                        break;
                    case InstallPackageHelper.DesingerType.MetaDesinger:
                        InstallPackage(
                            downloadXMLurl
                            , "binary/MetaDesigner"
                            , "MTXViewSetup.xml"
                            , "i-META"
                            , langueageCode
                            );
                        break;
                    // The script editor and the report designer use the same package. Only the
                    // report designer's title can be overridden by STUDIO_REPORT_TYPE.
                    case InstallPackageHelper.DesingerType.Canvas:
                        InstallPackage(
                            downloadXMLurl
                            , "binary/MTXViewer"
                            , "ScriptEditorSetup.xml"
                            , "i-CANVAS"
                            , langueageCode
                            );
                        break;
                    case InstallPackageHelper.DesingerType.Canvas6:
                        InstallPackage(
                            downloadXMLurl
                            , "binary/MTXViewer"
                            , "ScriptEditorSetup.xml"
                            , STUDIO_REPORT_TYPE
                            , langueageCode
                            );
                        break;
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("XBrowserMng6", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.TailError, ex.ToString());
            }
        }

        /// <param name="downloadURL">
        /// i-CANVAS Service URL
        /// </param>
        /// <param name="sourcePath">
        /// i-CANVAS에서 업데이트 파일을 받아가려면, 클라이언트는 반드시 서버의 webapps/MTXViewer 경로로 한정 이 경로는 기본 이고 MTXSetup.xml 파일이 dev/Services/web/MTXViewer/MTXSetup.xml 에 있기 때문
        /// </param>
        /// <param name="versionFile">
        /// 설치하고자 하는 패키지의 xml 파일
        /// ex) 
        /// 전체 설치 패키지 - MTXSetup.xml
        /// ScriptEditor 패키지 - ScriptEditorSetup.xml
        /// i-META Designer 패키지 - MTXViewSetup.xml
        /// i-META belveLia 패키지 - MTXViewSetup.xml
        /// </param>
        /// <param name="title">
        /// 설치 대상 타이틀
        /// </param>
        /// <param name="languageCode">
        /// 다국어 코드
        /// </param>
        public static void InstallPackage(string downloadURL, string sourcePath, string versionFile, string title, string languageCode)
        {
            try
            {
                WebSocketTrace webSocketTrace = new WebSocketTrace();
                // The agent is always addressed on the local machine at port 7801, path /cmd.
                string url = "ws://" + "127.0.0.1" + ":" + "7801" + "/cmd";

                using (AgentServiceWebSocketClient client = new AgentServiceWebSocketClient(true, webSocketTrace))
                {
                    Uri connectionUri = new Uri(url);
                    // The first text reply is treated as the agent's answer: it is logged and the
                    // client is disposed, which ends the blocking open below.
                    client.TextFrame += (s, e) =>
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Popup, String.Format("NewProcessPopup Service callback : {0}", e.Text));

                        var tmp = (AgentServiceWebSocketClient)s;
                        tmp.Dispose();
                    };
                    // The command is sent only after the socket opens. Command 13 is what the
                    // agent treats as a package install. SessionID is sent empty.
                    client.ConnectionOpened += (s, e) =>
                    {
                        JObject obj = new JObject();
                        obj.Add("Command", 13);
                        obj.Add("downloadURL", downloadURL);
                        obj.Add("versionFile", versionFile);
                        obj.Add("sourcePath", sourcePath);
                        obj.Add("title", title);
                        obj.Add("languageCode", languageCode);
                        obj.Add("SessionID", "");
                        client.Send(obj.ToString());
                    };
                    // Blocks this thread until the connection closes, so the caller waits for the
                    // agent's reply.
                    client.OpenBlocking(connectionUri);
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("XBrowserMng6", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.TailError, ex.ToString());
            }
        }
    }
}
