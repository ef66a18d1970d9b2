using System;
using System.Collections.Generic;
using System.Linq;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebBrowserSession;
using IXRIRIA.MATRIX6.XBrowserMng6.Common;
using System.Windows.Threading;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Helper
{
    /// <summary>
    /// Shows portal notice popups. Notices the user dismissed are skipped, based on browser
    /// cookies.
    /// </summary>
    public static class PopupNotice
    {
        /// <summary>
        /// Posts the request asynchronously and returns at once. Popups are created later on the
        /// owner's dispatcher.
        /// </summary>
        public static void Show(MatrixProperty property, MetroWindow owner)
        {
            try
            {
                string service_url = string.Format(@"{0}/portal/service/board_action.jsp",
                                             property.BaseURL);
                string param
                    = "actionKey=selectBoardPopupList"
                    ;

                DataSourceBase provider = property.GetConnection("");

                provider.StreamOption = 0;
                provider.ExecuteCompleted += (s, arg) =>
                {
                    try
                    {
                        if (arg.Status.Code == enErrorCode.Success)
                        {
                            // The response is expected to hold the notices in a "retList" array.
                            JObject obj = JObject.Parse(arg.ResponseData);
                            JToken ritems = obj["retList"];

                            // Cookies are read for the board service URL. Only entries containing
                            // PORTAL_POPUP_NOTICE_ are kept as dismissal markers.
                            string cookie = WebBrowserControlHelper.GetCookie(service_url);
                            string[] cookies = cookie.Split(';');
                            List<string> lst_cookie = new List<string>(cookies);
                            List<string> no_popup_list = lst_cookie.FindAll(x => x.Contains("PORTAL_POPUP_NOTICE_"));
                            // The callback may run off the UI thread, so windows are created
                            // through the owner's dispatcher at background priority.
                            owner.Dispatcher.BeginInvoke(DispatcherPriority.Background
                                                , new Action(() =>
                                                {
                            foreach (JToken token in ritems)
                            {
                                JObject o = (JObject)token;
                                var item = JsonConvert.DeserializeObject<NoticeArgs>(o.ToString());
                                // The key BOARD_CODE_BOARD_DT_NO_BOARD_DT_SEQ identifies one
                                // notice. Example: code N1, number 5, sequence 2 gives "N1_5_2".
                                // It is passed to the page so that a dismissal can be stored under
                                // it.
                                string cookie_key = string.Format(@"{0}_{1}_{2}", item.BOARD_CODE
                                                                                , item.BOARD_DT_NO
                                                                                , item.BOARD_DT_SEQ);
                                string url = string.Format(@"{0}/portal/include/popupBoard.jsp?p1={1}&p2={2}&p3={3}&key={4}&cnt={5}", property.BaseURL
                                                                , item.BOARD_CODE
                                                                , item.BOARD_DT_NO
                                                                , item.BOARD_DT_SEQ
                                                                , cookie_key
                                                                , item.ACCESS_COUNT);
                                bool duple_cookie = false;
                                foreach (string cookie_no_popup in no_popup_list)
                                {
                                    // A notice is hidden when any kept cookie contains
                                    // PORTAL_POPUP_ followed by its key. For example,
                                    // PORTAL_POPUP_NOTICE_N1_5_2 matches a notice whose BOARD_CODE
                                    // is NOTICE.
                                    duple_cookie = cookie_no_popup.Contains(string.Format(@"PORTAL_POPUP_{0}", cookie_key));
                                    if (duple_cookie)
                                        break;
                                }
                                if (!duple_cookie)
                                {
                                    PopupWindow w_popup = new PopupWindow(property
                                                                , PopupWindow.WINDOW_STYLE.INPUT
                                                                , owner
                                                                , null
                                                                , url
                                                                , null
                                                                , null
                                                                , null);
                                    // All popups open at the top-left corner of the screen with no
                                    // taskbar entry, no resizing and no minimize or maximize
                                    // buttons, and they stay owned by the main window.
                                    w_popup.Left = 0;
                                    w_popup.Top = 0;
                                    w_popup.Owner = owner;
                                    w_popup.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                                    w_popup.ShowInTaskbar = false;
                                    w_popup.ShowMinButton = false;
                                    w_popup.ResizeMode = System.Windows.ResizeMode.NoResize;
                                    w_popup.ShowMaxRestoreButton = false;

                                    w_popup.BorderThickness = new System.Windows.Thickness(2);
                                    w_popup.Show();
                                }
                            }
                        }));
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                };
                // The board list is requested as a form POST with actionKey=selectBoardPopupList.
                provider.BeginPost(service_url
                                               , param
                                               , enRequestType.FORM_DATA
                                               , null
                                               , "application/x-www-form-urlencoded"
                                               , null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
