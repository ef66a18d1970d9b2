/*
 * Hosts the Find menu of the query editor: a modeless search window and a modal window for moving
 * to a given row. SetLanguage fills the FindModel texts and stores the dictionary; the search
 * window takes its texts from that dictionary, while the row window takes its texts from this view
 * model's properties. Both commands skip opening a window while EditorManager reports a modal
 * dialog, and each window is set up by SetSubForms before it is shown.
 */
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.ViewModels;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Views.SubForms;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    public class FindViewModel : MenuViewModel
    {
        #region Field

        /// <summary>
        /// Stays null until SetLanguage runs and is then handed to each new SearchWindow.
        /// </summary>
        private Dictionary<string, UIText> langDict = null;  

        #endregion

        #region Constructor

        public FindViewModel()
        {
            // Every property casts Model to FindModel, so the registered model must be of that
            // type.
            Model = ModelManager.Instance.GetModel(typeof(FindModel));

            #region Setting ICommands

            // Both commands are executable only while EditorManager.Instance.IsEnabled is true.
            SearchEditorCommand = new DelegateCommand(SearchEditor, CanSearchEditor);
            RowMovementEditorCommand = new DelegateCommand(RowMovementEditor, CanRowMovementEditor);
            #endregion
        }

        #endregion

        #region Models

        /// <summary>
        /// Setters write to the model and then raise FirePropertyChanged with the exact property
        /// name that bindings listen for.
        /// </summary>
        public string SearchText
        {
            get { return (Model as FindModel).SearchText; }
            set
            {
                (Model as FindModel).SearchText = value;
                FirePropertyChanged("SearchText");
            }
        }

        public string RowMovementText
        {
            get { return (Model as FindModel).RowMovementText; }
            set
            {
                (Model as FindModel).RowMovementText = value;
                FirePropertyChanged("RowMovementText");
            }
        }

        public string RMTitleText
        {
            get { return (Model as FindModel).RMTitleText; }
            set
            {
                (Model as FindModel).RMTitleText = value;
                FirePropertyChanged("RMTitleText");
            }
        }

        public string RMCaptionText
        {
            get { return (Model as FindModel).RMCaptionText; }
            set
            {
                (Model as FindModel).RMCaptionText = value;
                FirePropertyChanged("RMCaptionText");
            }
        }

        public string FailCaseFormatException
        {
            get { return (Model as FindModel).FailCaseFormatException; }
            set
            {
                (Model as FindModel).FailCaseFormatException = value;
                FirePropertyChanged("FailCaseFormatException");
            }
        }

        public string FailCaseArgumentOutOfRangeException
        {
            get { return (Model as FindModel).FailCaseArgumentOutOfRangeException; }
            set
            {
                (Model as FindModel).FailCaseArgumentOutOfRangeException = value;
                FirePropertyChanged("FailCaseArgumentOutOfRangeException");
            }
        }

        public string OKButton
        {
            get { return (Model as FindModel).OKButton; }
            set
            {
                (Model as FindModel).OKButton = value;
                FirePropertyChanged("OKButton");
            }
        }

        public string CancelButton
        {
            get { return (Model as FindModel).CancelButton; }
            set
            {
                (Model as FindModel).CancelButton = value;
                FirePropertyChanged("CancelButton");
            }
        } 

        #endregion

        #region ICommands

        public ICommand SearchEditorCommand
        {
            get;
            set;
        }

        public ICommand RowMovementEditorCommand
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Language 적용
        /// </summary>
        /// <param name="langDict">언어 정보가 담긴 Dictionary</param>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            // Any missing key throws KeyNotFoundException. Texts set before that key keep their
            // new values and the dictionary is not stored.
            MenuHeaderText = langDict["qemFind"].ToString();
            SearchText = langDict["qemiSearch"].ToString();
            RowMovementText = langDict["qemiRowMovement"].ToString();
            RMTitleText = langDict["qetxtRMTitle"].ToString();
            RMCaptionText = langDict["qetxtRMCaption"].ToString();

            FailCaseFormatException = langDict["qefailCaseFormatException"].ToString();
            FailCaseArgumentOutOfRangeException = langDict["qefailCaseArgumentOutOfRangeException"].ToString();

            OKButton = langDict["cbtnOK"].ToString();
            CancelButton = langDict["cbtnCancel"].ToString();

            this.langDict = langDict;
        }

        /// <summary>
        /// ICommand 상태 Refresh
        /// </summary>
        /// <param name="control">활성화된 SyntaxEditor 컨트롤</param>
        public void RefreshCommandStatus(object control = null)
        {
            // Queries both Find commands with the given control, which defaults to null.
            SearchEditorCommand.CanExecute(control);
            RowMovementEditorCommand.CanExecute(control);
        }

        /// <summary>
        /// Gives both Find windows the same look and owner: a fixed-size tool window, centered on
        /// and owned by the editor's window, and hidden from the taskbar.
        /// </summary>
        private void SetSubForms(Window window, object param)
        {
            window.ResizeMode = ResizeMode.NoResize;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            EditorManager.Instance.SetWindowOwner(window);
            window.WindowStyle = WindowStyle.ToolWindow;
            window.ShowInTaskbar = false;
            // Puts this view model in the window's Tag, where the window's own code can reach it.
            window.Tag = this;
        }

        /// <summary>
        /// 문자열 찾기
        /// </summary>
        /// <param name="param">Parameter</param>
        public void SearchEditor(object param)
        {
            // Skipped while a modal dialog is flagged as open.
            if (!EditorManager.Instance.IsShowModalDialog)
            {
                SearchWindow subForm = new SearchWindow();
                SetSubForms(subForm, param);
                subForm.SetLanguage(langDict);
                subForm.Focus();
                // Show returns at once and leaves the search window modeless, so the editor stays
                // usable while it is open.
                subForm.Show();
            }
        }

        public bool CanSearchEditor(object param)
        {
            return EditorManager.Instance.IsEnabled;
        }

        /// <summary>
        /// 특정행으로 이동
        /// </summary>
        /// <param name="param">Parameter</param>
        public void RowMovementEditor(object param)
        {
            if (!EditorManager.Instance.IsShowModalDialog)
            {
                // The title, caption and button labels come from this view model's properties, so
                // SetLanguage must run first or these fields keep their model defaults.
                RowMovementWindow subForm = new RowMovementWindow();
                SetSubForms(subForm, param);
                subForm.Title = RMTitleText;
                subForm.txtCaption.Text = RMCaptionText;
                subForm.btnOK.Content = OKButton;
                subForm.btnCancel.Content = CancelButton;
                // ShowDialog blocks until the row window closes.
                subForm.ShowDialog();
            }
        }

        public bool CanRowMovementEditor(object param)
        {
            return EditorManager.Instance.IsEnabled;
        }

        #endregion
    }
}
