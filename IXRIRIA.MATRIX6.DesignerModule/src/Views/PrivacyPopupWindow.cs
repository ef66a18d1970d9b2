/*
 * Decides whether opening a report needs a privacy confirmation and, if it does, shows a modal web
 * page and returns its outcome. The public ShowPrivacyPopupWindow first checks the datasets'
 * connection codes and returns Success at once when every dataset uses "MTXRPTY". Otherwise
 * MakePrivacyPostData turns the user code, the report code and each dataset's connection code and
 * SQL into JSON. It form-encodes them as UTF-8 bytes and also stores the raw values in the static
 * PrivacyDataDic. The private overload opens a PopupWindow at PRIVACY_URL with an SSO token. The
 * page then sends cmdPrivacy broker commands back, which set the result or close, resize or move
 * the window.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using Newtonsoft.Json.Linq;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using System.Security.AccessControl;
using System.IO.Pipes;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    public class DBInfo
    {
        public string dbmsCode { get; set; }
        public string sqlText { get; set; }
    }

    /// <summary>
    /// JsonConvert writes the property names as they stand, so the dbInfo field looks like
    /// {"DB":[{"dbmsCode":...,"sqlText":...}]}.
    /// </summary>
    public class DBInfoList
    {
        public List<DBInfo> DB { get; set; }
    }

    public class ResponseDBInfo
    {
        public string DBMS_CODE { get; set; }
        public string SQL_TEXT { get; set; }
    }

    public class PrivacyInfo
    {
        public string REPORT_CODE { get; set; }
        public string USER_CODE { get; set; }
        public string IP_ADDRESS { get; set; }
        public List<ResponseDBInfo> DB_INFO { get; set; }

    }

    public class PrivacyPopupWindow
    {

        /// <summary>
        /// Returns true only for a non-empty list in which every ConnectionCode equals "MTXRPTY". A
        /// null list, an empty list or an exception gives false, so the popup is then shown. For
        /// example, the codes [MTXRPTY, X] stop the loop at X and return false.
        /// </summary>
        private static bool CheckDefaultConnectionID(List<DatasetModel> dsList)
        {
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Tempolary, string.Format("[PRIVACY] CheckDefaultConnectionID START"));
            try
            {
                bool result = true;
                if (dsList == null) return false;
                if (dsList.Count == 0) return false;

                foreach( var ds in dsList  )
                {
                    // ds.ConnectionCode -> MTXRPTY (기본 connection 고유 ID )
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Tempolary, string.Format("[PRIVACY] ds code :{0}", ds.ConnectionCode));
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Tempolary, string.Format("[PRIVACY] ds name :{0}", ds.Name));
                    // This is an exact, case-sensitive string comparison, so a null or differently
                    // cased code counts as a non-default connection.
                    if ("MTXRPTY" != ds.ConnectionCode)
                    {
                        result = false;
                        break;
                    }                    
                }
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Tempolary, string.Format("[PRIVACY] ShowPrivacyPopupWindow END result {0}", result.ToString() ));
                return result;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Tempolary, string.Format("[PRIVACY] ShowPrivacyPopupWindow END error "));
                return false;
            }
        }


        public static PopupWindowResult ShowPrivacyPopupWindow(MatrixProperty property,string reportCode, List<DatasetModel> dsList,int ownerHwnd)
        {
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Tempolary, string.Format("[PRIVACY] ShowPrivacyPopupWindow START"));
            PopupWindowResult result = PopupWindowResult.Faile;

            // A null or empty dsList fails this check and still reaches the popup path.
            if( CheckDefaultConnectionID(dsList ) == true )
            {
                //dsList 기본 connection 밖에 없을 경우 개인정보 popup 를 생략 한다.
                return PopupWindowResult.Success;
            }
            // MakePrivacyPostData returns null when building throws, and that value is passed on
            // unchanged.
            WebFormData postData = MakePrivacyPostData(property, reportCode, dsList);
            result = ShowPrivacyPopupWindow(property, postData, ownerHwnd );
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Tempolary, string.Format("[PRIVACY] ShowPrivacyPopupWindow END result {0}", result.ToString()));
            return result;

        }

        /// <summary>
        /// This is a single static map shared by every call. AddPravacyParam overwrites its
        /// userCode, reportCode and dbInfo entries on each build, so it holds the values of the
        /// most recent build, and nothing here clears it.
        /// </summary>
        public static Dictionary<string, string> PrivacyDataDic = new Dictionary<string, string>();

        /// <summary>
        /// The result local is captured by the broker-command handler. ShowDialog blocks until the
        /// window closes, so the returned value is the one set by the last "success" or "fail"
        /// command, or Faile if the window closed without one. When PRIVACY_OPTION is not 1 or the
        /// URL is empty, no window opens and Success is returned. Any exception gives Faile.
        /// </summary>
        static PopupWindowResult ShowPrivacyPopupWindow(MatrixProperty property, WebFormData postData, int ownerHwnd)
        {
            PopupWindowResult result = PopupWindowResult.Faile;
            try
            {
              
                if (property.PRIVACY_OPTION == 1 && !string.IsNullOrEmpty(property.PRIVACY_URL) )
                {
                    string url = property.PRIVACY_URL;
                    // The SSO token is appended as the token query parameter, joined as is after
                    // "?token=".
                    string ssoToken = Common.Util.GetSSOToken(property.BaseURL, property.UserCode, "");
                    url = url + "?token=" + ssoToken;

                    PopupWindow _popupWindow = new PopupWindow(property, PopupWindow.WINDOW_STYLE.DEFAULT, null, null, url, null, postData, null, false);
                    // The native handle exists only once the window has been created, so the owner
                    // is set in Loaded. GWL_HWNDPARENT makes ownerHwnd the owner, and Windows
                    // keeps an owned window above its owner.
                    _popupWindow.Loaded += (s, e) =>
                    {
                        #region set window style
                        try
                        {
                            var interopHelper = new WindowInteropHelper(_popupWindow);
                            IntPtr hWnd = interopHelper.Handle;
                            WinAPI.SetWindowLong(hWnd, WinAPI.GWL_HWNDPARENT, (uint)ownerHwnd);
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, "PopupWindow_Loaded::" + ex.ToString());
                        }                        
                        #endregion
                    };

                    _popupWindow.Width = property.PRIVACY_WINDOW_WIDTH;
                    _popupWindow.Height = property.PRIVACY_WINDOW_HEIGHT;
                    _popupWindow.IsDesignerWindow = false;
                    // Only cmdPrivacy commands are acted on, and only the codes "success", "fail",
                    // "resize" and "move". Other codes are ignored.
                    _popupWindow.RaiseOnBrokerCommand += (s, e) =>
                    {
                        try
                        {
                            #region RaiseOnBrokerCommand Event
                            if (e.Command == enCommand.cmdPrivacy)
                            {
                                switch (e.Code)
                                {
                                    case "success":
                                        result = PopupWindowResult.Success;
                                        _popupWindow.Close();
                                        break;
                                    case "fail":
                                        result = PopupWindowResult.Faile;
                                        _popupWindow.Close();
                                        break;
                                    case "resize":
                                        {
                                            // The (int) casts unbox the parameters, so they must
                                            // be boxed ints. Any other type throws
                                            // InvalidCastException, which the catch below logs,
                                            // and the window is left unchanged.
                                            int width = (int)e.Params[0];
                                            int height = (int)e.Params[1];

                                            _popupWindow.Width = width;
                                            _popupWindow.Height = height;
                                        }
                                        break;
                                    case "move":
                                        {
                                            int x = (int)e.Params[0];
                                            int y = (int)e.Params[1];

                                            int width = (int)e.Params[2];
                                            int height = (int)e.Params[3];

                                            _popupWindow.Top = x;
                                            _popupWindow.Left = y;
                                            _popupWindow.Width = width;
                                            _popupWindow.Height = height;
                                        }
                                        break;
                                }
                            }
                            #endregion

                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                        }
                    };

                    _popupWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    // Control stays here until a success or fail command, or the user, closes the
                    // window.
                    _popupWindow.ShowDialog();
                    return result;
                }

                return PopupWindowResult.Success;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                return PopupWindowResult.Faile;
            }


        }

        /// <summary>
        /// Builds the form body. For example, userCode "u1", reportCode "R 1" and one dataset give
        /// userCode=u1&amp;reportCode=R%201&amp;dbInfo=%7B%22DB%22... as UTF-8 bytes. Any exception
        /// is logged and null is returned.
        /// </summary>
        private static WebFormData MakePrivacyPostData(MatrixProperty property, string reportCode, List<DatasetModel> dsList)
        {
            try
            {
                WebFormData postData = new WebFormData();

                byte[] bytes = null;

                DBInfoList dblist = new DBInfoList();
                dblist.DB = new List<DBInfo>();

                // For a null list, an empty WebFormData with PostData unset is returned, and
                // PrivacyDataDic is not touched.
                if (dsList == null) return postData;

                foreach( DatasetModel ds in dsList )
                {
                    DBInfo dbInfo = new DBInfo();
                   
                    dbInfo.dbmsCode = ds.ConnectionCode;
                    
                    // In the SQL, double quotes and single quotes are both replaced by
                    // backslash-quote before serialization, so name = 'x' becomes name = \"x\".
                    // JsonConvert then escapes that text again. A null BindSQL leaves sqlText
                    // null, which is serialized as null.
                    if( ds.BindSQL != null )
                    {
                        dbInfo.sqlText =  ds.BindSQL.Replace("\"", "\\\"");
                        dbInfo.sqlText = dbInfo.sqlText.Replace("'", "\\\"");
                    }      
                    dblist.DB.Add(dbInfo);                    
                }

                string dbInfoJson = JsonConvert.SerializeObject(dblist);


                // The dictionary gets the raw, unencoded values. Only the form body below is
                // percent-encoded.
                AddPravacyParam("userCode", property.UserCode);
                AddPravacyParam("reportCode", reportCode);
                AddPravacyParam("dbInfo", dbInfoJson);


                string postDataStr = string.Format("userCode={0}&reportCode={1}&dbInfo={2}",
                                             URLEncode(property.UserCode), URLEncode(reportCode), URLEncode(dbInfoJson));

                // The WebFormData carries only these bytes. The token travels in the URL, not in
                // the body.
                bytes = System.Text.Encoding.UTF8.GetBytes(postDataStr);

                postData.PostData = bytes;

                return postData;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Inserts the key or overwrites it, so a repeated key keeps the latest value. Failures are
        /// logged and swallowed.
        /// </summary>
        private static void AddPravacyParam(string key, string param)
        {
            try
            {
                if (PrivacyDataDic.ContainsKey(key) == false)
                    PrivacyDataDic.Add(key, param);
                else
                    PrivacyDataDic[key] = param;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// EscapeDataString escapes reserved characters such as &amp; and =, so a value
        /// containing them stays in its own form field. HttpUtility.UrlEncode is used only if
        /// EscapeDataString throws. Null or empty input returns "".
        /// </summary>
        private static string URLEncode(string value)
        {
            try
            {
                if (string.IsNullOrEmpty(value)) return "";
                return Uri.EscapeDataString(value);
            }
            catch (Exception ex)
            {
                try
                {
                    return System.Web.HttpUtility.UrlEncode(value);
                }
                catch
                {
                    // A null result makes string.Format write an empty field, for example
                    // userCode=&reportCode=....
                    return null;
                }
            }
        }




    }

}
