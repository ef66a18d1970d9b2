/*
 * Shows a dialog that moves the editor's caret to a typed line number. The input is parsed as an
 * integer and one is subtracted before it is passed to GoToLine. Invalid input shows a message
 * taken from the FindViewModel in the window's Tag, so the caller must set Tag before showing it.
 */
using System;
using System.Windows;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.QueryEditor.ViewModels;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.QueryEditor.Managers;

namespace IXRIRIA.WPF.QueryEditor.Views.SubForms
{
    public partial class RowMovementWindow : Window
    {
        public RowMovementWindow()
        {
            this.InitializeComponent();
            // The number box gets focus when the window opens, so the user can type at once.
            this.txtRowNumber.Focus();
        }

        private void ClickOnOKButton(object sender, RoutedEventArgs e)
        {
            try
            {
                int lineNum = int.Parse(this.txtRowNumber.Text);

                // Typing 10 passes 9 to GoToLine.
                EditorManager.Instance.Editor.SelectedView.GoToLine(lineNum - 1);

                // DialogResult is set only on success, so the dialog closes then and stays open
                // for another try after an error.
                this.DialogResult = true;
                EditorManager.Instance.Editor.Focus();
            }
            catch (FormatException fEx)
            {
                // Raised when the text is empty or not a number.
                MessageBoxShower.ShowMessageBox((this.Tag as FindViewModel).FailCaseFormatException, MessageBoxButton.OK);
                MTXTrace.WriteLog("RowMovementWindow_ClickOnOKButton_FEx", MTXTrace.enDebugType.SQL, ExceptionBuilder.Instance.BuildErrorMessage(fEx));
            }
            catch (ArgumentOutOfRangeException aoorEx)
            {
                MessageBoxShower.ShowMessageBox((this.Tag as FindViewModel).FailCaseArgumentOutOfRangeException, MessageBoxButton.OK);
                MTXTrace.WriteLog("RowMovementWindow_ClickOnOKButton_AOOREx", MTXTrace.enDebugType.SQL, ExceptionBuilder.Instance.BuildErrorMessage(aoorEx));
            }
            catch (OverflowException oEx)
            {
                // An integer too large for int gives the same out-of-range message as a line
                // number the editor rejects.
                MessageBoxShower.ShowMessageBox((this.Tag as FindViewModel).FailCaseArgumentOutOfRangeException, MessageBoxButton.OK);
                MTXTrace.WriteLog("RowMovementWindow_ClickOnOKButton_OEx", MTXTrace.enDebugType.SQL, ExceptionBuilder.Instance.BuildErrorMessage(oEx));
            }
        }
    }
}
