/*
 * Declares two interfaces, hidden from COM, through which code reaches a designer window and its
 * document without referencing their classes. IDesignerForm groups window and resource properties,
 * user data, message boxes, status-dialog state, query execution, connection handling and
 * editor-panel methods. IMTXDesignerDoc groups document commands and handlers for tree,
 * property-grid, editor and splitter events. Both expose a configuration map keyed by ConfigKey
 * and declare TreeDatabaseDoubleClick, TreeDatabaseAfterExpand and ShowError(String). Most UI
 * parameters and results are typed object, so implementers must cast them to concrete control and
 * event types, and callers must pass matching instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using MatrixCoreLib;

namespace IxriRia.ComLib
{
    /// <summary>
    /// Interface
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]    
    public interface IDesignerForm
    {
        #region Property
        string Version { get; }
        IntPtr FormHandle { get; }
        string ResourcePath { get; }
        string MSSQLXmlPath { get; }        
        string OracleXmlPath { get; }        
        string ConfigFileName { get; }        
        object ImgDataBaseList { get; }        
        string SQLHistoryFileName { get; }

        /// <summary>
        /// Write-only property. No member of this interface reads the name back.
        /// </summary>
        string ControlSheetServerFileName { set; }

        object ControlSheetEditor { get; }

        bool IsSaveProcessing { get; set; }
        
        #endregion

        #region Property - FormNamespace.Forms.FormDesigner
        /// <summary>
        /// Values are typed object, so each reader must cast to the type stored under that key.
        /// Reading an absent key with the indexer throws KeyNotFoundException.
        /// </summary>
        Dictionary<ConfigKey, object> Config { get; }
        Dictionary<string, DataLoaderInfo> DataLoaders { get; }
        object Doc { get; }

        object View { get; }

        bool IsTotalClose { get; }

        /// <summary>
        /// UserInfo is a struct, so this getter returns a copy. Assigning fields on the returned
        /// value leaves the implementer's data unchanged.
        /// </summary>
        UserInfo UserInfo { get; }

        MTXResource Resource { get; }
		
        object MTXConnection { get; }

        MTXResource ResourceImg { get; }        

        /// <summary>
        /// ConnectionList is an untyped ArrayList, so the caller and the implementer must agree on
        /// the element type.
        /// </summary>
        ArrayList ConnectionList { get; set; }
        #endregion

        #region ReportExplorer
        object ReportExplorer { get; }        
        #endregion

        #region ControlSheetShare
        object ControlSheetShare { get; }
        #endregion

        #region ControlSheetReport
        object ControlSheetReport { get; }
        #endregion

        #region Context Menu
        object ReportListPopupMenu { get; }
        #endregion

        #region Method - FormDesigner
        void ShowRegisterCode();
        void ShowInformation(String msg);        
        /// <summary>
        /// Overloads differ only in the button set. This one leaves the buttons to the implementer,
        /// and the next one takes an explicit MessageBoxButtons value.
        /// </summary>
        DialogResult ShowQuestion(String msg);        
        DialogResult ShowQuestion(String msg, MessageBoxButtons buttons);
        DialogResult ShowQuestionYesNo(String msg);        
        DialogResult ShowQuestionYesNoEx(String msg);
        object SaveDialog(int defaultFilterIndex, ReportType reportType, String fileName, String fileDescription);
        object Language { get; }
        void DockingMenuInit();
        void ShowError(String msg);
        void ShowError(Exception ex);
        void ShowError(String msg, String detail);
        void QueryExport(String query);
        void SetQueryBuilder(object queryBuilder);

        #region 리프레쉬
        String ShowRefreshSheet(ArrayList arrSheets, ArrayList arrMacroList, String refreshList);

        #endregion

        #region Expand

        void SetGrdColumnData(object gridCtrl, object tabinfo);
        #endregion

        #region 데이터 베이스 차일드 노드 표시

        void GetTableFieldInfo(String dbmsCode, object tabInfo, object tag);

        /// <summary>
        /// Has the same parameter list as IMTXDesignerDoc.TreeDatabaseAfterExpand. bFieldAppend is
        /// the only parameter that is not typed object.
        /// </summary>
        void TreeDatabaseAfterExpand(object sender, object e, Boolean bFieldAppend);
        void ShowCategoryWebBrowser(String url, Dictionary<string, string> parameter);
        void GetDataInfo(String dbmsCode, object tableInfo, object tag, int maxRecord);
        void GetSearchTableInfo(String dbmsCode, String tableName, object tag, object diagramControl);
        /// <summary>
        /// Adds schemaName and searchOption to the four-argument overload above.
        /// </summary>
        void GetSearchTableInfo(String dbmsCode, String tableName, String schemaName, object tag, object diagramControl, int searchOption);
        
        #endregion

        MTXInputBoxInfo InputBox(String prompt, String title, String defaultValue, int type, InputBoxType inputBoxType);
        /// <summary>
        /// Adds an isViewChange flag to the five-argument InputBox. inputBoxType takes the
        /// InputBoxType codes Cell, Range, PivotPageField or Pivot.
        /// </summary>
        MTXInputBoxInfo InputBox(String prompt, String title, String defaultValue, int type, InputBoxType inputBoxType, Boolean isViewChange);
        void MakeTableResistryInfo(object tableInfo);
        void MakeTableCRUDResistryInfo(object tableInfo, String connectionId);
        void GetMetaOpen();        
        void HideStatusDialog();
        /// <summary>
        /// The parameters correspond to the StatusTitle, StatusSubject, StatusPosition and
        /// StatusEnableCancel properties below, which can also be read and set individually.
        /// StatusIsShow is read-only.
        /// </summary>
        void ShowStatusDialog(String title, String subject, int position, Boolean isCancel);
        Boolean StatusIsShow { get; }
        String StatusTitle { get; set; }
        String StatusSubject { get; set; }
        int StatusPosition { get; set; }
        Boolean StatusEnableCancel { get; set; }
        void ExecuteCancel();
        /// <summary>
        /// cookie is passed by ref, so the caller must pass an assigned int, and the implementer
        /// can write a value back into the caller's variable.
        /// </summary>
        void Execute(String query, String connectionID, object tag, int maxRecordCount, ref int cookie);
        void StatusBarHide();
        void StatusBarStartShow(String title, String subject, Boolean isCancel);
        void ShowSearchForm();
        /// <summary>
        /// Connection and the Grid, List and Olap execute methods take an ExecuteOrder code:
        /// MetaEditor, SqlEditor, ControlSheetEditor or QueryBuilder. ListExecute and OlapExecute
        /// also have overloads that add a hideUI flag.
        /// </summary>
        void Connection(ExecuteOrder executeOrder);
        void DisConnection();
        void DesignerClose();
        void DesignerKill();
        void GridExecute(ExecuteOrder executeOrder);
        void ListExecute(ExecuteOrder executeOrder);
        void OlapExecute(ExecuteOrder executeOrder);
        void ListExecute(ExecuteOrder executeOrder, Boolean hideUI);
        void OlapExecute(ExecuteOrder executeOrder, Boolean hideUI);
        void ExecuteWindowCheck();
        void ShowQueryHistoryManager();
        void MoveClick(object sender, object e);
        void ActiveReportTab();
        void ActiveControlSheetTab();
        void AddDataLoader(String key, object node, String searchName, object diagramControl);

        void ShowMetaViewer(object sControl);
        void SetMetaViewer(object sControl);
        void ShowQueryEditor(object sControl);
        void SetQueryEditor(object sControl);
        void SetQueryEditorControlsEnable(Boolean bEnable);
        void ShowQueryBuilder(object queryBuilder);

        void TreeDatabaseDoubleClick(object sender, object e);
        void ShowDataBaseTree();
        int GetMetaMaxRowCount();
        int GetQueryMaxRowCount();

        void ShowControlSheetEditor(object obj);
        /// <summary>
        /// Takes the server file name together with the editor object.
        /// SetControlSheetServerFileName and the ControlSheetServerFileName setter take only the
        /// name.
        /// </summary>
        void SetControlSheetEditor(object obj, String serverFileName);
        void SetControlSheetServerFileName(String serverFileName);

        object SaveDialogControlSheet(int defaultFilterIndex, ReportType reportType, String fileName, String fileDescription);
        void SetModalWindowHandle(int hwnd, Boolean isClose);
        Boolean IsEnabled { get; set; }
        #endregion  // Method - FormDesigner
    }

    /// <summary>
    /// Interface
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]    
    public interface IMTXDesignerDoc
    {
        #region Property
        /// <summary>
        /// IsShowStatus and IsCloseClick are plain read-write flags. Neither property depends on
        /// the other.
        /// </summary>
        Boolean IsShowStatus { get; set; }
        Boolean IsCloseClick { get; set; }
        Dictionary<ConfigKey, object> Config { get; }
        #endregion

        #region Method - MTXDesignerDoc
        void Refresh();
        void ShowMeta();
        void QueryImport();
        void QueryExport();
        void ShowMetaSQL();
        void ShowSaveAsDialogEx();
        void ShowError(String msg);
        void OpenSQL(String filePath);
        void SaveSQL(String filePath);
        void objExcelSheetActivate(object sheet);
        void TreeReportDoubleClick(object sender, object e);
        void TreeDatabaseDoubleClick(object sender, object e);
        void TreeReportAfterFocusNode(object sender, object e);
        void TreeReportContextMenuStrip(object mouseEventArgs, object node);
        /// <summary>
        /// Returns a DialogResult instead of void, so the caller gets the outcome of the close.
        /// bClose and reserveClose are two separate flags.
        /// </summary>
        DialogResult Close(object sender, object e, Boolean bClose, Boolean reserveClose);
        void PropertyGridCellValueChanged(object sender, object e);
        void TreeReportCustomDrawNodeCell(object sender, object e);
        void TreeDatabaseCustomDrawNodeCell(object sender, object e);
        void sContainerSplitterPositionChanged(object sender, object e);
        
        void SyntaxEditorAction(object sender, object action);
        void ControlSheetSelected(object sender, object e, String nodeTag);
        void TreeDatabaseAfterExpand(object sender, object e, bool bFieldAppend);

        #region Variable

        void ShowVaribleDialog();
        #endregion


        #region Query Print
        void SQLEditorPrint();        
        #endregion

        /// <summary>
        /// charCase takes CharCase.Upper (1) or CharCase.Lower (2). A cast from any other integer
        /// is not a named member.
        /// </summary>
        void ChangeCharacterCasing(object sender, object e, CharCase charCase);
        #endregion
    }
}
