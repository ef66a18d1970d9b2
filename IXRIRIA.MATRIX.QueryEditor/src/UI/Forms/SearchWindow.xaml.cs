/*
 * Hosts a find-and-replace dialog for a SyntaxEditor that the caller passes in. The view model and
 * its four commands are created only when the window's Loaded event fires, so ViewModel is null
 * until then. Find, replace and replace-all each call SetFindReplaceOptions, and the can-execute
 * check of every command returns true.
 */
using System;
using ActiproSoftware.Text;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.SyntaxEditor;

using System.Windows.Controls.Primitives;

using System.Windows.Threading;


using IXRIRIA.MATRIX.QueryEditor.Model;
using IXRIRIA.MATRIX.QueryEditor.ViewModels;
using IXRIRIA.MATRIX.QueryEditor.Helper;

namespace IXRIRIA.MATRIX.QueryEditor.UI.Forms
{
    public partial class SearchWindow : Window
    {
        public SearchWindowViewModel ViewModel { get; set; }

        public SyntaxEditor CurrentEditor { get; set; }


        public SearchWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the editor the dialog acts on; the parameterless constructor leaves CurrentEditor
        /// null.
        /// </summary>
        public SearchWindow(SyntaxEditor _editor)
            : this()
        {
            this.CurrentEditor = _editor;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A new view model is built on each Loaded event, so search state from an earlier
            // instance is not carried over.
            this.ViewModel = new SearchWindowViewModel();

            this.DataContext = this.ViewModel;

            // Each command pairs an execute handler with a can-execute check defined in this
            // window.
            this.ViewModel.AllReplaceCommand = new DelegateCommand(this.AllReplaceEditor, this.CanAllReplaceEditor);
            this.ViewModel.ReplaceCommand = new DelegateCommand(this.ReplaceEditor, this.CanReplaceEditor);
            this.ViewModel.NextFindCommand = new DelegateCommand(this.NextFindEditor, this.CanNextFindEditor);
            this.ViewModel.CloseCommand = new DelegateCommand(this.CloseEditor, this.CanCloseEditor);
        }

        private void SetFindReplaceOptions()
        {

        }



        private void NextFindEditor(object param)
        {
            // Any exception from applying the options is caught and discarded, so it never reaches
            // the caller.
            try
            {
                SetFindReplaceOptions();
            }
            catch (Exception)
            {

            }
        }

        private bool CanNextFindEditor(object param)
        {
            return true;
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        private void CloseEditor(object param)
        {
            this.Close();
        }

        private bool CanCloseEditor(object param)
        {
            return true;
        }

        private void ReplaceEditor(object param)
        {
            try
            {
                SetFindReplaceOptions();
            }
            catch (Exception)
            {

            }
        }

        private bool CanReplaceEditor(object param)
        {
            return true;
        }

        /// <summary>
        /// Follows the same try/catch pattern as NextFindEditor and ReplaceEditor.
        /// </summary>
        private void AllReplaceEditor(object param)
        {
            try
            {
                SetFindReplaceOptions();
            }
            catch (Exception)
            {

            }
        }

        private bool CanAllReplaceEditor(object param)
        {
            return true;
        }
    }
}
