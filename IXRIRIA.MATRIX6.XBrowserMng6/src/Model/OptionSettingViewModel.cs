/*
 * Builds the state behind a user options dialog from a WidgetViewModel. This state covers fixed
 * report-sort and portal-count choices, a language list queried from the MTX_LANG table, the file
 * version of an installed Excel module, and report cache entries read from the active window's
 * content view model. FindItem matches stored codes back to list entries so each combo box starts
 * preselected. The language reply is applied later through the window's dispatcher, so
 * LanguageList and SelectedLanguage stay null until then and announce themselves through
 * PropertyChanged. SetCacheInfo sends the cache model back through the same InvokeMethod channel
 * the constructor reads from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Cache;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using MCV.Common;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    /// <summary>
    /// Code and display pair used by the combo boxes here; Code is the key FindItem matches on, and
    /// Value is the label text.
    /// </summary>
    public class ComboBoxItem
    {
        public string Code { get; set; }
        public string Value { get; set; }
        public ComboBoxItem(string code, string value)
        {
            Code = code;
            Value = value;
        }
    }
    public class OptionSettingViewModel : INotifyPropertyChanged
    {
        #region Properties
        public List<ComboBoxItem> ReportSortList { get; set; }
        private List<ComboBoxItem> languageList;
        public List<ComboBoxItem> LanguageList
        {
            get { return languageList; }
            set
            {
                languageList = value;
                NotifyPropertyChanged("LanguageList");

            }
        }
        public List<ComboBoxItem> MaxPortalList { get; set; }
        public ObservableCollection<ReportCacheItem> _rePortCacheList;
        public ObservableCollection<ReportCacheItem> RePortCacheList
        {
            get { return _rePortCacheList; }
            set
            {
                _rePortCacheList = value;
                NotifyPropertyChanged("RePortCacheList");
            }
        }

        /// <summary>
        /// The label and text properties below are plain auto-properties without change
        /// notification, so a value set after the view has read it does not reach the view.
        /// </summary>
        public String lblCurrentPassword { get; set; }
        public String lblNewPassword { get; set; }
        public String lblConfirmPassword { get; set; }
        public String lblSortReportsby { get; set; }
        public String lblLanguage { get; set; }
        public ComboBoxItem SelectedReportSort { get; set; }
        private ComboBoxItem selectedLanguage;
        public ComboBoxItem SelectedLanguage
        {
            get { return this.selectedLanguage; }
            set
            {
                this.selectedLanguage = value;
                NotifyPropertyChanged("SelectedLanguage");
            }
        }
        public ComboBoxItem SelectedMaxPortal { get; set; }
        public String txtCurrentPassword { get; set; }
        public String txtNewPassword { get; set; }
        public String txtConfirmPassword { get; set; }
        public String txtSettings { get; set; }
        public bool VisibleBookMark { get; set; }
        public String lblVersion { get; set; }
        public String UserName { get; set; }

        public String txtInfo { get; set; }
        public String txtmanagement { get; set; }
        public String txtLimitInfo { get; set; }
        public String MaxPortalCount { get; set; }
        public ReportCacheModel CacheModel { get; set; }
        /// <summary>
        /// Set only by the constructor that takes a WidgetViewModel; the parameterless constructor
        /// leaves it and every list null, yet ExcuteGetLanguageList and SetCacheInfo both go
        /// through it.
        /// </summary>
        public WidgetViewModel WidgetModel;
        private bool oP02_USER_OPTION_CHG_PW;

        public bool OP02_USER_OPTION_CHG_PW
        {
            get { return oP02_USER_OPTION_CHG_PW; }
            set
            {
                oP02_USER_OPTION_CHG_PW = value;
                NotifyPropertyChanged("OP02_USER_OPTION_CHG_PW");
            }
        }

        #endregion

        #region Constructor
        public OptionSettingViewModel()
        {
            
        }
        
        /// <summary>
        /// All steps share one try block, so an exception at any point is logged and leaves the
        /// later properties unset; for example, a failing version lookup also skips UserName and
        /// the cache list.
        /// </summary>
        public OptionSettingViewModel(WidgetViewModel widgetModel)
        {
            try
            {
                this.WidgetModel = widgetModel;
                ReportSortList = new List<ComboBoxItem>();
                ReportSortList.Add(new ComboBoxItem("000", LanguageManager.lblDefault));
                ReportSortList.Add(new ComboBoxItem("012", LanguageManager.lblSortReportDesc));
                ReportSortList.Add(new ComboBoxItem("011", LanguageManager.lblSortReportAsc));
                ReportSortList.Add(new ComboBoxItem("022", LanguageManager.lblSortCreateDateDesc));
                ReportSortList.Add(new ComboBoxItem("021", LanguageManager.lblSortCreateDateAsc));
                ReportSortList.Add(new ComboBoxItem("032", LanguageManager.lblSortModifiyDateDesc));
                ReportSortList.Add(new ComboBoxItem("031", LanguageManager.lblSortModifiyDateAsc));

                ExcuteGetLanguageList();

                MaxPortalList = new List<ComboBoxItem>();
                MaxPortalList.Add(new ComboBoxItem("3", "3"));
                MaxPortalList.Add(new ComboBoxItem("4", "4"));
                MaxPortalList.Add(new ComboBoxItem("5", "5"));
                // The setting is turned into a string so it can match the Code values "3", "4" and
                // "5"; a stored 4 selects the "4" entry, while any other value leaves
                // SelectedMaxPortal null.
                MaxPortalCount = XBrowserMng6.Properties.Settings.Default.MaxPortalCount.ToString();

                RePortCacheList = new ObservableCollection<ReportCacheItem>();

                string defaultSort = widgetModel.Property.PortalProperty.OP03_RPT_SORT;
                SelectedReportSort = FindItem(defaultSort, ReportSortList);
                SelectedMaxPortal = FindItem(MaxPortalCount, MaxPortalList);

                OP02_USER_OPTION_CHG_PW = widgetModel.Property.PortalProperty.OP02_USER_OPTION_CHG_PW;
                VisibleBookMark = widgetModel.Model.VisibleBookMark;

                // GetDirectoryRoot reduces the Windows folder to its drive root, e.g. "C:\Windows"
                // gives "C:\", which prefixes the fixed install path below.
                string vol = Directory.GetDirectoryRoot(Environment.GetEnvironmentVariable("windir"));
                string chpath = string.Empty;
                // On a 64-bit OS the module is looked for under "Program Files (x86)", otherwise
                // under "Program Files"; the shown version is that DLL's FileVersion.
                if (Environment.Is64BitOperatingSystem)
                {
                    chpath = string.Format(@"{0}Program Files (x86)\IxriRia\belveLiaBin6\IXRIRIA.MATRIX6.ExcelModule.dll", vol);
                }
                else
                {
                    chpath = string.Format(@"{0}Program Files\IxriRia\belveLiaBin6\IXRIRIA.MATRIX6.ExcelModule.dll", vol);
                }
                // GetVersionInfo throws FileNotFoundException when the DLL is absent, which ends
                // the constructor here through the catch below.
                var fileInfo = FileVersionInfo.GetVersionInfo(chpath);
                lblVersion = fileInfo.FileVersion;
                UserName = widgetModel.Property.UserName;
                CacheModel = new ReportCacheModel(widgetModel.Property);
                // A null result from GetCacheInfo leaves RePortCacheList empty; otherwise the
                // returned string is deserialized into CacheModel.
                if (widgetModel.ActiveWindow.SelectMainContent.ViewModel.InvokeMethod("GetCacheInfo", null) != null)
                {
                    CacheModel.Deserialize(widgetModel.ActiveWindow.SelectMainContent.ViewModel.InvokeMethod("GetCacheInfo", null).ToString());
                    foreach (var key in CacheModel.Caches.Keys)
                    {
                        var item = CacheModel.Caches[key];
                        // Each cache entry is added with its key, its name stripped of folder and
                        // extension (e.g. "Sales.xlsx" shows as "Sales"), and its physical path.
                        this.RePortCacheList.Add(new ReportCacheItem(false, key, Path.GetFileNameWithoutExtension(item.Name), item.PhysicalPath));
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// The completion handler is attached before Execute so the reply cannot arrive unhandled.
        /// The "Lang" tag passed to Execute is what the handler checks, so it accepts only this
        /// request's rows.
        /// </summary>
        public void ExcuteGetLanguageList()
        {
            try
            {
                StringBuilder strUrl = new StringBuilder();
                strUrl.Append(string.Format(" SELECT * from MTX_LANG", new object[0]));
                ZENRELIO.Core.Data.DataSourceBase mConnection = this.WidgetModel.Property.GetConnection();

                mConnection.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        // Every completion starts from a new empty list, and the rows are then
                        // added on the dispatcher thread.
                        LanguageList = new List<ComboBoxItem>();
                        // The list is filled, and its change events are raised, on the window's
                        // thread.
                        WidgetModel.ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                if (e.RequestType == enRequestType.SELECT)
                                {
                                    if ("Lang".Equals(e.Tag))
                                    {
                                        foreach (DataRowView drv in e.DataTable.DefaultView)
                                        {
                                            // Codes are kept in lower case; FindItem also compares
                                            // ignoring case, so "EN" in the table and "en" as the
                                            // user's language code still match.
                                            string LANG_CODE = Convert.ToString(drv["LANG_CODE"]).ToLower();
                                            string LANG_NAME = Convert.ToString(drv["LANG_NAME"]);
                                            LanguageList.Add(new ComboBoxItem(LANG_CODE, LANG_NAME));
                                        }
                                        // The self-assignment re-runs the setter so
                                        // PropertyChanged fires after the rows are in; adding to a
                                        // List raises no notification of its own.
                                        LanguageList = LanguageList;
                                        string langCode = WidgetModel.Property.LanguageCode;
                                        SelectedLanguage = FindItem(langCode, LanguageList);
                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                LogManager.WriteLog("ExcuteGetLanguageList mConnection_ExecuteCompleted", ex);
                            }

                        }));

                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteLog("ExcuteGetLanguageList() " , ex);

                    }

                };
                mConnection.Execute("MTXRPTY", strUrl.ToString(), "Lang", 0);
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("ExcuteGetLanguageList", ex);
            }

        }
        /// <summary>
        /// Serializes the cache model and passes it to the active main content's view model through
        /// its "SetCacheInfo" method, the counterpart of the GetCacheInfo read in the constructor;
        /// failures are only logged.
        /// </summary>
        public void SetCacheInfo()
        {
            try
            {
                var value = CacheModel.Serialize();
                WidgetModel.ActiveWindow.SelectMainContent.ViewModel.InvokeMethod("SetCacheInfo", new object[] { value });
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        /// <summary>
        /// Returns the first entry whose Code equals the given code ignoring case, or null when
        /// none matches; a null code throws inside the loop, and that is logged and also yields
        /// null.
        /// </summary>
        public ComboBoxItem FindItem(string code, List<ComboBoxItem> list)
        {
            try
            {
                ComboBoxItem selctedItem = null;
                foreach (ComboBoxItem item in list)
                {
                    if (item.Code.ToLower() == code.ToLower())
                    {
                        selctedItem = item;
                        break;
                    }
                }

                return selctedItem;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
                return null;
            }
        }
        #endregion

        #region Method
        #endregion

        #region Event
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }
}
