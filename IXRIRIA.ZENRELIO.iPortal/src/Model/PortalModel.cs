/*
 * Carries the portal's base and start URLs, window title and user code, plus two window registries
 * that every frmBrowser given this model shares. ReadConfiguration fills the URLs and title from
 * appSettings, and UserCode is set elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.iPortal.Common;
using Constants = IXRIRIA.ZENRELIO.iPortal.Common.Constants;
using IXRIRIA.ZENRELIO.iPortal.UI;

namespace IXRIRIA.ZENRELIO.iPortal.Model
{
    public class PortalModel
    {
        public string BaseURL { get; set; }

        public string StartURL { get; set; }

        public string UserCode { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Popup windows keyed by their Code; on close, a form removes its entry only if the key
        /// still maps to that form.
        /// </summary>
        public Dictionary<string, frmBrowser> Windows = new Dictionary<string, frmBrowser>();
        /// <summary>
        /// Windows in the order their first movewindow command placed them; the tiling in
        /// frmBrowser reads and extends this list under a lock.
        /// </summary>
        public List<frmBrowser> OpenWindows = new List<frmBrowser>();

        /// <summary>
        /// Reads the three keys one after another; a missing key yields null, and an exception is
        /// only logged, so fields read before it keep their values.
        /// </summary>
        public static void ReadConfiguration(PortalModel model)
        {
            try
            {
                model.BaseURL = ConfigurationSettings.AppSettings["BaseURL"];
                model.StartURL = ConfigurationSettings.AppSettings["StartURL"];
                model.Title = ConfigurationSettings.AppSettings["Title"];
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constants.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
    }
}
