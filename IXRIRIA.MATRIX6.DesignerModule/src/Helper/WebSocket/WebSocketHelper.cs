/*
 * Opens a popup as a separate process by sending a command to a local WebSocket agent. OpenPopup
 * handles only new items. It builds an RFBArgument, fills a fresh MatrixProperty from the caller's
 * property, sets popup-mode flags and calls NewProcessPopup. NewProcessPopup stamps a unique token
 * and connects. Once the connection opens, it sends a JSON command that carries the serialized
 * property, moving oversized variables to a file first. The first text frame the agent sends back
 * disposes the client. Errors are logged and never propagate to the caller.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using System.Xaml;
using System.Windows.Markup;
using System.Activities;
using System.Activities.XamlIntegration;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using System.Windows.Controls;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using System.Data;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Windows.Forms;
using WebSockets;
using WebSockets.Common;
using WebSockets.Events;
using WinFormsKeys = System.Windows.Forms.Keys;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
    public class WebSocketHelper
    {
        /// <summary>
        /// Items whose IsNew is false produce an argument but send nothing.
        /// </summary>
        public static void OpenPopup(ShellItem item, MatrixProperty property)
        {
            ///ws://127.0.0.1:7801/cmd

            try
            {
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, "OpenPopup start");

                    RFBArgument A = RFBArgument.GetRFBArgument(item);
                    A.Property = new MatrixProperty();
                    MatrixProperty.CopyValue(property, A.Property);
                    // The popup-mode settings below are made on the new MatrixProperty instance
                    // held by the argument.
                    A.Property.IsDesignerMode = false;


                    if (item.IsNew)
                    {
                        A.Property.AppInfo.ServiceType = enServiceType.enServiceWidgetPopup;

                        // The item's code becomes the popup's start target, and Param6 becomes its
                        // fixed parameter.
                        A.Property.InitUrl = item.Code;
                        A.Property.FixParam = A.Param6;

                        A.Property.UsePortalMenu = false;

                        A.Property.IsPopUpMode = true;

                        A.Property.IsRunning = false;
                        // The current process id is passed along as the popup's parent.
                        A.Property.ParentPID = Process.GetCurrentProcess().Id;
                        A.Tag = "";

                        NewProcessPopup(A);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        public static void NewProcessPopup(RFBArgument arg)
        {
            try
            {
                WebSocketLogger logger = new WebSocketLogger();

                String UniqueCode = MTXEncoder.GetUniqueKey("WS");

                // The token is set before serialization, so it travels inside the Param payload.
                arg.Property.Token = UniqueCode;
                arg.Property.AppInfo.ServiceType = enServiceType.enServiceWidgetPopup;

                try
                {
                    String ConnectionString;
                    ConnectionString = "ws://127.0.0.1:7801/cmd";
                    using (AgentServiceWebSocketClient client = new AgentServiceWebSocketClient(true, logger))
                    {
                        Uri TargetServer = new Uri(ConnectionString);

                        // Any text frame the agent sends back ends the exchange by disposing the
                        // client.
                        client.TextFrame += (s, e) =>
                        {
                            var EClient = (AgentServiceWebSocketClient)s;
                            EClient.Dispose();
                        };
                        client.ConnectionOpened += (s, e) =>
                        {
                            // Only the Variables collection is measured, as bytes in
                            // Encoding.Default. Over the limit, the variables go to a timestamped
                            // "<InitUrl>_<time>.json" file in the work path and are cleared, so
                            // the payload carries GlobalParamPath instead. If the write fails, the
                            // variables stay in the payload.
                            int ParamSize = Encoding.Default.GetBytes(JsonConvert.SerializeObject(arg.Property.Variables)).Length;

                            if (ParamSize > 6200) // 6200 byte로 넉넉하게 제한(전체 글로벌 파리미터 사이즈가 아닌!!!!).
                            {
                                try
                                {
                                    string NewGlobalParamFilePath = Path.Combine(arg.Property.WorkPath, arg.Property.InitUrl + "_" + DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss") + ".json");
                                    File.WriteAllText(NewGlobalParamFilePath, JsonConvert.SerializeObject(arg.Property.Variables));
                                    arg.Property.Variables.Clear();
                                    arg.Property.GlobalParamPath = NewGlobalParamFilePath;
                                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, "GLOBAL PARAM FILE CREATE");
                                }
                                catch (Exception)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, "GLOBAL PARAM FILE CREATE FAIL");
                                }
                            }

                            // This serializes after any offloading, so cleared variables are not
                            // sent twice.
                            var Json = string.Format("{0}", JsonConvert.SerializeObject(arg.Property));

                            JObject jObj = new JObject();
                            jObj.Add("Command", 15);
                            jObj.Add("Title", arg.Property.AppName);
                            // Param is a string that wraps the property JSON under a "param" key.
                            // For example, {"A":1} becomes {"param":{"A":1}}.
                            jObj.Add("Param", String.Format("{{\"param\":{0}}}", Json));
                            jObj.Add("SessionID", "");
                            jObj.Add("AppFolderName", MatrixProperty.AssemblyDirectoryName);

                            // The main portal handle is included only when it is nonzero.
                            if (arg.Handle != 0)
                            {
                                jObj.Add("MainPortalHandle", arg.Handle);
                            }

                            client.Send(jObj.ToString());
                        };
                        // The using block disposes the client when OpenBlocking returns.
                        client.OpenBlocking(TargetServer);
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }
    }
}
