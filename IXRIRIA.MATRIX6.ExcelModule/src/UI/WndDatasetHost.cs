/*
 * A dataset editor window built on the plugin host. The constructor fills the plugin model with
 * the dataset's serialized text, the module's resource strings and the current variables, and
 * names the DesignerModule dataset window as the plugin the base loads once this window has a
 * handle. When the plugin sends a command back, it is split into a prefix and arguments. For
 * SetDataset it is handed to the dataset view model, and the window closes only if that call
 * succeeds.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Common;

using IXRIRIA.MATRIX.MultiLanguagePack;
#endregion

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// Dataset Host
    /// </summary>
    public class WndDatasetHost : WndPluginHostBase
    {
        //variable
        IXRIRIA.MATRIX6.ExcelModule.Model.DatasetViewModel _dsviewModel;
        public IXRIRIA.MATRIX6.ExcelModule.Model.DatasetViewModel DSViewModel
        {
            get { return _dsviewModel; }
        }

        /// <summary>
        /// Starts from the dataset window label and swaps in another label for the Sqlite and
        /// QueryEditor source types; any other type, or no plugin model, keeps the default.
        /// </summary>
        public override string WindowTitle
        {
            get
            {
                string sTitle = LanguageManager.lblDatasetWindow;

                if (_pluginModel != null)
                {
                    if (_pluginModel.SourceType == enDataSourceType.Sqlite)
                        sTitle = LanguageManager.dsTypeiMETA;
                    else if (_pluginModel.SourceType == enDataSourceType.QueryEditor)
                        sTitle = LanguageManager.QueryEditor;
                }

                return sTitle;
            }
        }
        /// <summary>
        /// constructor
        /// </summary>
        public WndDatasetHost(IXRIRIA.MATRIX6.ExcelModule.Model.DatasetViewModel dsViewModel, DatasetModel ds, enDataSourceType sourceType) : base(dsViewModel.Property)
        {
            // The base constructor runs before this block, so a failure there is not caught here;
            // failures below are logged and leave the window partly set up.
            try
            {
                _dsviewModel = dsViewModel;
                _assemblyName = "IXRIRIA.MATRIX6.DesignerModule";
                _pluginName = "IXRIRIA.MATRIX6.DesignerModule.Views.DatasetWindow";
                string sSheetName = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblEmptyDatasetName;
                // Set before the null check so WindowTitle, read below for the title, reflects the
                // source type even when no dataset is given.
                _pluginModel.SourceType = sourceType; 
                if (ds != null)
                {
                    sSheetName = ds.Name;
                    _pluginModel.SourceType = sourceType;
                    _pluginModel.XMLText = ds.Serialize();
                    _pluginModel.ResourceString = dsViewModel.Module.Property.GetResourceStrings("<@r@>", "<@c@>");
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.infoTest, string.Format("DatasetXML:{0}", _pluginModel.XMLText));
                }
                // Each variable value is copied into a list and serialized into one string for the
                // plugin; with no variables VariableXML is left untouched.
                if (0 < _dsviewModel.ViewModel.Property.Variables.Count)
                {
                    List<ParamItem> ps = new List<ParamItem>();
                    foreach (var p in _dsviewModel.ViewModel.Property.Variables)
                        ps.Add(p.Value);

                    _pluginModel.VariableXML = SerializationHelper.SerializeToString<List<ParamItem>>(ps);

                }
                string strTitle = "";
                // A name equal to the empty-dataset label gives the bare title; otherwise a
                // dataset named Sales gives "Sales - " followed by WindowTitle.
                if (sSheetName == IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblEmptyDatasetName)
                    strTitle = string.Format("{0}", WindowTitle);
                else
                    strTitle = string.Format("{0} - {1}", sSheetName, WindowTitle);

                Title = strTitle;

                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                System.Windows.Media.Imaging.IconBitmapDecoder ibd = new IconBitmapDecoder(new Uri("pack://application:,,,/IXRIRIA.MATRIX6.ExcelModule;component/Resources/imeta_r.ico", UriKind.RelativeOrAbsolute),
                    BitmapCreateOptions.None, BitmapCacheOption.Default);
                this.Icon = ibd.Frames[0];
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.error, ex.ToString());
            }
        }

        protected override void ExecuteCommand(string cmd)
        {
            int iIndex = cmd.IndexOf(";");
            if (0 < iIndex)
            {
                string strPrefix = cmd.Substring(0, iIndex);

                string[] strArg = cmd.Substring(iIndex + 1).Split(new string[] { "<@p@>" }, StringSplitOptions.None);

                #region Analysis Command
                switch (strPrefix)
                {
                    case "SetDataset":
                        {
                            // The first argument must be an enOutputType name; i_META is passed
                            // through, every other type is sent as Batch, and the second argument
                            // carries the dataset text.
                            enOutputType oType = (enOutputType)Enum.Parse(typeof(enOutputType), strArg[0]);
                            bool bOK = true;
                            if (oType == enOutputType.i_META)
                                bOK = DSViewModel.SetDataset(strArg[1], oType, true);
                            else
                            {
                                bOK = DSViewModel.SetDataset(strArg[1], enOutputType.Batch, true);
                            }

                            if (bOK)
                                this.Close();
                        }
                        break;
                }
                #endregion
            }
        }
    }
}
