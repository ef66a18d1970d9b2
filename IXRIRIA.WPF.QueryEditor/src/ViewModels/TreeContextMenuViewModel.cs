/*
 * Drives the context menu of the schema tree, giving it localized item labels, visibility flags
 * and one command per menu item. Visibility is computed from EditorManager state: product type,
 * the user's role string and the generate-data flag. RefreshToolBarStatus re-raises the change
 * notifications so that bindings re-read those values. The commands read the tree item currently
 * selected in the schema panel. "Data view" appends a select statement to the editor and runs the
 * query menu's preview command on it. The other items ask DatabaseManager for the table's
 * attributes, passing a callback owned by the query menu's view model, and then close the context
 * menu. Failures are written to MTXTrace rather than rethrown.
 */
namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows;
    using System.Windows.Input;

    using ActiproSoftware.SyntaxEditor;

    using IXRIRIA.ZENRELIO.Core.Data;
    using IXRIRIA.ZENRELIO.Core.Util;
    using IXRIRIA.WPF.Common.Enumerations;
    using IXRIRIA.WPF.Common.Managers;
    using IXRIRIA.WPF.Common.Models;
    using IXRIRIA.WPF.Common.Others;
    using IXRIRIA.WPF.Common.ViewModels;
    using IXRIRIA.WPF.Common.Views;
    using IXRIRIA.WPF.QueryEditor.Enumerations;
    using IXRIRIA.WPF.QueryEditor.Managers;
    using IXRIRIA.WPF.QueryEditor.Models;

    public class TreeContextMenuViewModel : ViewModel
    {
        public TreeContextMenuViewModel()
        {
            // The model must exist before any property is accessed, because each label getter and
            // setter casts Model to TreeContextMenuModel.
            this.Model = new TreeContextMenuModel();

            this.SelectAttrDetailViewItemCommand = new DelegateCommand(SelectAttrDetailViewItem, CanSelectAttrDetailViewItem);
            this.SelectDataViewItemCommand = new DelegateCommand(SelectDataViewItem, CanSelectDataViewItem);
            this.SelectTableDefineItemCommand = new DelegateCommand(SelectTableDefineItem, CanSelectTableDefineItem);
            this.SelectCreateInputScreenItemCommand = new DelegateCommand(SelectCreateInputScreenItem, CanSelectCreateInputScreenItem);
            this.SelectTableFormItemCommand = new DelegateCommand(SelectTableFormItem, CanSelectTableFormItem);
            this.SelectGenerateDataItemCommand = new DelegateCommand(SelectGenerateDataItem, CanSelectGenerateDataItem);
        }

        #region Properties
        public String AttrDetailViewText
        {
            get { return (this.Model as TreeContextMenuModel).AttrDetailViewText; }
            set
            {
                (this.Model as TreeContextMenuModel).AttrDetailViewText = value;
                this.FirePropertyChanged("AttrDetailViewText");
            }
        }

        public String DataViewText
        {
            get { return (this.Model as TreeContextMenuModel).DataViewText; }
            set
            {
                (this.Model as TreeContextMenuModel).DataViewText = value;
                this.FirePropertyChanged("DataViewText");
            }
        }

        public String TableDefineText
        {
            get { return (this.Model as TreeContextMenuModel).TableDefineText; }
            set
            {
                (this.Model as TreeContextMenuModel).TableDefineText = value;
                this.FirePropertyChanged("TableDefineText");
            }
        }

        public String CreateInputScreenText
        {
            get { return (this.Model as TreeContextMenuModel).CreateInputScreenText; }
            set
            {
                (this.Model as TreeContextMenuModel).CreateInputScreenText = value;
                this.FirePropertyChanged("CreateInputScreenText");
            }
        }

        public String TableFormText
        {
            get { return (this.Model as TreeContextMenuModel).TableFormText; }
            set
            {
                (this.Model as TreeContextMenuModel).TableFormText = value;
                this.FirePropertyChanged("TableFormText");
            }
        }

        public String GenerateDataText
        {
            get { return (this.Model as TreeContextMenuModel).GenerateDataText; }
            set
            {
                (this.Model as TreeContextMenuModel).GenerateDataText = value;
                this.FirePropertyChanged("GenerateDataText");
            }
        }

        public String NotSelectedTable
        {
            get { return (this.Model as TreeContextMenuModel).NotSelectedTable; }
            set
            {
                (this.Model as TreeContextMenuModel).NotSelectedTable = value;
                this.FirePropertyChanged("NotSelectedTable");
            }
        }

        /// <summary>
        /// Returns Collapsed only when the product type is COMMON and Visible for every other type.
        /// The value is computed on each read, so a binding sees a change only after
        /// RefreshToolBarStatus raises the notification.
        /// </summary>
        public Visibility IsVisibility
        {
            get
            {
                Visibility isVisibility = Visibility.Visible;
                switch (EditorManager.Instance.ProductType)
                {
                    case ProductType.COMMON:
                        {
                            isVisibility = Visibility.Collapsed;
                        }
                        break;
                    default:
                        {
                            isVisibility = Visibility.Visible;
                        }
                        break;
                }

                return isVisibility;
            }
        }

        /// <summary>
        /// Depends only on IsDeveloperGroup: Visible when the user's role list contains "D",
        /// Collapsed otherwise.
        /// </summary>
        public Visibility IsInputVisibility
        {
            get
            {
                Visibility isVisibility = Visibility.Visible;

                if (this.IsDeveloperGroup())
                    isVisibility = Visibility.Visible;
                else
                    isVisibility = Visibility.Collapsed;

                return isVisibility;
            }
        }

        public Visibility TableFormIsVisibility
        {
            get
            {
                Visibility isVisibility = Visibility.Collapsed;
                // Table만들기 기능을 제거함으로인해 무조건 Hidden

                return isVisibility;
            }
        }

        /// <summary>
        /// Visible unless EditorManager.Instance.UseGenerateData is false.
        /// </summary>
        public Visibility GenerateDataIsVisibility
        {
            get
            {
                Visibility isVisibility = Visibility.Visible;

                if (!EditorManager.Instance.UseGenerateData)
                    isVisibility = Visibility.Collapsed;

                return isVisibility;
            }
        }
        #endregion Properties

        #region Commands

        public ICommand SelectAttrDetailViewItemCommand { get; set; }
        public ICommand SelectDataViewItemCommand { get; set; }
        public ICommand SelectTableDefineItemCommand { get; set; }
        public ICommand SelectCreateInputScreenItemCommand { get; set; }
        public ICommand SelectTableFormItemCommand { get; set; }
        public ICommand SelectGenerateDataItemCommand { get; set; }

        /// <summary>
        /// Unlike SearchViewModel.SetLanguage, a missing key is caught and logged here. The labels
        /// assigned before that key keep their new text, and the labels after it keep their old
        /// text.
        /// </summary>
        public void SetLanguage(Dictionary<String, UIText> langDict)
        {
            try
            {
                this.AttrDetailViewText = langDict["qemiAttrDetailView"].ToString();
                this.DataViewText = langDict["qemiDataView"].ToString();
                this.TableDefineText = langDict["qemiTableDefine"].ToString();
                this.CreateInputScreenText = langDict["qemiCreateInputScreen"].ToString();
                this.TableFormText = langDict["qemiTableForm"].ToString();
                this.GenerateDataText = langDict["qemiGenerateData"].ToString();
                this.NotSelectedTable = langDict["qeNotSelectedTable"].ToString();
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("TreeContextMenuViewModel_SetLanguage", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(err));
            }
        }

        /// <summary>
        /// These getters have no setters and no backing state, so raising PropertyChanged by name
        /// is what makes bound menu items pick up a changed product type or generate-data flag.
        /// </summary>
        public void RefreshToolBarStatus()
        {
            this.FirePropertyChanged("IsVisibility");
            this.FirePropertyChanged("TableFormIsVisibility");
            this.FirePropertyChanged("GenerateDataIsVisibility");
        }

        /// <summary>
        /// Needs a selected tree item whose header is a TreeListObject that EditorManager reports
        /// as having attributes; otherwise the not-selected-table message is shown.
        /// </summary>
        public void SelectAttrDetailViewItem(object param)
        {
            try
            {
                TreeListViewItem item = EditorManager.Instance.SchemaPanel.treeListView.SelectedValue as TreeListViewItem;

                if (item != null &&
                    EditorManager.Instance.HasAttribute(item.Header as TreeListObject))
                {
                    // Builds the display title as the name plus the description in parentheses.
                    // For example, Name "EMP" with Description "employees" gives "EMP(employees)".
                    // A description that is blank after trimming is left out, giving just "EMP".
                    StringBuilder builder = new StringBuilder((item.Header as TreeListObject).Name);
                    if (!string.IsNullOrEmpty((item.Header as TreeListObject).Description.Trim()))
                        builder.Append(string.Format("({0})", (item.Header as TreeListObject).Description));

                    // The attribute list is loaded by DatabaseManager, and the result is handed to
                    // the query menu's CompletedAttributeListBind callback. The context menu is
                    // closed right after the request is made.
                    Common.Managers.DatabaseManager.Instance.SelectAttributeListBind(builder.ToString(), EditorManager.Instance.SelectedSchemaName, (item.Header as TreeListObject).Name, (item.Header as TreeListObject).Code, EditorManager.Instance.MainFrame.mainMenu.miQuery.ViewModel.CompletedAttributeListBind);
                    EditorManager.Instance.TreeContextMenu.IsOpen = false;
                }
                else
                {
                    MessageBoxShower.ShowMessageBox(this.NotSelectedTable, MessageBoxButton.OK);
                }
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("TreeContextMenuViewModel_SelectAttrDetailViewItem", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(err));
            }
        }
        public bool CanSelectAttrDetailViewItem(object param) { return true; }

        public void SelectDataViewItem(object param)
        {
            try
            {
                SyntaxEditor editor = EditorManager.Instance.Editor;
                // This is the index of the last line, not a count: a one-line document gives 0.
                int totalLineCount = editor.Document.Lines.Count - 1;

                StringBuilder builder = new StringBuilder(string.Format("select * from {0}.{1}", EditorManager.Instance.SelectedSchemaName, ((EditorManager.Instance.SchemaPanel.treeListView.SelectedValue as TreeListViewItem).Header as TreeListObject).Name));
                // A newline is prepended only when the last line already has text, so the
                // statement always lands on a line of its own. For example, if the last line is
                // "abc" (length 3), "\nselect * from S.T" is inserted at that line's end offset.
                // If the last line is empty, the statement is inserted there without a blank line
                // above it.
                if (editor.Document.Lines[totalLineCount].Length != 0)
                    builder.Insert(0, "\n");
                editor.Document.InsertText(Document.InsertTextModificationType, editor.Document.Lines[totalLineCount].TextRange.EndOffset, builder.ToString());

                // After the insert, the last line is the new select statement, and selecting it
                // makes it the target of the preview command that runs next.
                editor.SelectedView.Selection.TextRange = editor.Document.Lines[editor.Document.Lines.Count - 1].TextRange;

                EditorManager.Instance.MainFrame.mainMenu.miQuery.ViewModel.DataPrevEditorCommand.Execute(null);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("TreeContextMenuViewModel_SelectDataViewItem", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(err));
            }
        }
        public bool CanSelectDataViewItem(object param) { return true; }

        /// <summary>
        /// Shared by the table-define, input-screen, table-form and generate-data items, which
        /// differ only in the QueryEventType stored in the tag. The request and the
        /// CompletedAttributeListBindForTableInfo callback are the same for all four. Unlike
        /// SelectAttrDetailViewItem, there is no null or HasAttribute check, so a missing selection
        /// throws and is logged by the catch below.
        /// </summary>
        private void RequestTableInfoData(QueryEventType type)
        {
            try
            {
                TreeListViewItem item = EditorManager.Instance.SchemaPanel.treeListView.SelectedValue as TreeListViewItem;

                // The description starts as an empty string and is replaced just below only when
                // the tree object's description has non-whitespace text.
                TableInfoRequestTag tag = new TableInfoRequestTag(
                    EditorManager.Instance.SelectedSchemaName,
                    EditorManager.Instance.DBMSOID,
                    (item.Header as TreeListObject).Name,
                    (item.Header as TreeListObject).Code,
                    type,
                    string.Empty);

                #region User Defined Table에서 예외처리 (팝업이름에 Comment가 나오지 않는 문제를 해결하기 위해)

                if (!string.IsNullOrEmpty((item.Header as TreeListObject).Description.Trim()))
                    tag.Description = (item.Header as TreeListObject).Description;

                #endregion

                Common.Managers.DatabaseManager.Instance.SelectAttributeListBindForTableInfo(tag, EditorManager.Instance.MainFrame.mainMenu.miQuery.ViewModel.CompletedAttributeListBindForTableInfo);

                // Closes the menu only after the request has been handed off. If anything above
                // throws, the menu stays open.
                EditorManager.Instance.TreeContextMenu.IsOpen = false;
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("TreeContextMenuViewModel_RequestTableInfoData", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(err));
            }
        }

        /// <summary>
        /// RequestTableInfoData catches and logs its own exceptions, so this handler's catch only
        /// sees failures that happen outside that call.
        /// </summary>
        public void SelectTableDefineItem(object param)
        {
            try
            {
                this.RequestTableInfoData(QueryEventType.TableDefineCompleted);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("TreeContextMenuViewModel_SelectTableDefineItem", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(err));
            }
        }
        public bool CanSelectTableDefineItem(object param) { return true; }

        public void SelectCreateInputScreenItem(object param)
        {
            try
            {
                this.RequestTableInfoData(QueryEventType.CreateInputCompleted);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("TreeContextMenuViewModel_SelectCreateInputScreenItem", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(err));
            }
        }
        public bool CanSelectCreateInputScreenItem(object param) { return true; }

        public void SelectTableFormItem(object param)
        {
            try
            {
                this.RequestTableInfoData(QueryEventType.TableFormCompleted);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("TreeContextMenuViewModel_SelectTableFormItem", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(err));
            }
        }
        public bool CanSelectTableFormItem(object param) { return true; }

        public void SelectGenerateDataItem(object param)
        {
            try
            {
                this.RequestTableInfoData(QueryEventType.GenerateDataCompleted);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("TreeContextMenuViewModel_SelectGenerateDataItem", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(err));
            }
        }
        public bool CanSelectGenerateDataItem(object param) { return true; }

        /// <summary>
        /// The role string is split on ';', and the result is true if any segment equals "D"
        /// exactly. The comparison is case-sensitive and nothing is trimmed. For example, "A;D"
        /// gives true, but "A; D" gives false because the segment is " D". A null or empty role
        /// string gives false without splitting.
        /// </summary>
        public Boolean IsDeveloperGroup()
        {
            Boolean returnValue = false;

            if (String.IsNullOrEmpty(EditorManager.Instance.UserRoll))
                return returnValue;

            string[] Temp = EditorManager.Instance.UserRoll.Split(';');
            foreach (string Value in Temp)
            {
                if (Value.Equals("D"))
                    returnValue = true;
            }

            return returnValue;
        }
        #endregion Commands
    }
}
