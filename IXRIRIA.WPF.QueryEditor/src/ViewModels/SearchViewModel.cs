/*
 * Backs the find-and-replace window, holding its localized labels and the four commands behind its
 * buttons. Each find or replace command first copies the window's text boxes, check boxes and
 * radio button into the find/replace options shared on EditorManager.Instance. It then runs Find,
 * Replace or ReplaceAll on the editor's selected view with those options. Any exception from that
 * sequence is shown to the user as the search-word-empty message instead of being rethrown. The
 * labels are filled by SetLanguage and stored in a SearchModel, which each property reads and
 * writes through.
 */
namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using ActiproSoftware.SyntaxEditor;

    using IXRIRIA.WPF.Common.Models;
    using IXRIRIA.WPF.Common.ViewModels;
    using IXRIRIA.WPF.Common.Others;
    using IXRIRIA.WPF.QueryEditor.Managers;
    using IXRIRIA.WPF.QueryEditor.Models;
    using IXRIRIA.WPF.QueryEditor.Views.SubForms;

    public class SearchViewModel : MenuViewModel
    {
        public SearchViewModel()
        {
            // The model must be created before any property is read, because every getter and
            // setter casts Model to SearchModel.
            this.Model = new SearchModel();

            // Every Can* predicate below returns true, so these commands are always enabled and
            // any input checking happens inside the execute methods.
            this.NextFindEditorCommand = new DelegateCommand(this.NextFindEditor, this.CanNextFindEditor);
            this.CloseEditorCommand = new DelegateCommand(this.CloseEditor, this.CanCloseEditor);
            this.ReplaceEditorCommand = new DelegateCommand(this.ReplaceEditor, this.CanReplaceEditor);
            this.AllReplaceEditorCommand = new DelegateCommand(this.AllReplaceEditor, this.CanAllReplaceEditor);
        }

        #region Properties
        /// <summary>
        /// Each property here writes through to the SearchModel and raises PropertyChanged with its
        /// own name, so a binding refreshes as soon as SetLanguage assigns it.
        /// </summary>
        public String SFindContentText
        {
            get { return (this.Model as SearchModel).SFindContentText; }
            set
            {
                (this.Model as SearchModel).SFindContentText = value;
                this.FirePropertyChanged("SFindContentText");
            }
        }

        public String SReplaceContentText
        {
            get { return (this.Model as SearchModel).SReplaceContentText; }
            set
            {
                (this.Model as SearchModel).SReplaceContentText = value;
                this.FirePropertyChanged("SReplaceContentText");
            }
        }

        public String STargetAreaText
        {
            get { return (this.Model as SearchModel).STargetAreaText; }
            set
            {
                (this.Model as SearchModel).STargetAreaText = value;
                this.FirePropertyChanged("STargetAreaText");
            }
        }

        /// <summary>
        /// Kept as a UIText rather than a string because AllReplaceEditor needs both its Text and
        /// its ParamList to build the result message.
        /// </summary>
        public UIText SuccessReplaceWord
        {
            get { return (this.Model as SearchModel).SuccessReplaceWord; }
            set
            {
                (this.Model as SearchModel).SuccessReplaceWord = value;
                this.FirePropertyChanged("SuccessReplaceWord");
            }
        }

        public String CloseButton
        {
            get { return (this.Model as SearchModel).CloseButton; }
            set
            {
                (this.Model as SearchModel).CloseButton = value;
                this.FirePropertyChanged("CloseButton");
            }
        }

        public String NextFindButton
        {
            get { return (this.Model as SearchModel).NextFindButton; }
            set
            {
                (this.Model as SearchModel).NextFindButton = value;
                this.FirePropertyChanged("NextFindButton");
            }
        }

        public String ReplaceButton
        {
            get { return (this.Model as SearchModel).ReplaceButton; }
            set
            {
                (this.Model as SearchModel).ReplaceButton = value;
                this.FirePropertyChanged("ReplaceButton");
            }
        }

        public String AllReplaceButton
        {
            get { return (this.Model as SearchModel).AllReplaceButton; }
            set
            {
                (this.Model as SearchModel).AllReplaceButton = value;
                this.FirePropertyChanged("AllReplaceButton");
            }
        }

        public String SBigOrSmallCheckBox
        {
            get { return (this.Model as SearchModel).SBigOrSmallCheckBox; }
            set
            {
                (this.Model as SearchModel).SBigOrSmallCheckBox = value;
                this.FirePropertyChanged("SBigOrSmallCheckBox");
            }
        }

        public String SFindOnlyWordCheckBox
        {
            get { return (this.Model as SearchModel).SFindOnlyWordCheckBox; }
            set
            {
                (this.Model as SearchModel).SFindOnlyWordCheckBox = value;
                this.FirePropertyChanged("SFindOnlyWordCheckBox");
            }
        }

        public String STotalDocuRButton
        {
            get { return (this.Model as SearchModel).STotalDocuRButton; }
            set
            {
                (this.Model as SearchModel).STotalDocuRButton = value;
                this.FirePropertyChanged("STotalDocuRButton");
            }
        }

        public String SSelectDocuRButton
        {
            get { return (this.Model as SearchModel).SSelectDocuRButton; }
            set
            {
                (this.Model as SearchModel).SSelectDocuRButton = value;
                this.FirePropertyChanged("SSelectDocuRButton");
            }
        }

        public String SearchWordEmptyMessage
        {
            get { return (this.Model as SearchModel).SearchWordEmptyMessage; }
            set
            {
                (this.Model as SearchModel).SearchWordEmptyMessage = value;
                this.FirePropertyChanged("SearchWordEmptyMessage");
            }
        }
        #endregion Properties

        #region Commands

        public System.Windows.Input.ICommand NextFindEditorCommand { get; set; }
        public System.Windows.Input.ICommand CloseEditorCommand { get; set; }
        public System.Windows.Input.ICommand ReplaceEditorCommand { get; set; }
        public System.Windows.Input.ICommand AllReplaceEditorCommand { get; set; }

        /// <summary>
        /// Every key must be present in langDict: the indexer throws KeyNotFoundException on a
        /// missing key, nothing here catches it, and the assignments after the failing key are then
        /// skipped.
        /// </summary>
        public void SetLanguage(Dictionary<String, UIText> langDict)
        {
            this.MenuHeaderText = langDict["qetxtSTitle"].ToString();
            this.SFindContentText = langDict["qetxtSFindContent"].ToString();
            this.SReplaceContentText = langDict["qetxtSReplaceContent"].ToString();
            this.STargetAreaText = langDict["qegbSTargetArea"].ToString();
            this.SuccessReplaceWord = langDict["qesuccessReplaceWord"];

            this.CloseButton = langDict["cbtnClose"].ToString();
            this.NextFindButton = langDict["cbtnNextFind"].ToString();
            this.ReplaceButton = langDict["cbtnReplace"].ToString();
            this.AllReplaceButton = langDict["cbtnAllReplace"].ToString();

            this.SBigOrSmallCheckBox = langDict["qechkSBigOrSmall"].ToString(); 
            this.SFindOnlyWordCheckBox = langDict["qechkSFindOnlyWord"].ToString(); 
            this.STotalDocuRButton = langDict["qerbSTotalDocu"].ToString(); 
            this.SSelectDocuRButton = langDict["qerbSSelectDocu"].ToString(); 
            this.SearchWordEmptyMessage = langDict["qeSearchWordEmpty"].ToString(); 
        }

        /// <summary>
        /// The options object is shared through the EditorManager singleton, so it is overwritten
        /// before each operation to match what the window shows at that moment. IsChecked is a
        /// nullable bool, and .Value throws if a box is in the indeterminate state. Only the
        /// selected-document radio button is read, so SearchInSelection is false whenever it is
        /// unchecked.
        /// </summary>
        private void SetFindReplaceOptions(SearchWindow window)
        {
            EditorManager.Instance.FrOptions.FindText = window.tbSFindContent.Text;
            EditorManager.Instance.FrOptions.ReplaceText = window.tbSReplaceContent.Text;
            EditorManager.Instance.FrOptions.MatchCase = window.chkSBigOrSmall.IsChecked.Value;
            EditorManager.Instance.FrOptions.MatchWholeWord = window.chkSFindOnlyWord.IsChecked.Value;
            EditorManager.Instance.FrOptions.SearchInSelection = window.rbSSelectDocu.IsChecked.Value;
        }

        /// <summary>
        /// The command parameter must be the SearchWindow itself, since the options are read from
        /// its controls. A failed cast or a failing Find both fall into the catch.
        /// </summary>
        public void NextFindEditor(object param)
        {
            try
            {
                SetFindReplaceOptions(param as SearchWindow);
                EditorManager.Instance.Editor.SelectedView.FindReplace.Find(EditorManager.Instance.FrOptions);
            }
            catch (Exception)
            {
                // Every exception lands here, whatever its cause, and the same empty-search-word
                // message is shown for all of them.
                MessageBoxShower.ShowMessageBox(this.SearchWordEmptyMessage, MessageBoxButton.OK);
            }
        }
        public bool CanNextFindEditor(object param) { return true; }

        /// <summary>
        /// Closes the window passed as the command parameter. There is no try/catch here, unlike
        /// the other commands.
        /// </summary>
        public void CloseEditor(object param)
        {
            (param as SearchWindow).Close();
        }
        public bool CanCloseEditor(object param) { return true; }

        /// <summary>
        /// Same sequence as NextFindEditor, but calls Replace with the options that were just
        /// copied from the window.
        /// </summary>
        public void ReplaceEditor(object param)
        {
            try
            {
                SetFindReplaceOptions(param as SearchWindow);
                EditorManager.Instance.Editor.SelectedView.FindReplace.Replace(EditorManager.Instance.FrOptions);
            }
            catch (Exception)
            {
                MessageBoxShower.ShowMessageBox(this.SearchWordEmptyMessage, MessageBoxButton.OK);
            }
        }
        public bool CanReplaceEditor(object param) { return true; }

        /// <summary>
        /// Replaces every match, then reports how many were replaced.
        /// </summary>
        public void AllReplaceEditor(object param)
        {
            try
            {
                SetFindReplaceOptions(param as SearchWindow);
                FindReplaceResultSet frSet = EditorManager.Instance.Editor.SelectedView.FindReplace.ReplaceAll(EditorManager.Instance.FrOptions);
                // The count is put into the message by string replacement of the first
                // placeholder. For example, if Text were "{0} words replaced", ParamList[0] were
                // "{0}" and ReplaceAll returned 5 results, the user would see "5 words replaced".
                // A ParamList with no entries throws here, and the catch then shows the empty-word
                // message instead.
                MessageBoxShower.ShowMessageBox(this.SuccessReplaceWord.Text.Replace(this.SuccessReplaceWord.ParamList[0], frSet.Count.ToString()), MessageBoxButton.OK);
            }
            catch (Exception)
            {
                MessageBoxShower.ShowMessageBox(this.SearchWordEmptyMessage, MessageBoxButton.OK);
            }
        }
        public bool CanAllReplaceEditor(object param) { return true; }
        #endregion Commands
    }
}
