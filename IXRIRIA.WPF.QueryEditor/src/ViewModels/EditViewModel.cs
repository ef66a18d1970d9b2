/*
 * Backs the query editor's Edit menu and toolbar: it exposes localized captions kept in an
 * EditModel from ModelManager, plus one ICommand per edit action. Each command's execute and
 * can-execute handlers work on the editor reached through EditorManager.Instance. Most can-execute
 * handlers return true only when the editor is enabled and not processing. SetLanguage fills the
 * captions and keeps the dictionary that SearchEditor later hands to the search window, so it
 * should run before searching. The tree-diagram check state lives in the model, and its change
 * notice is also raised on a partner EditViewModel found through PartnerViewModelManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Input;

using IXRIRIA.WPF.Common.ViewModels;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.QueryEditor.Views.SubForms;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Models;

namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    /// <summary>
    /// View model for the Edit menu; its captions and check state are stored in the model, not in
    /// fields, so bindings read them through the properties below.
    /// </summary>
    public class EditViewModel : MenuViewModel, IBridgeViewModel
    {
        /// <summary>
        /// Stays null until SetLanguage runs; SearchEditor passes it to each new SearchWindow.
        /// </summary>
        private Dictionary<string, UIText> langDict = null;
        /// <summary>
        /// Every caption property below works the same way: it reads and writes the same-named
        /// member of Model cast to EditModel, and the setter raises PropertyChanged with the
        /// property's name. The cast relies on the constructor having loaded an EditModel.
        /// </summary>
        public string UndoText
        {
            get { return (this.Model as EditModel).UndoText; }
            set
            {
                (this.Model as EditModel).UndoText = value;
                FirePropertyChanged("UndoText");
            }
        }

        public string RedoText
        {
            get { return (this.Model as EditModel).RedoText; }
            set
            {
                (this.Model as EditModel).RedoText = value;
                FirePropertyChanged("RedoText");
            }
        }

        public string CutText
        {
            get { return (this.Model as EditModel).CutText; }
            set
            {
                (this.Model as EditModel).CutText = value;
                FirePropertyChanged("CutText");
            }
        }

        public string CopyText
        {
            get { return (this.Model as EditModel).CopyText; }
            set
            {
                (this.Model as EditModel).CopyText = value;
                FirePropertyChanged("CopyText");
            }
        }

        public string PasteText
        {
            get { return (this.Model as EditModel).PasteText; }
            set
            {
                (this.Model as EditModel).PasteText = value;
                FirePropertyChanged("PasteText");
            }
        }

        public string DeleteText
        {
            get { return (this.Model as EditModel).DeleteText; }
            set
            {
                (this.Model as EditModel).DeleteText = value;
                FirePropertyChanged("DeleteText");
            }
        }

        public string AllSelectText
        {
            get { return (this.Model as EditModel).AllSelectText; }
            set
            {
                (this.Model as EditModel).AllSelectText = value;
                FirePropertyChanged("AllSelectText");
            }
        }

        public string PillarsAddText
        {
            get { return (this.Model as EditModel).PillarsAddText; }
            set
            {
                (this.Model as EditModel).PillarsAddText = value;
                FirePropertyChanged("PillarsAddText");
            }
        }

        public string PillarsDelText
        {
            get { return (this.Model as EditModel).PillarsDelText; }
            set
            {
                (this.Model as EditModel).PillarsDelText = value;
                FirePropertyChanged("PillarsDelText");
            }
        }

        public string IndentText
        {
            get { return (this.Model as EditModel).IndentText; }
            set
            {
                (this.Model as EditModel).IndentText = value;
                FirePropertyChanged("IndentText");
            }
        }

        public string OutdentText
        {
            get { return (this.Model as EditModel).OutdentText; }
            set
            {
                (this.Model as EditModel).OutdentText = value;
                FirePropertyChanged("OutdentText");
            }
        }

        public string BigText
        {
            get { return (this.Model as EditModel).BigText; }
            set
            {
                (this.Model as EditModel).BigText = value;
                FirePropertyChanged("BigText");
            }
        }

        public string SmallText
        {
            get { return (this.Model as EditModel).SmallText; }
            set
            {
                (this.Model as EditModel).SmallText = value;
                FirePropertyChanged("SmallText");
            }
        }

        public string TreeDiagramText
        {
            get { return (this.Model as EditModel).TreeDiagramText; }
            set
            {
                (this.Model as EditModel).TreeDiagramText = value;
                FirePropertyChanged("TreeDiagramText");
            }
        }

        /// <summary>
        /// Unlike the captions, the setter also raises the notice on the partner view model, so
        /// views bound to either instance refresh the tree-diagram check mark.
        /// </summary>
        public bool IsCheckTreeDiagram
        {
            get { return (this.Model as EditModel).IsCheckTreeDiagram; }
            set
            {
                (this.Model as EditModel).IsCheckTreeDiagram = value;
                // This instance's notice comes first, then the partner's. The partner is cast with
                // "as", so it must be an EditViewModel for the call to go through.
                FirePropertyChanged("IsCheckTreeDiagram");

                (PartnerViewModelManager.Instance.GetPartnerViewModel(this) as EditViewModel).FirePropertyChangedForPartner("IsCheckTreeDiagram");
            }
        }

        public string SearchText
        {
            get { return (this.Model as EditModel).SearchText; }
            set
            {
                (this.Model as EditModel).SearchText = value;
                FirePropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Shown by NextFindEditor when a find attempt throws.
        /// </summary>
        public string SearchWordEmptyMessage
        {
            get { return (this.Model as EditModel).SearchWordEmptyMessage; }
            set
            {
                (this.Model as EditModel).SearchWordEmptyMessage = value;
                FirePropertyChanged("SearchWordEmptyMessage");
            }
        }

        /// <summary>
        /// Each command is built in the constructor from a pair of execute and can-execute methods
        /// of this class.
        /// </summary>
        public ICommand UndoEditorCommand { get; set; }
        public ICommand RedoEditorCommand { get; set; }
        public ICommand CutEditorCommand { get; set; }
        public ICommand CopyEditorCommand { get; set; }
        public ICommand PasteEditorCommand { get; set; }
        public ICommand DeleteEditorCommand { get; set; }
        public ICommand AllSelectEditorCommand { get; set; }
        public ICommand PillarsAddEditorCommand { get; set; }
        public ICommand PillarsDelEditorCommand { get; set; }
        public ICommand IndentEditorCommand { get; set; }
        public ICommand OutdentEditorCommand { get; set; }
        public ICommand BigEditorCommand { get; set; }
        public ICommand SmallEditorCommand { get; set; }
        public ICommand TreeDiagramEditorCommand { get; set; }
        public ICommand SearchEditorCommand { get; set; }
        public ICommand NextFindEditorCommand { get; set; }

        /// <summary>
        /// Loads the model first, because every property getter and setter goes through it, then
        /// wires each command to its handler pair.
        /// </summary>
        public EditViewModel()
        {
            this.Model = ModelManager.Instance.GetModel(typeof(EditModel));

            this.UndoEditorCommand = new DelegateCommand(this.UndoEditor, this.CanUndoEditor);
            this.RedoEditorCommand = new DelegateCommand(this.RedoEditor, this.CanRedoEditor);
            this.CutEditorCommand = new DelegateCommand(this.CutEditor, this.CanCutEditor);
            this.CopyEditorCommand = new DelegateCommand(this.CopyEditor, this.CanCopyEditor);
            this.PasteEditorCommand = new DelegateCommand(this.PasteEditor, this.CanPasteEditor);
            this.DeleteEditorCommand = new DelegateCommand(this.DeleteEditor, this.CanDeleteEditor);
            this.AllSelectEditorCommand = new DelegateCommand(this.AllSelectEditor, this.CanAllSelectEditor);
            this.PillarsAddEditorCommand = new DelegateCommand(this.PillarsAddEditor, this.CanPillarsAddEditor);
            this.PillarsDelEditorCommand = new DelegateCommand(this.PillarsDelEditor, this.CanPillarsDelEditor);
            this.IndentEditorCommand = new DelegateCommand(this.IndentEditor, this.CanIndentEditor);
            this.OutdentEditorCommand = new DelegateCommand(this.OutdentEditor, this.CanOutdentEditor);
            this.BigEditorCommand = new DelegateCommand(this.BigEditor, this.CanBigEditor);
            this.SmallEditorCommand = new DelegateCommand(this.SmallEditor, this.CanSmallEditor);
            this.TreeDiagramEditorCommand = new DelegateCommand(this.TreeDiagramEditor, this.CanTreeDiagramEditor);
            this.SearchEditorCommand = new DelegateCommand(this.SearchEditor, this.CanSearchEditor);
            this.NextFindEditorCommand = new DelegateCommand(this.NextFindEditor, this.CanNextFindEditor);
        }

        /// <summary>
        /// Every key read here must be in the dictionary, or the indexer throws
        /// KeyNotFoundException and the later captions stay unset. Each caption is assigned through
        /// its property, so each one raises its own change notice.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            this.MenuHeaderText = langDict["qemEdit"].ToString();
            this.UndoText = langDict["qemiUndo"].ToString();
            this.RedoText = langDict["qemiRedo"].ToString();
            this.CutText = langDict["qemiCut"].ToString();
            this.CopyText = langDict["qemiCopy"].ToString();
            this.PasteText = langDict["qemiPaste"].ToString();
            this.DeleteText = langDict["qemiDelete"].ToString();
            this.AllSelectText = langDict["qemiAllSelect"].ToString();
            this.PillarsAddText = langDict["qemiPillarsAdd"].ToString();
            this.PillarsDelText = langDict["qemiPillarsDel"].ToString();
            this.IndentText = langDict["qemiIndent"].ToString();
            this.OutdentText = langDict["qemiOutdent"].ToString();
            this.BigText = langDict["qemiBig"].ToString();
            this.SmallText = langDict["qemiSmall"].ToString();
            this.TreeDiagramText = langDict["qemiTreeDiagram"].ToString();
            this.SearchWordEmptyMessage = langDict["qeSearchWordEmpty"].ToString();
            this.SearchText = langDict["qemiSearch"].ToString();

            // Stored last, so it is kept only when every lookup above succeeded.
            this.langDict = langDict;
        }

        /// <summary>
        /// Calls CanExecute on every command except NextFindEditorCommand, passing the given
        /// control; the undo, redo and tree-diagram commands are covered by
        /// RefreshToolBarStatusForUnRedo. The boolean results are not used here.
        /// </summary>
        public void RefreshCommandStatus(object control = null)
        {
            this.RefreshToolBarStatusForUnRedo(control);
            this.CutEditorCommand.CanExecute(control);
            this.CopyEditorCommand.CanExecute(control);
            this.PasteEditorCommand.CanExecute(control);
            this.DeleteEditorCommand.CanExecute(control);
            this.AllSelectEditorCommand.CanExecute(control);
            this.PillarsAddEditorCommand.CanExecute(control);
            this.PillarsDelEditorCommand.CanExecute(control);
            this.IndentEditorCommand.CanExecute(control);
            this.OutdentEditorCommand.CanExecute(control);
            this.BigEditorCommand.CanExecute(control);
            this.SmallEditorCommand.CanExecute(control);
            this.SearchEditorCommand.CanExecute(control);
        }

        /// <summary>
        /// Also called on its own by RefreshCommandStatus, so it covers the three commands that
        /// method does not name.
        /// </summary>
        public void RefreshToolBarStatusForUnRedo(object control = null)
        {
            this.UndoEditorCommand.CanExecute(control);
            this.RedoEditorCommand.CanExecute(control);
            this.TreeDiagramEditorCommand.CanExecute(control);
        }

        /// <summary>
        /// Has no null check of its own; it relies on CanUndoEditor having returned true, which
        /// requires a non-null editor.
        /// </summary>
        public void UndoEditor(object param = null)
        {
            EditorManager.Instance.Editor.Document.UndoRedo.Undo();
        }

        /// <summary>
        /// Returns false when there is no editor or the editor manager is processing; otherwise the
        /// document's undo stack decides.
        /// </summary>
        public bool CanUndoEditor(object param)
        {
            bool ret = false;

            // The null check comes first, so the document is never read when Editor is null.
            if (EditorManager.Instance.Editor != null && !EditorManager.Instance.IsProcessing())
                ret = EditorManager.Instance.Editor.Document.UndoRedo.CanUndo;

            return ret;
        }

        public void RedoEditor(object param = null)
        {
            EditorManager.Instance.Editor.Document.UndoRedo.Redo();
        }

        /// <summary>
        /// Same gate as CanUndoEditor, applied to the redo stack.
        /// </summary>
        public bool CanRedoEditor(object param)
        {
            bool ret = false;
            if (EditorManager.Instance.Editor != null && !EditorManager.Instance.IsProcessing())
                ret = EditorManager.Instance.Editor.Document.UndoRedo.CanRedo;

            return ret;
        }

        /// <summary>
        /// With a selection, cuts it; with an empty (zero-length) selection, cuts the whole current
        /// line instead.
        /// </summary>
        public void CutEditor(object param = null)
        {
            if (!EditorManager.Instance.Editor.SelectedView.Selection.IsZeroLength)
                EditorManager.Instance.Editor.SelectedView.CutToClipboard();
            else
                EditorManager.Instance.Editor.SelectedView.CutLineToClipboard();
        }


        /// <summary>
        /// Checks IsEnabled rather than Editor for null; the same enabled-and-not-processing rule
        /// gates Copy, Paste, Delete, AllSelect, the comment commands and Indent/Outdent.
        /// </summary>
        public bool CanCutEditor(object param)
        {
            return EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing();
        }


        /// <summary>
        /// With an empty selection, copies the text of the current document line by writing it to
        /// the WPF clipboard directly, not through the view's own copy.
        /// </summary>
        public void CopyEditor(object param = null)
        {
            if (!EditorManager.Instance.Editor.SelectedView.Selection.IsZeroLength)
                EditorManager.Instance.Editor.SelectedView.CopyToClipboard();
            else
                System.Windows.Clipboard.SetText(EditorManager.Instance.Editor.SelectedView.CurrentDocumentLine.Text);
        }


        public bool CanCopyEditor(object param)
        {
            return EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing();
        }


        /// <summary>
        /// After pasting, command states are refreshed only when the parameter is a ToolBar, so
        /// toolbar buttons such as Undo and Cut pick up the changed document.
        /// </summary>
        public void PasteEditor(object param = null)
        {
            EditorManager.Instance.Editor.SelectedView.PasteFromClipboard();

            if (param is System.Windows.Controls.ToolBar)
                this.RefreshCommandStatus(param);
        }


        public bool CanPasteEditor(object param)
        {
            return EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing();
        }


        /// <summary>
        /// Deletes the selection when the view allows it, and otherwise deletes the current line.
        /// </summary>
        public void DeleteEditor(object param = null)
        {
            if (EditorManager.Instance.Editor.SelectedView.CanDelete)
                EditorManager.Instance.Editor.SelectedView.Delete();
            else
                EditorManager.Instance.Editor.SelectedView.DeleteLine();
        }


        public bool CanDeleteEditor(object param)
        {
            return EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing();
        }


        /// <summary>
        /// Selects the whole document in the active view.
        /// </summary>
        public void AllSelectEditor(object param)
        {
            EditorManager.Instance.Editor.SelectedView.Selection.SelectAll();
        }


        public bool CanAllSelectEditor(object param)
        {
            return EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing();
        }


        /// <summary>
        /// Adds line comments to the selected lines via the view's CommentLines.
        /// </summary>
        public void PillarsAddEditor(object param = null)
        {
            EditorManager.Instance.Editor.SelectedView.CommentLines();
        }


        public bool CanPillarsAddEditor(object param)
        {
            return EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing();
        }


        /// <summary>
        /// Reverses PillarsAddEditor by calling the view's UncommentLines.
        /// </summary>
        public void PillarsDelEditor(object param = null)
        {
            EditorManager.Instance.Editor.SelectedView.UncommentLines();
        }


        public bool CanPillarsDelEditor(object param)
        {
            return EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing();
        }


        /// <summary>
        /// Indents the active view's lines; OutdentEditor below reverses it.
        /// </summary>
        public void IndentEditor(object param)
        {
            EditorManager.Instance.Editor.SelectedView.Indent();
        }


        public bool CanIndentEditor(object param)
        {
            return EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing();
        }


        public void OutdentEditor(object param)
        {
            EditorManager.Instance.Editor.SelectedView.Outdent();
        }


        public bool CanOutdentEditor(object param)
        {
            return EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing();
        }


        /// <summary>
        /// Converts the selection to upper case; the casing value comes from the Windows Forms
        /// CharacterCasing enum.
        /// </summary>
        public void BigEditor(object param = null)
        {
            EditorManager.Instance.Editor.SelectedView.ChangeCharacterCasing(System.Windows.Forms.CharacterCasing.Upper);
        }


        /// <summary>
        /// Requires a non-empty selection on top of the usual gate. For example, a caret with
        /// nothing selected gives IsZeroLength true, so this returns false.
        /// </summary>
        public bool CanBigEditor(object param)
        {
            bool ret = false;

            if (EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing())
                ret = !EditorManager.Instance.Editor.SelectedView.Selection.IsZeroLength;

            return ret;
        }


        /// <summary>
        /// Lower-case counterpart of BigEditor, with the same non-empty-selection rule in
        /// CanSmallEditor.
        /// </summary>
        public void SmallEditor(object param = null)
        {
            EditorManager.Instance.Editor.SelectedView.ChangeCharacterCasing(System.Windows.Forms.CharacterCasing.Lower);
        }


        public bool CanSmallEditor(object param)
        {
            bool ret = false;

            if (EditorManager.Instance.IsEnabled && !EditorManager.Instance.IsProcessing())
                ret = !EditorManager.Instance.Editor.SelectedView.Selection.IsZeroLength;

            return ret;
        }

        /// <summary>
        /// Toggles only when a schema is in use; otherwise the command still runs but changes
        /// nothing.
        /// </summary>
        public void TreeDiagramEditor(object param = null)
        {
            if (EditorManager.Instance.UseSchema)
            {
                this.IsCheckTreeDiagram = !IsCheckTreeDiagram;
                // Reads the value just toggled, so the panel width follows the new check state.
                // For example, false becomes true and the panel is sized for a shown tree.
                EditorManager.Instance.SchemaPanel.ChangeShcemaPanelWidth(IsCheckTreeDiagram);
            }
        }

        /// <summary>
        /// Always true, so the tree-diagram command stays enabled even when no schema is used.
        /// </summary>
        public bool CanTreeDiagramEditor(object param)
        {
            return true;
        }

        /// <summary>
        /// Shared setup for sub-windows: a fixed size, centered on an owner chosen by
        /// EditorManager, kept off the taskbar, and given this view model through Tag.
        /// </summary>
        private void SetSubForms(Window window, object param)
        {
            window.ResizeMode = ResizeMode.NoResize;

            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            EditorManager.Instance.SetWindowOwner(window);
            window.ShowInTaskbar = false;
            window.Tag = this;
            // Loads the window icon from a pack URI into the common assembly's resources.
            window.Icon = BitmapFrame.Create(new Uri("pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/logo.ico", UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Opens a new modeless search window on each call, but not while EditorManager reports a
        /// modal dialog is showing.
        /// </summary>
        public void SearchEditor(object param = null)
        {
            if (!EditorManager.Instance.IsShowModalDialog)
            {
                SearchWindow searchForm = new SearchWindow();
                this.SetSubForms(searchForm, param);
                // Passes the dictionary stored by SetLanguage; before SetLanguage has run, this is
                // null.
                searchForm.SetLanguage(this.langDict);

                searchForm.Show();
            }
        }

        /// <summary>
        /// Only checks IsEnabled, so unlike the other commands, Search stays available while the
        /// editor is processing.
        /// </summary>
        public bool CanSearchEditor(object param)
        {
            return EditorManager.Instance.IsEnabled;
        }

        /// <summary>
        /// Searches again with the find options stored in EditorManager.
        /// </summary>
        public void NextFindEditor(object param = null)
        {
            try
            {
                EditorManager.Instance.Editor.SelectedView.FindReplace.Find(EditorManager.Instance.FrOptions);
            }
            catch (Exception)
            {
                // Any exception from Find is treated as a missing search word and shows the
                // localized empty-search message.
                MessageBoxShower.ShowMessageBox(this.SearchWordEmptyMessage, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Always true, so Find Next is never disabled by this view model.
        /// </summary>
        public bool CanNextFindEditor(object param)
        {
            return true;
        }

        /// <summary>
        /// Public so that another EditViewModel, such as the one whose IsCheckTreeDiagram changed,
        /// can raise a change notice on this instance.
        /// </summary>
        public void FirePropertyChangedForPartner(string propertyName)
        {
            this.FirePropertyChanged(propertyName);
        }
    }
}
