/*
 * Drives the query editor's query menu and toolbar: localized texts are read from and written to a
 * QueryModel with change notifications, and ten commands run, stop, export, import or hand off the
 * editor's query and open helper windows. A run or export starts from the document or selection
 * and goes through a CheckQuery* step. That step parses variables, fills them from VariableManager
 * and an EXCEL editor event, and asks for them in VarSettingWindow. A Process* step then sets
 * QueryStatus, refreshes both partner toolbars and calls DatabaseManager. The Can* checks read
 * EditorManager state, and RefreshCommandStatus is where they are queried again after that state
 * changes. Attribute lookups run as chained callbacks that share tempAttributeInfo between the
 * attribute step and the primary-key step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ActiproSoftware.SyntaxEditor;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Arguments;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.Common.ViewModels;
using IXRIRIA.WPF.QueryEditor.Enumerations;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Others;
using IXRIRIA.WPF.QueryEditor.Views;
using IXRIRIA.WPF.QueryEditor.Views.SubForms;
using Microsoft.Win32;
using QueryBuilderControl;
using Form = System.Windows.Forms.Form;

namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    /// <summary>
    /// Model, MenuHeaderText and FirePropertyChanged are not declared here and come from the base
    /// classes. Every text property reads and writes the model cast to QueryModel rather than
    /// keeping its own field.
    /// </summary>
    public class QueryViewModel : MenuViewModel, IBridgeViewModel
    {
        /// <summary>
        /// The filter order is CSV, text, Excel; the first entry is the default.
        /// </summary>
        private const string filter = "CSV Documents(*.csv)|*.csv|Text Documents(*.txt)|*.txt|EXCEL Documents(*.xlsx)|*.xlsx";

        /// <summary>
        /// Attribute rows for the table whose details were last requested. The attribute callbacks
        /// set it, the primary-key callbacks add a detail column to it, and
        /// ShowAttributeDetailViewWindow and the table-info XML step read it. It is replaced on
        /// every OK result that has rows and stays null until the first one.
        /// </summary>
        private DataTable tempAttributeInfo = null;
        /// <summary>
        /// Localization entries kept by SetLanguage and handed to VarSettingWindow and
        /// AttributeDetailViewWindow; it stays null until SetLanguage has run.
        /// </summary>
        private Dictionary<string, UIText> langDict = null;

        /// <summary>
        /// Every text property casts Model to QueryModel, so the model returned for
        /// typeof(QueryModel) must be of that type, or the first property access throws
        /// InvalidCastException.
        /// </summary>
        public QueryViewModel()
        {
            this.Model = ModelManager.Instance.GetModel(typeof(QueryModel));

            // Each command pairs an action with its Can* check. RefreshCommandStatus and
            // RefreshToolBarStatusForPlayStop query these checks again. QueryHistoryEditor's check
            // returns true in every state and is left out of both refreshes.
            this.DataPrevEditorCommand = new DelegateCommand(this.DataPrevEditor, this.CanDataPrevEditor);
            this.ListplayEditorCommand = new DelegateCommand(this.ListplayEditor, this.CanListplayEditor);
            this.OlapPlayEditorCommand = new DelegateCommand(this.OlapPlayEditor, this.CanOlapPlayEditor);
            this.QueryHistoryEditorCommand = new DelegateCommand(this.QueryHistoryEditor, this.CanQueryHistoryEditor);
            this.VarSettingEditorCommand = new DelegateCommand(this.VarSettingEditor, this.CanVarSettingEditor);
            this.QueryExportEditorCommand = new DelegateCommand(this.QueryExportEditor, this.CanQueryExportEditor);
            this.QueryImportEditorCommand = new DelegateCommand(this.QueryImportEditor, this.CanQueryImportEditor);
            this.QueryBuilderEditorCommand = new DelegateCommand(this.QueryBuilderEditor, this.CanQueryBuilderEditor);
            this.StopDataPrevEditorCommand = new DelegateCommand(this.StopDataPrevEditor, this.CanStopDataPrevEditor);
            this.AttributeDetailViewEditorCommand = new DelegateCommand(this.AttributeDetailViewEditor, this.CanAttributeDetailViewEditor);
        }

        /// <summary>
        /// Public entry so that code outside this class can raise a change notification on this
        /// instance through the inherited FirePropertyChanged.
        /// </summary>
        public void FirePropertyChangedForPartner(string propertyName)
        {
            this.FirePropertyChanged(propertyName);
        }

        #region UIText
        /// <summary>
        /// The value lives on the QueryModel, not in this class. Each ProcessDataPrev passes it as
        /// the count argument of DatabaseManager.ExecuteEditorQuery.
        /// </summary>
        public long DataCount
        {
            get
            {
                return ((QueryModel)this.Model).DataCount;
            }
            set
            {
                ((QueryModel)this.Model).DataCount = value;
                this.FirePropertyChanged("DataCount");
            }
        }

        /// <summary>
        /// The text properties follow one pattern: the setter writes to the model and then raises
        /// FirePropertyChanged with a literal that has to match the property name exactly, or a
        /// listener for that name is not told. SetLanguage supplies the values.
        /// </summary>
        public string DataCountText
        {
            get
            {
                return ((QueryModel)this.Model).DataCountText;
            }
            set
            {
                ((QueryModel)this.Model).DataCountText = value;
                this.FirePropertyChanged("DataCountText");
            }
        }

        public string DataCountTipText
        {
            get
            {
                return ((QueryModel)this.Model).DataCountTipText;
            }
            set
            {
                ((QueryModel)this.Model).DataCountTipText = value;
                this.FirePropertyChanged("DataCountTipText");
            }
        }

        public string DataPrevText
        {
            get
            {
                return ((QueryModel)this.Model).DataPrevText;
            }
            set
            {
                ((QueryModel)this.Model).DataPrevText = value;
                this.FirePropertyChanged("DataPrevText");
            }
        }

        public string AttrDetailViewText
        {
            get
            {
                return ((QueryModel)this.Model).AttrDetailViewText;
            }
            set
            {
                ((QueryModel)this.Model).AttrDetailViewText = value;
                this.FirePropertyChanged("AttrDetailViewText");
            }
        }

        public string ListplayText
        {
            get
            {
                return ((QueryModel)this.Model).ListplayText;
            }
            set
            {
                ((QueryModel)this.Model).ListplayText = value;
                this.FirePropertyChanged("ListplayText");
            }
        }

        public string OlapPlayText
        {
            get
            {
                return ((QueryModel)this.Model).OlapPlayText;
            }
            set
            {
                ((QueryModel)this.Model).OlapPlayText = value;
                this.FirePropertyChanged("OlapPlayText");
            }
        }

        public string QueryHistoryText
        {
            get
            {
                return ((QueryModel)this.Model).QueryHistoryText;
            }
            set
            {
                ((QueryModel)this.Model).QueryHistoryText = value;
                this.FirePropertyChanged("QueryHistoryText");
            }
        }

        public string VarSettingText
        {
            get
            {
                return ((QueryModel)this.Model).VarSettingText;
            }
            set
            {
                ((QueryModel)this.Model).VarSettingText = value;
                this.FirePropertyChanged("VarSettingText");
            }
        }

        public string QueryExportText
        {
            get
            {
                return ((QueryModel)this.Model).QueryExportText;
            }
            set
            {
                ((QueryModel)this.Model).QueryExportText = value;
                this.FirePropertyChanged("QueryExportText");
            }
        }

        public string QueryImportText
        {
            get
            {
                return ((QueryModel)this.Model).QueryImportText;
            }
            set
            {
                ((QueryModel)this.Model).QueryImportText = value;
                this.FirePropertyChanged("QueryImportText");
            }
        }

        public string QueryBuilderText
        {
            get
            {
                return ((QueryModel)this.Model).QueryBuilderText;
            }
            set
            {
                ((QueryModel)this.Model).QueryBuilderText = value;
                this.FirePropertyChanged("QueryBuilderText");
            }
        }

        public string StopDataPrevText
        {
            get
            {
                return ((QueryModel)this.Model).StopDataPrevText;
            }
            set
            {
                ((QueryModel)this.Model).StopDataPrevText = value;
                this.FirePropertyChanged("StopDataPrevText");
            }
        }

        /// <summary>
        /// QueryHistoryEditor uses this as the Title of the history window.
        /// </summary>
        public string QHMTitleText
        {
            get
            {
                return ((QueryModel)this.Model).QHMTitleText;
            }
            set
            {
                ((QueryModel)this.Model).QHMTitleText = value;
                this.FirePropertyChanged("QHMTitleText");
            }
        }

        public string QHMTipText
        {
            get
            {
                return ((QueryModel)this.Model).QHMTipText;
            }
            set
            {
                ((QueryModel)this.Model).QHMTipText = value;
                this.FirePropertyChanged("QHMTipText");
            }
        }

        public string QHMTotalViewText
        {
            get
            {
                return ((QueryModel)this.Model).QHMTotalViewText;
            }
            set
            {
                ((QueryModel)this.Model).QHMTotalViewText = value;
                this.FirePropertyChanged("QHMTotalViewText");
            }
        }

        public string QHMSingleViewText
        {
            get
            {
                return ((QueryModel)this.Model).QHMSingleViewText;
            }
            set
            {
                ((QueryModel)this.Model).QHMSingleViewText = value;
                this.FirePropertyChanged("QHMSingleViewText");
            }
        }

        /// <summary>
        /// QHMColumn1Text to QHMColumn4Text are passed, in that order, as the four header texts of
        /// the history grid.
        /// </summary>
        public string QHMColumn1Text
        {
            get
            {
                return ((QueryModel)this.Model).QHMColumn1Text;
            }
            set
            {
                ((QueryModel)this.Model).QHMColumn1Text = value;
                this.FirePropertyChanged("QHMColumn1Text");
            }
        }

        public string QHMColumn2Text
        {
            get
            {
                return ((QueryModel)this.Model).QHMColumn2Text;
            }
            set
            {
                ((QueryModel)this.Model).QHMColumn2Text = value;
                this.FirePropertyChanged("QHMColumn2Text");
            }
        }

        public string QHMColumn3Text
        {
            get
            {
                return ((QueryModel)this.Model).QHMColumn3Text;
            }
            set
            {
                ((QueryModel)this.Model).QHMColumn3Text = value;
                this.FirePropertyChanged("QHMColumn3Text");
            }
        }

        public string QHMColumn4Text
        {
            get
            {
                return ((QueryModel)this.Model).QHMColumn4Text;
            }
            set
            {
                ((QueryModel)this.Model).QHMColumn4Text = value;
                this.FirePropertyChanged("QHMColumn4Text");
            }
        }

        /// <summary>
        /// The ADV column texts are header labels for AttributeDetailViewWindow;
        /// ShowAttributeDetailViewWindow hands them over in its own column order.
        /// </summary>
        public string ADVColumn1Text
        {
            get
            {
                return ((QueryModel)this.Model).ADVColumn1Text;
            }
            set
            {
                ((QueryModel)this.Model).ADVColumn1Text = value;
                this.FirePropertyChanged("ADVColumn1Text");
            }
        }

        public string ADVColumn2Text
        {
            get
            {
                return ((QueryModel)this.Model).ADVColumn2Text;
            }
            set
            {
                ((QueryModel)this.Model).ADVColumn2Text = value;
                this.FirePropertyChanged("ADVColumn2Text");
            }
        }

        public string ADVColumn3Text
        {
            get
            {
                return ((QueryModel)this.Model).ADVColumn3Text;
            }
            set
            {
                ((QueryModel)this.Model).ADVColumn3Text = value;
                this.FirePropertyChanged("ADVColumn3Text");
            }
        }

        public string ADVColumn4Text
        {
            get
            {
                return ((QueryModel)this.Model).ADVColumn4Text;
            }
            set
            {
                ((QueryModel)this.Model).ADVColumn4Text = value;
                this.FirePropertyChanged("ADVColumn4Text");
            }
        }

        public string ADVColumn5Text
        {
            get
            {
                return ((QueryModel)this.Model).ADVColumn5Text;
            }
            set
            {
                ((QueryModel)this.Model).ADVColumn5Text = value;
                this.FirePropertyChanged("ADVColumn5Text");
            }
        }

        public string ADVColumn6Text
        {
            get
            {
                return ((QueryModel)this.Model).ADVColumn6Text;
            }
            set
            {
                ((QueryModel)this.Model).ADVColumn6Text = value;
                this.FirePropertyChanged("ADVColumn6Text");
            }
        }

        /// <summary>
        /// Joined with the table name in ShowAttributeDetailViewWindow; for table EMP the window
        /// line reads as this text followed by " : EMP".
        /// </summary>
        public string ADVTableInfoText
        {
            get
            {
                return ((QueryModel)this.Model).ADVTableInfoText;
            }
            set
            {
                ((QueryModel)this.Model).ADVTableInfoText = value;
                this.FirePropertyChanged("ADVTableInfoText");
            }
        }

        /// <summary>
        /// Label for the history window's copy button. SetLanguage fills it from the cbtnApply
        /// entry, not from a key named for copying.
        /// </summary>
        public string CopyButton
        {
            get
            {
                return ((QueryModel)this.Model).CopyButton;
            }
            set
            {
                ((QueryModel)this.Model).CopyButton = value;
                this.FirePropertyChanged("CopyButton");
            }
        }

        public string CloseButton
        {
            get
            {
                return ((QueryModel)this.Model).CloseButton;
            }
            set
            {
                ((QueryModel)this.Model).CloseButton = value;
                this.FirePropertyChanged("CloseButton");
            }
        }

        public string PrevButton
        {
            get
            {
                return ((QueryModel)this.Model).PrevButton;
            }
            set
            {
                ((QueryModel)this.Model).PrevButton = value;
                this.FirePropertyChanged("PrevButton");
            }
        }

        public string NextButton
        {
            get
            {
                return ((QueryModel)this.Model).NextButton;
            }
            set
            {
                ((QueryModel)this.Model).NextButton = value;
                this.FirePropertyChanged("NextButton");
            }
        }

        public string ValidateErrorDataCount
        {
            get
            {
                return ((QueryModel)this.Model).ValidateErrorDataCount;
            }
            set
            {
                ((QueryModel)this.Model).ValidateErrorDataCount = value;
                this.FirePropertyChanged("ValidateErrorDataCount");
            }
        }

        /// <summary>
        /// QueryImportEditor shows this after every import event.
        /// </summary>
        public string SuccessSQLImport
        {
            get
            {
                return ((QueryModel)this.Model).SuccessSQLImport;
            }
            set
            {
                ((QueryModel)this.Model).SuccessSQLImport = value;
                this.FirePropertyChanged("SuccessSQLImport");
            }
        }

        /// <summary>
        /// The run, variable, list play, OLAP play and export commands show this when the editor
        /// document is empty.
        /// </summary>
        public string IsNotQuery
        {
            get
            {
                return ((QueryModel)this.Model).IsNotQuery;
            }
            set
            {
                ((QueryModel)this.Model).IsNotQuery = value;
                this.FirePropertyChanged("IsNotQuery");
            }
        }

        public string ConfirmErrorCheckText
        {
            get
            {
                return ((QueryModel)this.Model).ConfirmErrorCheckText;
            }
            set
            {
                ((QueryModel)this.Model).ConfirmErrorCheckText = value;
                this.FirePropertyChanged("ConfirmErrorCheckText");
            }
        }

        /// <summary>
        /// Shown when AttributeDetailViewEditor resolves no table name, and when the attribute
        /// query returns OK with no rows.
        /// </summary>
        public string NotExistedTable
        {
            get
            {
                return ((QueryModel)this.Model).NotExistedTable;
            }
            set
            {
                ((QueryModel)this.Model).NotExistedTable = value;
                this.FirePropertyChanged("NotExistedTable");
            }
        }

        /// <summary>
        /// Unlike most texts here, the setter raises no change notification. QueryHistoryEditor
        /// reads the value directly when it builds the window.
        /// </summary>
        public string AddQueryHistoryMessageText
        {
            get
            {
                return ((QueryModel)this.Model).AddQueryHistoryMessageText;
            }
            set
            {
                ((QueryModel)this.Model).AddQueryHistoryMessageText = value;
            }
        }

        /// <summary>
        /// This setter raises no change notification either. ListplayEditor reads the text for the
        /// notice it shows before handing off.
        /// </summary>
        public string ListPlayQueryMessageText
        {
            get
            {
                return ((QueryModel)this.Model).ListPlayQueryMessageText;
            }
            set
            {
                ((QueryModel)this.Model).ListPlayQueryMessageText = value;
            }
        }

        public string TreeDiagramText
        {
            get
            {
                return ((QueryModel)this.Model).TreeDiagramText;
            }
            set
            {
                ((QueryModel)this.Model).TreeDiagramText = value;
                this.FirePropertyChanged("TreeDiagramText");
            }
        }

        public Visibility IsTreeDiagramVisible
        {
            get
            {
                Visibility value = Visibility.Visible;

                // The tree diagram item shows only when schemas are in use; RefreshCommandStatus
                // re-raises this property.
                if (!EditorManager.Instance.UseSchema)
                {
                    value = Visibility.Collapsed;
                }
 
                return value;
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// The command properties are set once in the constructor. Their public setters let a
        /// caller swap a command, and the refresh methods then call the replacement's CanExecute.
        /// </summary>
        public ICommand DataPrevEditorCommand
        {
            get;
            set;
        }

        public ICommand ListplayEditorCommand
        {
            get;
            set;
        }

        public ICommand OlapPlayEditorCommand
        {
            get;
            set;
        }

        public ICommand QueryHistoryEditorCommand
        {
            get;
            set;
        }

        public ICommand VarSettingEditorCommand
        {
            get;
            set;
        }

        public ICommand QueryExportEditorCommand
        {
            get;
            set;
        }

        public ICommand QueryImportEditorCommand
        {
            get;
            set;
        }

        public ICommand QueryBuilderEditorCommand
        {
            get;
            set;
        }

        public ICommand StopDataPrevEditorCommand
        {
            get;
            set;
        }

        public ICommand AttributeDetailViewEditorCommand
        {
            get;
            set;
        }
        #endregion

        #region Language
        /// <summary>
        /// Every key is read through the indexer, so a missing entry throws KeyNotFoundException
        /// before the later texts or the langDict field are set. UIText.ToString supplies each
        /// shown text, and every setter that notifies raises its own change event, one per text.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            this.MenuHeaderText = langDict["qemQuery"].ToString();

            this.DataCountText = langDict["qetbDataCount"].ToString();
            this.DataCountTipText = langDict["qetbDataCountTip"].ToString();

            this.DataPrevText = langDict["qemiDataPrev"].ToString();
            this.AttrDetailViewText = langDict["qemiAttrDetailView"].ToString();
            // ListplayText takes the qemiSave entry, not a key named for list play.
            this.ListplayText = langDict["qemiSave"].ToString();
            this.OlapPlayText = langDict["qemiOlapPlay"].ToString();
            this.QueryHistoryText = langDict["qemiQueryHistory"].ToString();
            this.VarSettingText = langDict["qemiVarSetting"].ToString();
            this.QueryExportText = langDict["qemiQueryExport"].ToString();
            this.QueryImportText = langDict["qemiQueryImport"].ToString();
            this.QueryBuilderText = langDict["qemiQueryBuilder"].ToString();
            this.StopDataPrevText = langDict["qemiStopDataPrev"].ToString();

            this.QHMTitleText = langDict["qetxtQHMTitle"].ToString();
            this.QHMTipText = langDict["qetxtQHMTip"].ToString();
            this.QHMTotalViewText = langDict["qetiQHMTotalView"].ToString();
            this.QHMSingleViewText = langDict["qetiQHMSingleView"].ToString();
            this.QHMColumn1Text = langDict["qetxtQHMColumn1"].ToString();
            this.QHMColumn2Text = langDict["qetxtQHMColumn2"].ToString();
            this.QHMColumn3Text = langDict["qetxtQHMColumn3"].ToString();
            this.QHMColumn4Text = langDict["qetxtQHMColumn4"].ToString();

            this.ADVColumn1Text = langDict["qetxtADVColumn1"].ToString();
            this.ADVColumn2Text = langDict["qetxtADVColumn2"].ToString();
            this.ADVColumn3Text = langDict["qetxtADVColumn3"].ToString();
            this.ADVColumn4Text = langDict["qetxtADVColumn4"].ToString();
            this.ADVColumn5Text = langDict["qetxtADVColumn5"].ToString();
            this.ADVColumn6Text = langDict["qetxtADVColumn6"].ToString();
            this.ADVTableInfoText = langDict["qetxtADVTableInfo"].ToString();

            this.CopyButton = langDict["cbtnApply"].ToString();
            this.CloseButton = langDict["cbtnClose"].ToString();
            this.NextButton = langDict["cbtnNext"].ToString();
            this.PrevButton = langDict["cbtnPrev"].ToString();

            this.ValidateErrorDataCount = langDict["qevalidateErrorDataCount"].ToString();
            this.SuccessSQLImport = langDict["qesuccessSQLImport"].ToString();
            this.IsNotQuery = langDict["qeisNotQuery"].ToString();
            this.ConfirmErrorCheckText = langDict["qeconfirmErrorCheck"].ToString();
            this.NotExistedTable = langDict["qeNotExistedTable"].ToString();
            this.AddQueryHistoryMessageText = langDict["qeAddQueryHistoryMessage"].ToString();
            this.ListPlayQueryMessageText = langDict["qelistPlayQueryMessage"].ToString();
            this.TreeDiagramText = langDict["qemiTreeDiagram"].ToString();
            // The dictionary is kept for the sub windows opened later; every key listed must
            // exist, or the indexer throws.
            this.langDict = langDict;
        }
        #endregion

        /// <summary>
        /// The optional control is passed on to every CanExecute. Besides the play/stop set, this
        /// covers the attribute detail and import commands, whose checks read only IsEnabled. It
        /// re-raises IsTreeDiagramVisible so that its getter reads UseSchema again.
        /// </summary>
        public void RefreshCommandStatus(Object control = null)
        {
            this.RefreshToolBarStatusForPlayStop(control);

            // CanExecute is called only for its effect on the command; the result is not used.
            this.AttributeDetailViewEditorCommand.CanExecute(control);
            this.QueryImportEditorCommand.CanExecute(control);

            this.FirePropertyChanged("IsTreeDiagramVisible");
        }

        /// <summary>
        /// Queries again the seven commands whose checks read QueryStatus or IsProcessing: run,
        /// variable run, list play, OLAP play, export, stop and builder. ChangeIsExecutingStatus
        /// calls it with null on this view model and on its partner, and StopDataPrevEditor calls
        /// it with the toolbar.
        /// </summary>
        public void RefreshToolBarStatusForPlayStop(Object control)
        {
            this.DataPrevEditorCommand.CanExecute(control);
            this.VarSettingEditorCommand.CanExecute(control);
            this.ListplayEditorCommand.CanExecute(control);
            this.OlapPlayEditorCommand.CanExecute(control);
            this.QueryExportEditorCommand.CanExecute(control);
            this.StopDataPrevEditorCommand.CanExecute(control);
            this.QueryBuilderEditorCommand.CanExecute(control);

            // The edit toolbar is refreshed with the rest, so that its buttons follow the same run
            // state.
            EditorManager.Instance.MainFrame.menuToolBar.tbEdit.RefreshToolBarStatus();
        }

        /// <summary>
        /// Shared set-up for the variable, history and attribute detail windows. Callers change
        /// further settings afterwards; QueryHistoryEditor, for example, replaces the Icon set
        /// here.
        /// </summary>
        private void SetSubForms(Window window)
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            EditorManager.Instance.SetWindowOwner(window);
            window.ShowInTaskbar = false;
            // Each sub window is owned by the editor, centred on it and kept on top, and it takes
            // the view model as its Tag.
            window.Icon = BitmapFrame.Create(new Uri("pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/logo.ico", UriKind.RelativeOrAbsolute));
            window.Tag = this;
            window.Topmost = true;
        }

        /// <summary>
        /// Lets the main frame supply variable values from Excel. The dictionary goes out in the
        /// Tag of an EXCEL editor event, and whatever Tag holds afterwards comes back. A non-null
        /// Tag of another type also gives null through the as cast.
        /// </summary>
        private Dictionary<string, Variable> GetExcelVariable(Dictionary<string, Variable> varList)
        {
            Dictionary<string, Variable> result = null;

            try
            {
                // The event carries the current DB type, code, name, OID and SID from
                // EditorManager, so the handler sees the same connection context as the run that
                // follows.
                QueryEventArgs argument = new QueryEventArgs(QueryEventType.EXCEL, EditorManager.Instance.DBType,
                    EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName, EditorManager.Instance.DBMSOID,
                    EditorManager.Instance.DBMSSID);
                argument.Tag = varList;
                EditorManager.Instance.MainFrame.OnEditorEvent(argument);

                // A null Tag after the event means no Excel values, which gives an empty
                // dictionary. The result is null only when the event throws.
                if (argument.Tag != null)
                    result = argument.Tag as Dictionary<string, Variable>;
                else
                    result = new Dictionary<string, Variable>();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_GetExcelVariable", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }

            return result;
        }

        /// <summary>
        /// Starts the run of the given text on the given tab. If an exception occurs after the
        /// status line, EXECUTE stays set and the loading panel stays visible; StopDataPrevEditor
        /// is the path that resets the status to READY.
        /// </summary>
        private void ProcessDataPrev(QueryEditorTabItem selectedTabItem, string query, QuerySelectTagData tag)
        {
            try
            {
                // Oversized queries are skipped here without running; the status is left
                // unchanged.
                if (!EditorManager.Instance.IsSizeOverQuery(query))
                {
                    // The status is set before the toolbar refresh, so that the Can* checks see
                    // EXECUTE and disable the run, export and builder commands.
                    EditorManager.Instance.QueryStatus = QueryStatus.EXECUTE;
                    ChangeIsExecutingStatus();
                    selectedTabItem.ChangeLoadingPanelVisibility(Visibility.Visible);
                    EditorManager.Instance.QueryStatusBar.Content = StatusManager.Instance.GetCurrentStatusText(QueryStatus.EXECUTE, null, null);

                    // Computed from the text actually sent, so with variables it reflects the
                    // bound query rather than tag.Query.
                    tag.IsiBigQuery = XmlParser.IsiBigQuery(query);
                    // The connection returned is kept on the tab so that StopDataPrevEditor can
                    // cancel it.
                    selectedTabItem.ViewModel.Connection = DatabaseManager.Instance.ExecuteEditorQuery(selectedTabItem.ViewModel.Connection, query, tag, this.DataCount);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_ProcessDataPrev", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Run path for DataPrevEditor. With no variables, the query runs as given. With variables,
        /// the values from ParseParameters are overlaid by stored VariableManager values and then
        /// by Excel values, and are shown in VarSettingWindow. The query runs bound only if the
        /// dialog returns true. Example: for variables X and Y with X stored as 10, the dialog
        /// opens with X = 10 and Y at its parsed value, unless Excel supplies others.
        /// </summary>
        private void CheckQuery(QueryEditorTabItem selectedTabItem, string query, QuerySelectTagData tag)
        {
            try
            {
                // While another modal dialog is open, the request is dropped rather than opening a
                // second one.
                if (!EditorManager.Instance.IsShowModalDialog)
                {
                    ObservableCollection<Variable> needVarList = SQLParser.ParseParameters(query);

                    if (needVarList.Count > 0)
                    {
                        Dictionary<string, Variable> varList = new Dictionary<string, Variable>();

                        foreach (Variable var in needVarList)
                        {
                            // Known values from VariableManager fill the variables first; the
                            // Excel step may then override them.
                            if (VariableManager.Instance.VarList.ContainsKey(var.Name))
                                var.InitValue = VariableManager.Instance.VarList[var.Name].InitValue;

                            // Dictionary.Add throws if ParseParameters returns the same name
                            // twice; the catch below then logs it and nothing runs.
                            varList.Add(var.Name, var);
                        }

                        // GetExcelVariable returns null when its event throws; the indexer that
                        // follows then throws and the catch below logs it.
                        varList = GetExcelVariable(varList);
                        // Values are copied back by name because the dialog edits needVarList, not
                        // the dictionary. A name missing from the returned dictionary throws
                        // KeyNotFoundException into the catch.
                        for (int i = 0; i < needVarList.Count; i++)
                            needVarList[i].InitValue = varList[needVarList[i].Name].InitValue;

                        VarSettingWindow varSettingWindow = GetVarSettingWindow(needVarList);

                        // If the dialog is cancelled, nothing runs.
                        if ((bool)varSettingWindow.ShowDialog())
                        {
                            // The bound variables go on the tag so that they travel with the run.
                            tag.Tag = needVarList;
                            // GetParameterBindedSQL builds the text with the chosen values, while
                            // tag.Query still holds the unbound text.
                            this.ProcessDataPrev(selectedTabItem, SQLParser.GetParameterBindedSQL(query, needVarList), tag);
                        }
                    }
                    else
                    {
                        // No variables: the text runs unchanged and tag.Tag is left unset.
                        this.ProcessDataPrev(selectedTabItem, query, tag);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_CheckQuery", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Returns the names with their chosen values; if the dialog is cancelled the values from
        /// the stored list or Excel stay, and the play still goes ahead.
        /// </summary>
        private Dictionary<string, Variable> CheckQueryForListOlapPlay(string query)
        {
            // Starts empty, so a query without variables, or an exception before the Excel step,
            // returns an empty dictionary. If GetExcelVariable returns null, varList is already
            // null when the copy loop throws, and the caller receives null.
            Dictionary<string, Variable> varList = new Dictionary<string, Variable>();

            try
            {
                ObservableCollection<Variable> needVarList = SQLParser.ParseParameters(query);

                if (needVarList.Count > 0)
                {
                    foreach (Variable var in needVarList)
                    {
                        if (VariableManager.Instance.VarList.ContainsKey(var.Name))
                            var.InitValue = VariableManager.Instance.VarList[var.Name].InitValue;

                        varList.Add(var.Name, var);
                    }

                    varList = GetExcelVariable(varList);
                    for (int i = 0; i < needVarList.Count; i++)
                        needVarList[i].InitValue = varList[needVarList[i].Name].InitValue;

                    VarSettingWindow varSettingWindow = GetVarSettingWindow(needVarList);

                    if ((bool)varSettingWindow.ShowDialog())
                    {
                        // Writes into the entries of the dictionary returned by the Excel step,
                        // which is the dictionary the play event receives.
                        foreach (Variable var in needVarList)
                            varList[var.Name].InitValue = var.InitValue;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_CheckQueryForListOlapPlay", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }

            return varList;
        }

        /// <summary>
        /// Builds the dialog but does not show it. Callers call ShowDialog and treat only true as
        /// confirmation. The window's own SetSubForms takes the variable list and is a different
        /// method from this class's SetSubForms, which is applied first for owner, icon and Tag.
        /// </summary>
        private VarSettingWindow GetVarSettingWindow(ObservableCollection<Variable> needVarList)
        {
            VarSettingWindow varSettingWindow = new VarSettingWindow();
            SetSubForms(varSettingWindow);
            varSettingWindow.SetLanguage(langDict);
            varSettingWindow.SetSubForms(needVarList);
            return varSettingWindow;
        }

        /// <summary>
        /// Variable-setting path: the prompt opens even when values are already known, and the
        /// query runs in both outcomes, bound on confirm and as the unbound text on cancel. Unlike
        /// CheckQuery, tag.Tag does not receive the variables.
        /// </summary>
        private void CheckQueryForVarSetting(QueryEditorTabItem selectedTabItem, string query, QuerySelectTagData tag)
        {
            try
            {
                if (!EditorManager.Instance.IsShowModalDialog)
                {
                    ObservableCollection<Variable> needVarList = SQLParser.ParseParameters(query);

                    if (needVarList.Count > 0)
                    {
                        // Unlike CheckQuery, the stored VariableManager values are not used here,
                        // so each prompt starts from the Excel values only.
                        Dictionary<string, Variable> varList = new Dictionary<string, Variable>();

                        foreach (Variable var in needVarList)
                            varList.Add(var.Name, var);

                        varList = GetExcelVariable(varList);
                        for (int i = 0; i < needVarList.Count; i++)
                            needVarList[i].InitValue = varList[needVarList[i].Name].InitValue;

                        VarSettingWindow varSettingWindow = GetVarSettingWindow(needVarList);

                        if ((bool)varSettingWindow.ShowDialog())
                        {
                            this.ProcessDataPrev(selectedTabItem, SQLParser.GetParameterBindedSQL(query, needVarList), tag);
                        }
                        else
                        {
                            this.ProcessDataPrev(selectedTabItem, query, tag);
                        }
                    }
                    else
                    {
                        this.ProcessDataPrev(selectedTabItem, query, tag);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_CheckQueryForVarSetting", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// This method has no try/catch, so dialog or export failures are logged by
        /// CheckQueryForExport. Cancelling the save dialog leaves the query status untouched.
        /// </summary>
        private void ProcessExport(QueryEditorTabItem selectedTabItem, string query, QuerySelectTagData tag)
        {
            // The size check uses tag.Query, the text before binding, not the bound query passed
            // in.
            if (!EditorManager.Instance.IsSizeOverQuery(tag.Query))
            {
                string filePath = null;
                bool? isSuccess = false;
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // The tab header's text is the suggested file name; a tab titled Query1, for
                // example, suggests Query1 as a CSV document.
                saveFileDialog.FileName = selectedTabItem.headerText.Text;
                saveFileDialog.Filter = filter;

                // With a host window handle present the dialog is shown without a WPF owner;
                // otherwise it is owned by the main window.
                if (EditorManager.Instance.WindowHandler != IntPtr.Zero)
                    isSuccess = saveFileDialog.ShowDialog();
                else
                    isSuccess = saveFileDialog.ShowDialog(Application.Current.MainWindow);

                if ((bool)isSuccess)
                {
                    // FileName is the full chosen path and goes on tag.Tag. SafeFileName, passed
                    // to ExportFile, is only the name part.
                    filePath = saveFileDialog.FileName;
                    tag.Tag = filePath;

                    // Both branches set the same FILE status, loading panel and status text, so a
                    // selection does not change how the export starts.
                    if (EditorManager.Instance.Editor.SelectedView.Selection.IsZeroLength)
                    {
                        EditorManager.Instance.QueryStatus = QueryStatus.FILE;
                        ChangeIsExecutingStatus();
                        selectedTabItem.ChangeLoadingPanelVisibility(Visibility.Visible);
                        EditorManager.Instance.QueryStatusBar.Content = StatusManager.Instance.GetCurrentStatusText(QueryStatus.FILE, null, null);
                    }
                    else
                    {
                        EditorManager.Instance.QueryStatus = QueryStatus.FILE;
                        ChangeIsExecutingStatus();
                        selectedTabItem.ChangeLoadingPanelVisibility(Visibility.Visible);
                        EditorManager.Instance.QueryStatusBar.Content = StatusManager.Instance.GetCurrentStatusText(QueryStatus.FILE, null, null);
                    }

                    // The export call runs only when the save dialog is confirmed; the tag then
                    // carries the file path.
                    selectedTabItem.ViewModel.Connection = DatabaseManager.Instance.ExportFile(selectedTabItem.ViewModel.Connection, saveFileDialog.SafeFileName, query, tag);
                }
            }
        }

        /// <summary>
        /// Export path. Stored and Excel values are layered as in CheckQuery, but cancelling the
        /// dialog exports nothing. With no variables the query goes straight to ProcessExport,
        /// which then asks for the file.
        /// </summary>
        private void CheckQueryForExport(QueryEditorTabItem selectedTabItem, string query, QuerySelectTagData tag)
        {
            try
            {
                if (!EditorManager.Instance.IsShowModalDialog)
                {
                    ObservableCollection<Variable> needVarList = SQLParser.ParseParameters(query);

                    if (needVarList.Count > 0)
                    {
                        Dictionary<string, Variable> varList = new Dictionary<string, Variable>();

                        foreach (Variable var in needVarList)
                        {
                            if (VariableManager.Instance.VarList.ContainsKey(var.Name))
                                var.InitValue = VariableManager.Instance.VarList[var.Name].InitValue;

                            varList.Add(var.Name, var);
                        }

                        varList = GetExcelVariable(varList);
                        for (int i = 0; i < needVarList.Count; i++)
                            needVarList[i].InitValue = varList[needVarList[i].Name].InitValue;

                        VarSettingWindow varSettingWindow = GetVarSettingWindow(needVarList);

                        if ((bool)varSettingWindow.ShowDialog())
                        {
                            this.ProcessExport(selectedTabItem, SQLParser.GetParameterBindedSQL(query, needVarList), tag);
                        }
                    }
                    else
                    {
                        this.ProcessExport(selectedTabItem, query, tag);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_CheckQueryForExport", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Toolbar and menu run action; param is not read. A non-empty selection runs instead of
        /// the whole document, and an empty document shows IsNotQuery without running.
        /// </summary>
        public void DataPrevEditor(Object param = null)
        {
            try
            {
                // If the selected tab is not a QueryEditorTabItem the next line throws, and the
                // catch logs it.
                QueryEditorTabItem selectedTabItem = EditorManager.Instance.MainTabControl.SelectedItem as QueryEditorTabItem;
                // The tag records the tab and its view model, and later the unbound query text;
                // the run request carries it.
                QuerySelectTagData tag = new QuerySelectTagData();
                tag.SelectedItem = selectedTabItem;
                tag.ViewModel = selectedTabItem.ViewModel;

                // Earlier results are cleared even if the run below is later refused or cancelled.
                EditorManager.Instance.ResultGridView.Clear();

                if (EditorManager.Instance.Editor.SelectedView.Selection.IsZeroLength)
                {
                    if (EditorManager.Instance.Editor.Document.Length != 0)
                    {
                        tag.Query = EditorManager.Instance.Editor.Document.Text;
                        this.CheckQuery(selectedTabItem, EditorManager.Instance.Editor.Document.Text, tag);
                    }
                    else
                        MessageBoxShower.ShowMessageBox(this.IsNotQuery, MessageBoxButton.OK);
                }
                else
                {
                    tag.Query = EditorManager.Instance.Editor.SelectedView.SelectedText;
                    this.CheckQuery(selectedTabItem, EditorManager.Instance.Editor.SelectedView.SelectedText, tag);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_DataPrevEditor", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Running is allowed only with a database chosen and no query in progress (READY or
        /// COMPLETED); the list, OLAP, variable, export and builder commands use the same rule.
        /// </summary>
        public bool CanDataPrevEditor(Object param)
        {
            bool result = false;

            // Example: an empty DBMSCODE gives false in any status. With DBMSCODE set, READY or
            // COMPLETED gives true, and EXECUTE or FILE gives false.
            if (!string.IsNullOrEmpty(EditorManager.Instance.DBMSCODE) &&
                (EditorManager.Instance.QueryStatus == QueryStatus.READY || EditorManager.Instance.QueryStatus == QueryStatus.COMPLETED))
                result = true;

            return result;
        }

        /// <summary>
        /// Hands the whole document to the main frame for list play, ignoring any selection. With a
        /// ProductType other than Normal or Engine nothing happens. param must be null or a bool:
        /// any other object fails the (bool) cast, and this method has no catch.
        /// </summary>
        public void ListplayEditor(Object param)
        {
            QueryEventArgs argument = null;
            switch (EditorManager.Instance.ProductType)
            {
                case ProductType.Normal:
                    if (EditorManager.Instance.Editor.Document.Length != 0)
                    {
                        // The checks run in order. An empty document shows IsNotQuery, while an
                        // oversized query or an open modal dialog returns with no message from
                        // this method.
                        if (!EditorManager.Instance.IsSizeOverQuery(EditorManager.Instance.Editor.Document.Text))
                        {
                            if (!EditorManager.Instance.IsShowModalDialog)
                            {
                                Dictionary<string, Variable> varList = this.CheckQueryForListOlapPlay(EditorManager.Instance.Editor.Document.Text);
                                // The variable dictionary can be empty, or null in the case noted
                                // at CheckQueryForListOlapPlay, and the handler receives it as it
                                // is.
                                argument = new QueryEventArgs(EditorManager.Instance.MainFrame.PlayType, varList, 
                                    EditorManager.Instance.DBType, EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName, 
                                    EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID, EditorManager.Instance.DataSourceCode);
                                argument.IsDataOnly = EditorManager.Instance.MainFrame.IsDataOnly;

                                // A null param counts as true, so the toolbar path shows the
                                // notice before handing off; passing false skips it.
                                if (param == null)
                                    param = true;

                                if ((bool)param)
                                {
                                    MessageBoxShower.ShowMessageBox(this.ListPlayQueryMessageText, MessageBoxButton.OK);
                                }
                                EditorManager.Instance.MainFrame.OnEditorEvent(argument);
                            }
                        }
                    }
                    else
                        MessageBoxShower.ShowMessageBox(this.IsNotQuery, MessageBoxButton.OK);

                    break;

                case ProductType.Engine:
                    // The engine product hands off without variables or size and content checks.
                    argument = new QueryEventArgs(EditorManager.Instance.MainFrame.PlayType, null, EditorManager.Instance.DBType,
                    EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName, EditorManager.Instance.DBMSOID,
                            EditorManager.Instance.DBMSSID, EditorManager.Instance.DataSourceCode);
                    EditorManager.Instance.MainFrame.OnEditorEventForiStudio(argument);

                    break;
            }
        }

        public bool CanListplayEditor(Object param)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(EditorManager.Instance.DBMSCODE) &&
                (EditorManager.Instance.QueryStatus == QueryStatus.READY || EditorManager.Instance.QueryStatus == QueryStatus.COMPLETED))
                result = true;

            return result;
        }

        /// <summary>
        /// Same checks and hand-off as ListplayEditor, but without IsDataOnly and without the
        /// notice message; param is not read.
        /// </summary>
        public void OlapPlayEditor(Object param)
        {
            QueryEventArgs argument = null;
            switch (EditorManager.Instance.ProductType)
            {
                case ProductType.Normal:
                    if (EditorManager.Instance.Editor.Document.Length != 0)
                    {
                        if (!EditorManager.Instance.IsSizeOverQuery(EditorManager.Instance.Editor.Document.Text))
                        {
                            if (!EditorManager.Instance.IsShowModalDialog)
                            {
                                Dictionary<string, Variable> varList = this.CheckQueryForListOlapPlay(EditorManager.Instance.Editor.Document.Text);
                                argument = new QueryEventArgs(EditorManager.Instance.MainFrame.PlayType, varList,
                                    EditorManager.Instance.DBType, EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName,
                                    EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID, EditorManager.Instance.DataSourceCode);
                                EditorManager.Instance.MainFrame.OnEditorEvent(argument);
                            }
                        }
                    }
                    else
                        MessageBoxShower.ShowMessageBox(this.IsNotQuery, MessageBoxButton.OK);

                    break;

                case ProductType.Engine:
                    // The engine product hands off without variables or size and content checks.
                    argument = new QueryEventArgs(EditorManager.Instance.MainFrame.PlayType, null, EditorManager.Instance.DBType,
                        EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName, EditorManager.Instance.DBMSOID,
                        EditorManager.Instance.DBMSSID, EditorManager.Instance.DataSourceCode);
                    EditorManager.Instance.MainFrame.OnEditorEventForiStudio(argument);
                    break;
            }
        }

        public bool CanOlapPlayEditor(Object param)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(EditorManager.Instance.DBMSCODE) &&
                (EditorManager.Instance.QueryStatus == QueryStatus.READY || EditorManager.Instance.QueryStatus == QueryStatus.COMPLETED))
                result = true;

            return result;
        }

        /// <summary>
        /// Opens the history window modally when no other modal dialog is showing. The Icon set
        /// here replaces the logo from SetSubForms, and every label is applied before InitEditor
        /// and InitGridView run.
        /// </summary>
        public void QueryHistoryEditor(Object param)
        {
            if (!EditorManager.Instance.IsShowModalDialog)
            {
                QueryHistoryManagerWindow queryHistoryManager = new QueryHistoryManagerWindow();
                this.SetSubForms(queryHistoryManager);
                queryHistoryManager.Title = this.QHMTitleText;
                queryHistoryManager.AddQueryHistoryMessageText = this.AddQueryHistoryMessageText;
                queryHistoryManager.ResizeMode = ResizeMode.CanResize;
                queryHistoryManager.Icon = BitmapFrame.Create(new Uri("pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/query_history_16.png", UriKind.RelativeOrAbsolute));
                queryHistoryManager.btnCancel.Content = this.CloseButton;
                queryHistoryManager.btnCopy.Content = this.CopyButton;
                queryHistoryManager.btnNext.Content = this.NextButton;
                queryHistoryManager.btnPrev.Content = this.PrevButton;
                queryHistoryManager.InitEditor();
                queryHistoryManager.InitGridView(new string[] { this.QHMColumn1Text, this.QHMColumn2Text, this.QHMColumn3Text, this.QHMColumn4Text });
                queryHistoryManager.ShowDialog();
            }
        }

        /// <summary>
        /// Returns true in every state, so history stays available while a query runs.
        /// </summary>
        public bool CanQueryHistoryEditor(Object param)
        {
            return true;
        }

        /// <summary>
        /// Picks the source text the same way as DataPrevEditor, but does not clear the result
        /// grid. The query runs after the prompt whichever way it closes, as
        /// CheckQueryForVarSetting does.
        /// </summary>
        public void VarSettingEditor(Object param)
        {
            try
            {
                QueryEditorTabItem selectedTabItem = EditorManager.Instance.MainTabControl.SelectedItem as QueryEditorTabItem;
                QuerySelectTagData tag = new QuerySelectTagData();
                tag.SelectedItem = selectedTabItem;
                tag.ViewModel = selectedTabItem.ViewModel;

                if (EditorManager.Instance.Editor.SelectedView.Selection.IsZeroLength)
                {
                    if (EditorManager.Instance.Editor.Document.Length != 0)
                    {
                        tag.Query = EditorManager.Instance.Editor.Document.Text;
                        this.CheckQueryForVarSetting(selectedTabItem, EditorManager.Instance.Editor.Document.Text, tag);
                    }
                    else
                        MessageBoxShower.ShowMessageBox(this.IsNotQuery, MessageBoxButton.OK);
                }
                else
                {
                    tag.Query = EditorManager.Instance.Editor.SelectedView.SelectedText;
                    this.CheckQueryForVarSetting(selectedTabItem, EditorManager.Instance.Editor.SelectedView.SelectedText, tag);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_VarSettingEditor", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        public bool CanVarSettingEditor(Object param)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(EditorManager.Instance.DBMSCODE) &&
                (EditorManager.Instance.QueryStatus == QueryStatus.READY || EditorManager.Instance.QueryStatus == QueryStatus.COMPLETED))
                result = true;

            return result;
        }

        /// <summary>
        /// Builds a single dialog filter entry from a file name. Example: "Report.CSV" lowercases
        /// to "csv" and gives "CSV Documents(*.csv)|*.csv", while "data.json" gives
        /// "(*.json)|*.json" with no label. The local builder named filter hides the class constant
        /// inside this method.
        /// </summary>
        private string GetFilter(string fileName)
        { 
            // The extension is whatever follows the last dot, so "a.b.csv" gives "csv". A name
            // with no dot gives the whole name, which gets no label but still a pattern.
            string extension = fileName.ToLower().Split('.').Last();
            StringBuilder filter = new StringBuilder();

            switch (fileName.ToLower().Split('.').Last())
            {
                case "csv":
                    filter.Append("CSV Documents");
                    break;
                case "txt":
                    filter.Append("Text Documents");
                    break;
                case "xlsx":
                    filter.Append("EXCEL Documents");
                    break;
            }

            filter.Append(string.Format("(*.{0})|*.{0}", extension));
            
            return filter.ToString();
        }

        /// <summary>
        /// Export reads the selection if there is one, else the whole document. The emptiness check
        /// looks at the document first, so an empty document always shows IsNotQuery.
        /// </summary>
        public void QueryExportEditor(Object param)
        {
            try
            {
                if (EditorManager.Instance.Editor.Document.Length != 0)
                {
                    QueryEditorTabItem selectedTabItem = EditorManager.Instance.MainTabControl.SelectedItem as QueryEditorTabItem;
                    QuerySelectTagData tag = new QuerySelectTagData();
                    tag.SelectedItem = selectedTabItem;
                    tag.ViewModel = selectedTabItem.ViewModel;

                    if (EditorManager.Instance.Editor.SelectedView.Selection.IsZeroLength)
                        tag.Query = EditorManager.Instance.Editor.Document.Text;
                    else
                        tag.Query = EditorManager.Instance.Editor.SelectedView.SelectedText;

                    this.CheckQueryForExport(selectedTabItem, tag.Query, tag);
                }
                else
                {
                    MessageBoxShower.ShowMessageBox(this.IsNotQuery, MessageBoxButton.OK);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_QueryExportEditor", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        public bool CanQueryExportEditor(Object param)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(EditorManager.Instance.DBMSCODE) &&
                (EditorManager.Instance.QueryStatus == QueryStatus.READY || EditorManager.Instance.QueryStatus == QueryStatus.COMPLETED))
                result = true;

            return result;
        }

        /// <summary>
        /// Sends the document or selection as an SQL event, with the tab's header text as
        /// TabHeader. There is no emptiness check and no catch, so an empty document is still sent.
        /// </summary>
        public void QueryImportEditor(Object param)
        {
            QueryEventArgs argument = null;

            if (EditorManager.Instance.Editor.SelectedView.Selection.IsZeroLength)
                argument = new QueryEventArgs(QueryEventType.SQL, EditorManager.Instance.Editor.Document.Text,
                    EditorManager.Instance.DBType, EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName,
                    EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID);
            else
                argument = new QueryEventArgs(QueryEventType.SQL, EditorManager.Instance.Editor.SelectedView.SelectedText,
                    EditorManager.Instance.DBType, EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName,
                    EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID);

            // Throws if the selected tab is not a QueryEditorTabItem; the success message is shown
            // without any check of the event's result.
            argument.TabHeader = (EditorManager.Instance.MainTabControl.SelectedItem as QueryEditorTabItem).headerText.Text;
            EditorManager.Instance.MainFrame.OnEditorEvent(argument);
            MessageBoxShower.ShowMessageBox(this.SuccessSQLImport, MessageBoxButton.OK);
        }

        /// <summary>
        /// Enabled whenever EditorManager.IsEnabled, regardless of DBMSCODE or query status.
        /// </summary>
        public bool CanQueryImportEditor(Object param)
        {
            return EditorManager.Instance.IsEnabled;
        }

        /// <summary>
        /// Opens the WinForms query builder modelessly with the current connection, language,
        /// organisation path and repository settings. Saving in the builder sends its SQL to
        /// CompletedQueryBuilderSaved.
        /// </summary>
        public void QueryBuilderEditor(Object param)
        {
            try
            {
                // A new builder form replaces any earlier one each time; the save handler is wired
                // after Show, to this instance only.
                EditorManager.Instance.QueryBulderForm = new MainForm();
                EditorManager.Instance.QueryBulderForm.ConnectionSetting.DBMSCODE = EditorManager.Instance.DBMSCODE;
                EditorManager.Instance.QueryBulderForm.ConnectionSetting.DBMSSID = EditorManager.Instance.DBMSSID;
                EditorManager.Instance.QueryBulderForm.ConnectionSetting.DBMSNAME = EditorManager.Instance.DBMSName;
                EditorManager.Instance.QueryBulderForm.ConnectionSetting.DBType = EditorManager.Instance.DBType;
                // LangCode is converted through GetLanguageID before the builder receives it.
                EditorManager.Instance.QueryBulderForm.ConnectionSetting.LanguageCode = EditorManager.Instance.GetLanguageID(EditorManager.Instance.LangCode);
                EditorManager.Instance.QueryBulderForm.ConnectionSetting.UserDeptPath = EditorManager.Instance.MainFrame.OrgPath;

                EditorManager.Instance.QueryBulderForm.ConnectionSetting.RepositoryProperty = new RepositoryProperty();
                EditorManager.Instance.QueryBulderForm.ConnectionSetting.RepositoryProperty.UserID = EditorManager.Instance.UserCode;
                EditorManager.Instance.QueryBulderForm.ConnectionSetting.RepositoryProperty.OrgCode = EditorManager.Instance.OrgCode;
                EditorManager.Instance.QueryBulderForm.ConnectionSetting.RepositoryProperty.DBType = EditorManager.Instance.RepositoryDBType;
                EditorManager.Instance.QueryBulderForm.ConnectionSetting.RepositoryProperty.ServerURL = EditorManager.Instance.ServerURL;

                // This sets a static on the builder control, so it affects every builder form, not
                // just this one.
                QueryBuilderControl.ConnectionSetting.SchemaServiceType = EditorManager.Instance.RepoProperty.SchemaType;
                EditorManager.Instance.QueryBulderForm.Show();
                EditorManager.Instance.QueryBulderForm.OnQueryBuilderSaveClick += CompletedQueryBuilderSaved;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_QueryBuilderEditor", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        public bool CanQueryBuilderEditor(Object param)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(EditorManager.Instance.DBMSCODE) &&
                (EditorManager.Instance.QueryStatus == QueryStatus.READY || EditorManager.Instance.QueryStatus == QueryStatus.COMPLETED))
                result = true;

            return result;
        }

        /// <summary>
        /// Resets the run state, hides the tab's loading panel, cancels and forgets the tab's
        /// connection, and closes DatabaseManager's connection. If the selected tab is not a
        /// QueryEditorTabItem, the status is already READY when the panel line throws into the
        /// catch, and the later steps do not run.
        /// </summary>
        public void StopDataPrevEditor(Object param)
        {
            try
            {
                // The status is reset first, so the refresh below re-enables the run commands.
                EditorManager.Instance.QueryStatus = QueryStatus.READY;
                QueryEditorTabItem selectedTabItem = EditorManager.Instance.MainTabControl.SelectedItem as QueryEditorTabItem;
                selectedTabItem.ChangeLoadingPanelVisibility(Visibility.Collapsed);

                // A null connection skips the cancel and goes straight on to the status text.
                if (selectedTabItem.ViewModel.Connection != null)
                {
                    selectedTabItem.ViewModel.Connection.Cancel();
                    selectedTabItem.ViewModel.Connection = null;
                }

                EditorManager.Instance.QueryStatusBar.Content = StatusManager.Instance.GetCurrentStatusText(QueryStatus.READY, null, null);

                // The toolbar refresh runs only when invoked from a toolbar; other callers refresh
                // on their own.
                if (param is System.Windows.Controls.ToolBar)
                    this.RefreshToolBarStatusForPlayStop(param);

                DatabaseManager.Instance.CloseConnection();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_StopDataPrevEditor", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Stopping is offered only while a query is being processed.
        /// </summary>
        public bool CanStopDataPrevEditor(Object param)
        {
            bool result = false;

            // Example: IsEnabled true with IsProcessing false gives false, so stop stays disabled.
            if (EditorManager.Instance.IsEnabled && EditorManager.Instance.IsProcessing())
                result = true;

            return result;
        }

        /// <summary>
        /// tokenIndex must be a valid index into Document.Tokens; AttributeDetailViewEditor checks
        /// the bounds before each call.
        /// </summary>
        private string GetTokenText(int tokenIndex)
        {
            // Token text is trimmed and upper-cased so that the dot and name checks ignore case
            // and padding.
            return EditorManager.Instance.Editor.Document.GetTokenText(EditorManager.Instance.Editor.Document.Tokens[tokenIndex]).Trim().ToUpper();
        }

        /// <summary>
        /// Works out a table name and schema name from the token at the caret and requests that
        /// table's attributes; the answer comes back in CompletedAttributeListBind. param is not
        /// read.
        /// </summary>
        public void AttributeDetailViewEditor(Object param = null)
        {
            try
            {
                if (EditorManager.Instance.Editor.Focused)
                {
                    // The caret lookup runs only when the schema is not read from XML; with XML
                    // schemas nothing happens here.
                    if (EditorManager.Instance.RepoProperty.SchemaType != enSchemaMethod.XML)
                    {
                        // The stream is positioned on the token at the caret offset. TokenIndex
                        // and TokenText below refer to that token, or to the one before it after
                        // the whitespace step.
                        TextStream textStream = EditorManager.Instance.Editor.Document.GetTextStream(EditorManager.Instance.Editor.Caret.Offset);
                        string tableName = string.Empty;
                        string schemaName = string.Empty;

                        if (textStream.TokenText.Trim() != ".")
                        {
                            // A caret on whitespace steps back one token so that the word just
                            // typed is used.
                            if (string.IsNullOrEmpty(textStream.TokenText.Trim()))
                            {
                                textStream.GoToPreviousToken();
                            }

                            // TokenIndex must be above 1 so that index - 2 exists; with the caret
                            // on "TAB" in "S.TAB" the schema is "S" and the table is "TAB".
                            if (textStream.TokenIndex > 1 && this.GetTokenText(textStream.TokenIndex - 1) == ".")
                            {
                                schemaName = this.GetTokenText(textStream.TokenIndex - 2);
                                tableName = textStream.TokenText.Trim().ToUpper();
                            }
                            else if (textStream.TokenIndex < EditorManager.Instance.Editor.Document.Tokens.Count - 2 && this.GetTokenText(textStream.TokenIndex + 1) == ".")
                            {
                                // Example: in "HR.EMP" with the caret on "hr", schemaName is "HR"
                                // and tableName is "EMP". For "A.B.C" with the caret on B, the
                                // preceding-dot branch is tried first and gives schema A and table
                                // B.
                                schemaName = textStream.TokenText.Trim().ToUpper();
                                tableName = this.GetTokenText(textStream.TokenIndex + 2);
                            }
                            else
                            {
                                // An unqualified name is looked up in the schema picked in the
                                // tree.
                                schemaName = EditorManager.Instance.SelectedSchemaName;
                                tableName = textStream.TokenText.Trim().ToUpper();
                            }
                        }
                        else
                        {
                            // With the caret on the dot itself, the tokens on both sides are used;
                            // at the first or last token both names stay empty, and the not-found
                            // message is shown.
                            if (textStream.TokenIndex > 0)
                            {
                                if (textStream.TokenIndex < EditorManager.Instance.Editor.Document.Tokens.Count - 1)
                                {
                                    schemaName = this.GetTokenText(textStream.TokenIndex - 1);
                                    tableName = this.GetTokenText(textStream.TokenIndex + 1);
                                }
                            }
                        }

                        // A whitespace token next to a dot trims to an empty name, which also ends
                        // in the not-found message.
                        if (tableName != string.Empty)
                        {
                            // The table name is passed twice; the second copy comes back as
                            // args.Tag and becomes the title of the window.
                            DatabaseManager.Instance.SelectAttributeListBind(tableName, schemaName, tableName,
                                string.Empty, this.CompletedAttributeListBind);
                        }
                        else
                        {
                            MessageBoxShower.ShowMessageBox(NotExistedTable, MessageBoxButton.OK);
                        }
                    }
                }
                else
                {
                    // When the editor does not have focus, the tree context menu handles the
                    // request instead.
                    EditorManager.Instance.TreeContextMenu.ViewModel.SelectAttrDetailViewItem(null);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_AttributeDetailViewEditor", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        public bool CanAttributeDetailViewEditor(Object param)
        {
            return EditorManager.Instance.IsEnabled;
        }

        /// <summary>
        /// ProcessDataPrev and ProcessExport call this right after QueryStatus changes, so both
        /// toolbars read the new status.
        /// </summary>
        public void ChangeIsExecutingStatus()
        {
            // Both this menu and its partner view model are refreshed so that the two toolbars
            // agree; this throws if the partner is not a QueryViewModel.
            this.RefreshToolBarStatusForPlayStop(null);
            (PartnerViewModelManager.Instance.GetPartnerViewModel(this) as QueryViewModel).RefreshToolBarStatusForPlayStop(null);
        }

        /// <summary>
        /// Opens a modeless attribute window over tempAttributeInfo, so callers must fill that
        /// table first; tableName appears only in the header line.
        /// </summary>
        public void ShowAttributeDetailViewWindow(string tableName)
        {
            try
            {
                AttributeDetailViewWindow attributeDetailViewWindow = new AttributeDetailViewWindow();
                this.SetSubForms(attributeDetailViewWindow);
                attributeDetailViewWindow.ResizeMode = ResizeMode.CanResize;
                attributeDetailViewWindow.SetLanguage(this.langDict);
                attributeDetailViewWindow.TableInfoText = string.Format("{0} : {1}", this.ADVTableInfoText, tableName);
                // The first column has an empty header, and the header texts are given in a set
                // order, 3, 1, 2, 4, 6; column 5 is not used.
                attributeDetailViewWindow.InitGridView(new string[] { string.Empty, this.ADVColumn3Text, this.ADVColumn1Text, this.ADVColumn2Text, this.ADVColumn4Text, this.ADVColumn6Text }, this.tempAttributeInfo);
                // The search box width follows the main frame's schema search box.
                attributeDetailViewWindow.SetSearchWordTextWidth(EditorManager.Instance.MainFrame.GetSchemaSearchWordOffsetWidth());
                attributeDetailViewWindow.Show();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryViewModel_ShowAttributeDetailViewWindow", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Replaces the whole editor text with the builder's SQL, not just the selection, then
        /// closes the form held in EditorManager.
        /// </summary>
        private void CompletedQueryBuilderSaved(object sender, OnQueryBuilderSaveEventArgs e)
        {
            EditorManager.Instance.Editor.Text = e.SQL;
            // The handler is unhooked before closing, so a later form does not fire into this one.
            EditorManager.Instance.QueryBulderForm.OnQueryBuilderSaveClick -= CompletedQueryBuilderSaved;
            EditorManager.Instance.QueryBulderForm.Close();
        }

        /// <summary>
        /// First step of the attribute lookup; args.Tag holds the table name given at request time.
        /// With XML schemas it numbers the flagged rows itself and shows the window. Otherwise it
        /// asks for primary keys, and that answer goes to CompletedPKAttributeListBind, which
        /// relies on the table kept here.
        /// </summary>
        public void CompletedAttributeListBind(object sender, RequestArgs args)
        {
            if (args.Status.Code == enErrorCode.OK)
            {
                // Results arrive off the UI thread, so all table and window work is marshalled to
                // the dispatcher. Non-OK results are ignored silently, and the connection stays
                // open.
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        // An OK status with zero rows shows NotExistedTable and closes the
                        // connection.
                        if (args.DataTable.Rows.Count > 0)
                        {
                            if (this.tempAttributeInfo != null)
                            {
                                this.tempAttributeInfo = null;
                            }

                            this.tempAttributeInfo = args.DataTable;
                            // Case-insensitive so that column-name lookups match whatever case the
                            // database returns.
                            this.tempAttributeInfo.CaseSensitive = false;

                            if (EditorManager.Instance.RepoProperty.SchemaType == enSchemaMethod.XML)
                            {
                                DataColumn DETAIL_COLUMN_LOCATION = new DataColumn(DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[1].ToString());
                                // Key columns are numbered by row order: with rows flagged "Y",
                                // "N", "Y" the first gets "1" and the third gets "2"; unflagged
                                // rows stay null in the new column.
                                int index = 1;
                                this.tempAttributeInfo.Columns.Add(DETAIL_COLUMN_LOCATION);
                                // args.DataTable and tempAttributeInfo are the same table, so this
                                // loop walks the rows that have just gained the new column.
                                foreach (DataRow attributeInfo in args.DataTable.Rows)
                                {
                                    if (attributeInfo[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[2]].ToString().ToUpper() == "Y")
                                    {
                                        attributeInfo.SetField<string>(DETAIL_COLUMN_LOCATION, (index++).ToString());
                                    }
                                }

                                // The connection is closed before the window opens. The non-XML
                                // branch leaves it open for the primary-key request, and
                                // CompletedPKAttributeListBind closes it.
                                DatabaseManager.Instance.CloseConnection();
                                this.ShowAttributeDetailViewWindow(args.Tag.ToString());
                            }
                            else
                            {
                                // Table names may arrive with a "(" suffix; only the part before
                                // the first "(" is used for the key lookup, e.g. "EMP(Employee)"
                                // gives "EMP". The attribute callback is passed along with the key
                                // callback.
                                DatabaseManager.Instance.SelectPKAttributeListBind(args.Tag, EditorManager.Instance.DBMSOID,
                                    EditorManager.Instance.SelectedSchemaName, args.Tag.ToString().Split('(')[0], 
                                    this.CompletedAttributeListBind, this.CompletedPKAttributeListBind);
                            }
                        }
                        else
                        {
                            MessageBoxShower.ShowMessageBox(this.NotExistedTable, MessageBoxButton.OK);
                            DatabaseManager.Instance.CloseConnection();
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("QueryViewModel_CompletedAttributeListBind", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                    }
                }));
            }
        }

        /// <summary>
        /// Table-info version of the attribute step. args.Tag must be a TableInfoRequestTag, and
        /// the result leaves as XML through MainFrame.RaisedCompletedTableInfo rather than as a
        /// window. With zero rows the connection is closed and no table-info event is raised.
        /// </summary>
        public void CompletedAttributeListBindForTableInfo(object sender, RequestArgs args)
        {
            if (args.Status.Code == enErrorCode.OK)
            {
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        if (args.DataTable.Rows.Count > 0)
                        {
                            if (this.tempAttributeInfo != null)
                            {
                                this.tempAttributeInfo = null;
                            }

                            // The tag is cast with "as"; if it is not a TableInfoRequestTag the
                            // next line throws, and the catch logs it.
                            TableInfoRequestTag tag = args.Tag as TableInfoRequestTag;
                            // OIDName is filled before either branch, so GenerateTableInfoXml and
                            // the primary-key request both see the current DBMSOID.
                            tag.OIDName = EditorManager.Instance.DBMSOID;

                            this.tempAttributeInfo = args.DataTable;
                            this.tempAttributeInfo.CaseSensitive = false;

                            if (EditorManager.Instance.RepoProperty.SchemaType == enSchemaMethod.XML)
                            {
                                DataColumn DETAIL_COLUMN_LOCATION = new DataColumn(DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[1].ToString());
                                // Same numbering as the attribute-window path, so the table-info
                                // XML carries the key order counted from 1.
                                int index = 1;
                                this.tempAttributeInfo.Columns.Add(DETAIL_COLUMN_LOCATION);
                                foreach (DataRow attributeInfo in args.DataTable.Rows)
                                {
                                    if (attributeInfo[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[2]].ToString().ToUpper() == "Y")
                                    {
                                        attributeInfo.SetField<string>(DETAIL_COLUMN_LOCATION, (index++).ToString());
                                    }
                                }

                                DatabaseManager.Instance.CloseConnection();
                                EditorManager.Instance.MainFrame.RaisedCompletedTableInfo(tag.EventType, XmlGenerator.GenerateTableInfoXml(tag, this.tempAttributeInfo));
                            }
                            else
                            {
                                // The whole tag goes with the primary-key request. The answer
                                // arrives in CompletedPKAttributeListBindForTableInfo, which reads
                                // args.Tag as a TableInfoRequestTag again.
                                DatabaseManager.Instance.SelectPKAttributeListBindForTableInfo(tag,
                                    this.CompletedAttributeListBindForTableInfo, this.CompletedPKAttributeListBindForTableInfo);
                            }
                        }
                        else
                            DatabaseManager.Instance.CloseConnection();
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("QueryViewModel_CompletedAttributeListBindForTableInfo", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                    }
                }));
            }
        }

        /// <summary>
        /// Second step of the window path. It copies each primary-key row's order value onto the
        /// attribute row with the same column name, then closes the connection and shows the window
        /// titled from args.Tag. Example: key rows DEPT_ID with 1 and EMP_ID with 2, over
        /// attributes EMP_ID, NAME and DEPT_ID, set EMP_ID to "2" and DEPT_ID to "1" and leave NAME
        /// null.
        /// </summary>
        public void CompletedPKAttributeListBind(object sender, RequestArgs args)
        {
            if (args.Status.Code == enErrorCode.OK)
            {
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        DataTable PKTable = args.DataTable;

                        // This adds the detail column to the table kept from the attribute step,
                        // so this handler must run only after CompletedAttributeListBind has set
                        // tempAttributeInfo; a second add of the same column name to that table
                        // would throw.
                        DataColumn DETAIL_COLUMN_LOCATION = new DataColumn(DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[1].ToString());
                        this.tempAttributeInfo.Columns.Add(DETAIL_COLUMN_LOCATION);

                        foreach (DataRow PKRow in PKTable.Rows)
                        {
                            bool foundFlag = false;
                            // Each key row searches from the first attribute row. Names are
                            // compared with string ==, so the match is case-sensitive whatever
                            // CaseSensitive is set to.
                            int rowIndex = 0;
                            do
                            {
                                // The do/while has no bound on rowIndex: every primary-key row
                                // must match a column name in tempAttributeInfo, or Rows[rowIndex]
                                // runs past the end and throws, which the catch below logs, and
                                // the window is then never shown.
                                if (PKRow[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[0]].ToString() ==
                                    this.tempAttributeInfo.Rows[rowIndex][DatabaseManager.ATTRIBUTE_COLUMN_NAMES[0]].ToString())
                                {
                                    this.tempAttributeInfo.Rows[rowIndex].SetField<string>(DETAIL_COLUMN_LOCATION, PKRow[DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[0]].ToString());
                                    foundFlag = true;
                                }

                                rowIndex++;
                            }
                            while (!foundFlag);
                        }

                        // The connection is closed and the window shown only after every key row
                        // has found its match.
                        DatabaseManager.Instance.CloseConnection();
                        this.ShowAttributeDetailViewWindow(args.Tag.ToString());
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("QueryViewModel_CompletedPKAttributeListBind", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                    }
                }));
            }
        }

        /// <summary>
        /// Table-info counterpart of CompletedPKAttributeListBind. It matches keys the same way,
        /// but turns the filled table into XML with the request tag and raises it through MainFrame
        /// instead of opening a window.
        /// </summary>
        public void CompletedPKAttributeListBindForTableInfo(object sender, RequestArgs args)
        {
            if (args.Status.Code == enErrorCode.OK)
            {
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        DataTable PKTable = args.DataTable;
                        // A tag that is not a TableInfoRequestTag becomes null here, and the
                        // failure then surfaces at tag.EventType after the keys have been matched.
                        TableInfoRequestTag tag = args.Tag as TableInfoRequestTag;

                        // Needs tempAttributeInfo from CompletedAttributeListBindForTableInfo; the
                        // key order goes into the added column, not into the primary-key table.
                        DataColumn DETAIL_COLUMN_LOCATION = new DataColumn(DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[1].ToString());
                        this.tempAttributeInfo.Columns.Add(DETAIL_COLUMN_LOCATION);

                        foreach (DataRow PKRow in PKTable.Rows)
                        {
                            bool foundFlag = false;
                            int rowIndex = 0;
                            do
                            {
                                // Every primary-key row must match an attribute row by column
                                // name; with no match, rowIndex runs past the last row, the
                                // indexer throws, and the table-info event is never raised.
                                if (PKRow[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[0]].ToString() ==
                                    this.tempAttributeInfo.Rows[rowIndex][DatabaseManager.ATTRIBUTE_COLUMN_NAMES[0]].ToString())
                                {
                                    this.tempAttributeInfo.Rows[rowIndex].SetField<string>(DETAIL_COLUMN_LOCATION, PKRow[DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[0]].ToString());
                                    foundFlag = true;
                                }

                                rowIndex++;
                            }
                            while (!foundFlag);
                        }

                        DatabaseManager.Instance.CloseConnection();
                        // The XML is generated from tempAttributeInfo including the key order
                        // column just filled.
                        EditorManager.Instance.MainFrame.RaisedCompletedTableInfo(tag.EventType, XmlGenerator.GenerateTableInfoXml(tag, this.tempAttributeInfo));
                    }
                    catch (Exception ex)
                    {
                        // The log entry is named ...ForTableDefine rather than after this method,
                        // so trace searches need that name.
                        MTXTrace.WriteLog("QueryViewModel_CompletedPKAttributeListBindForTableDefine", MTXTrace.enDebugType.E, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                    }
                }));
            }
        }
    }
}
