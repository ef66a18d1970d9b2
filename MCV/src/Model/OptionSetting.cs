/*
 * Carries the viewer's per-report connection settings and derives server URLs from ServiceURL,
 * alongside process-wide options kept in static members. Every URL helper cuts ServiceURL at its
 * first "/servlet/" and appends a fixed path, so ServiceURL must contain that marker. Setting
 * LanguageCode switches the language pack and chooses the shared default font that later
 * FontStyleEx instances start from, so it has to be set before styles are created.
 * CreateConnection asks the hosted viewer for its connection and adjusts its stream option before
 * returning it.
 */
using System;
using System.Drawing;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace MCV.Model
{
    public class OptionSetting
    {
        /// <summary>
        /// Static, so one language applies to every OptionSetting instance.
        /// </summary>
        private static string mLanguageCode=null;

        public MCV.MATRIX.IControlHostView MATRIXViewer
        {
            get;
            set;
        }

        private string userCode = string.Empty;
        /// <summary>
        /// Never returns null: a null assignment reads back as an empty string.
        /// </summary>
        public string UserCode
        {
            get { if (userCode == null) return string.Empty; else return userCode; }
            set { userCode = value; }
        }

        public string ReportCode
        {
            get;
            set;
        }

        public string OrgCode
        {
            get;
            set;
        }

        public string ServiceURL
        {
            get;
            set;
        }

        public enDBType DBType
        {
            get;
            set;
        }

        public bool UseBookMarkFlag
        {
            get;
            set;
        }

        public bool UseUserConditionFlag
        {
            get;
            set;
        }

        public static string LanguageCode
        {
            get { return mLanguageCode; }
            // The value is stored even when null or empty, but then neither the language pack nor
            // the default font changes, so the previous font stays in effect.
            set
            {
                mLanguageCode = value;

                if (!string.IsNullOrEmpty(value))
                {
                    LanguageManager.SetLanguage(value);

                    // Only "ja"/"jp" and "en" get their own font; every other code, listed or not,
                    // gets the same font as "ko", all at 11 points.
                    switch (value)
                    {
                        case "ja":
                        case "jp":
                            FontStyleEx.LocalizationDefaultFont = new Font("Meiryo UI", (float)11);
                            break;
                        case "ko":
                            FontStyleEx.LocalizationDefaultFont = new Font("맑은 고딕", (float)11);
                            break;
                        case "en":
                            FontStyleEx.LocalizationDefaultFont = new Font("Segoe UI", (float)11);
                            break;
                        case "ch":
                        case "zh":
                        case "pl":
                        case "pt":
                        case "ru":
                        case "uz":
                        default:
                            FontStyleEx.LocalizationDefaultFont = new Font("맑은 고딕", (float)11);
                            break;
                    }
                }
            }
        }

        private static bool mUseComboBoxRecycleRefresh = true;
        /// <summary>
        /// Static flag, on by default and shared by all instances.
        /// </summary>
        public static bool UseComboBoxRecycleRefresh
        {
            get
            {
                return mUseComboBoxRecycleRefresh;
            }
            set
            {
                mUseComboBoxRecycleRefresh = value;
            }
        }

        public string ThemeImageRootPath
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike most URL helpers this has no null check, so ServiceURL must be set. An empty
        /// ThemeImageRootPath selects theme1. Example: prefix "ctx", root "dark", button "save"
        /// gives "ctx/portal/images/dark/btn/save.png".
        /// </summary>
        public string getThemeImagePath(string buttonName)
        {
            if (string.IsNullOrEmpty(ThemeImageRootPath))
            {
                // IndexOf returns -1 when the marker is missing, and the Substring call then
                // throws.
                int u = ServiceURL.IndexOf("/servlet/");

                return ServiceURL.Substring(0, u) + "/portal/images/theme1/btn/" + buttonName + ".png";
            }
            else
            {
                int u = ServiceURL.IndexOf("/servlet/");

                return ServiceURL.Substring(0, u) + "/portal/images/" + ThemeImageRootPath + "/btn/" + buttonName + ".png";
            }
        }

        /// <summary>
        /// Same as getThemeImagePath but without the btn subfolder, so the image sits directly in
        /// the theme folder.
        /// </summary>
        public string getThemeImageRootPath(string buttonName)
        {
            if (string.IsNullOrEmpty(ThemeImageRootPath))
            {
                int u = ServiceURL.IndexOf("/servlet/");

                return ServiceURL.Substring(0, u) + "/portal/images/theme1/" + buttonName + ".png";
            }
            else
            {
                int u = ServiceURL.IndexOf("/servlet/");

                return ServiceURL.Substring(0, u) + "/portal/images/" + ThemeImageRootPath + "/" + buttonName + ".png";
            }
        }

        /// <summary>
        /// A null ServiceURL gives null; otherwise everything from "/servlet/" on is replaced, so
        /// "ctx/servlet/q" becomes "ctx/servlet/Download.maf".
        /// </summary>
        public string getDownloadURL()
        {
            if (ServiceURL == null) return null;

            int u = ServiceURL.IndexOf("/servlet/");
            return ServiceURL.Substring(0, u) + "/servlet/Download.maf";
        }

        /// <summary>
        /// Same prefix rule as getDownloadURL, ending in Upload.maf; the two helpers below follow
        /// it as well.
        /// </summary>
        public string getUploadURL()
        {
            if (ServiceURL == null) return null;

            int u = ServiceURL.IndexOf("/servlet/");
            return ServiceURL.Substring(0, u) + "/servlet/Upload.maf";
        }

        public string getAgentURL()
        {
            if (ServiceURL == null) return null;

            int u = ServiceURL.IndexOf("/servlet/");
            return ServiceURL.Substring(0, u) + "/servlet/Agentquery.maf";
        }

        public string getSimpleSSOURL()
        {
            if (ServiceURL == null) return null;

            int u = ServiceURL.IndexOf("/servlet/");
            return ServiceURL.Substring(0, u) + "/servlet/SimpleSSO.maf";
        } 
        
        /// <summary>
        /// The token is URL-encoded but ReportCode is inserted as is; a null ReportCode leaves id
        /// empty.
        /// </summary>
        public string getBookMarkURL(string token)
        {
            if (ServiceURL == null) return null;

            int u = ServiceURL.IndexOf("/servlet/");
            return string.Format(ServiceURL.Substring(0, u) + "/portal/interface/popupBookmark.jsp?token={0}&id={1}",
                System.Web.HttpUtility.UrlEncode(token), ReportCode);
        } 
        
        /// <summary>
        /// Same pattern as getBookMarkURL, pointing at the user-condition popup.
        /// </summary>
        public string getUserConditionURL(string token)
        {
            if (ServiceURL == null) return null;

            int u = ServiceURL.IndexOf("/servlet/");
            return string.Format(ServiceURL.Substring(0, u) + "/portal/interface/popupUserCondition.jsp?token={0}&id={1}",
                System.Web.HttpUtility.UrlEncode(token), ReportCode);
        }

        /// <summary>
        /// Returns null when no viewer is attached or it yields no connection; a non-null
        /// connection must be a DataSourceBase for the cast. StreamOption is set to 2 on the
        /// returned object before the caller uses it.
        /// </summary>
        public DataSourceBase CreateConnection()
        {
            DataSourceBase dataSource = null;

            if (MATRIXViewer != null)
                dataSource = (DataSourceBase)MATRIXViewer.getConnection();

            if (dataSource != null)
                dataSource.StreamOption = 2;
            return dataSource;
        }
    }
}
