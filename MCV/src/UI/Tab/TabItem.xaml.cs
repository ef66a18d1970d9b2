/*
 * Shows one worksheet as a tab header that follows the sheet's IsActive and Title through
 * PropertyChanged. Delete, copy and rename requests from its context menu are passed to the
 * document model. Renaming swaps the text block for an edit box; when the box loses focus (Enter
 * also causes this), the typed text goes to the model and the block is shown again. The drag-over
 * methods record which side a dragged tab would land on and thicken that border, so the owning
 * panel can read DragOverType when the drop ends.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace MCV.UI.Tab
{
    /// <summary>
    /// Interaction logic for TabItem.xaml
    /// </summary>
    public partial class TabItem : UserControl
    {
        private MCV.Model.Document mModel;
        private MCV.Model.WorkSheet mWorkSheet;
        /// <summary>
        /// The owning panel reads this on drop: 1 places the dragged sheet before this tab, and any
        /// other value places it after.
        /// </summary>
        public int DragOverType = 0; // 0 none, 1 left, 2 right
        public TabItem()
        {
            InitializeComponent();
        }
        public TabItem(MCV.Model.Document model, MCV.Model.WorkSheet sheet)
        {
            InitializeComponent();
            mModel = model;
            WorkSheet = sheet;
            this.txtEdit.LostFocus += new RoutedEventHandler(txtEdit_LostFocus);
            txtEdit.TextChanged += new TextChangedEventHandler(txtEdit_TextChanged);
            txtEdit.KeyDown += new KeyEventHandler(txtEdit_KeyDown);
        }
        public MCV.Model.WorkSheet WorkSheet
        {
            set
            {
                // Detaching from the previous sheet stops an old sheet from repainting this tab
                // after it has been replaced or cleared.
                if (mWorkSheet != null)
                {
                    mWorkSheet.PropertyChanged -= mWorkSheet_PropertyChanged;
                }
                mWorkSheet = value;
                if (mWorkSheet != null)
                {
                    mWorkSheet.PropertyChanged += mWorkSheet_PropertyChanged;
                    // Applies the current state at once, because PropertyChanged only reports
                    // later changes.
                    updateUIByPropertie("IsActive");
                    updateUIByPropertie("Title");
                }
            }
            get
            {
                return mWorkSheet;
            }
        }
        /// <summary>
        /// Dropping the sheet also unsubscribes from it, which the panel relies on before it
        /// discards a tab.
        /// </summary>
        public void Clear()
        {
            WorkSheet = null;
        }
        void mWorkSheet_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            updateUIByPropertie(e.PropertyName);
        }
        private void updateUIByPropertie(string name)
        {
            // Property names other than IsActive and Title are ignored. Both cases read
            // mWorkSheet, so a sheet must be set when this runs.
            switch (name)
            {
                case "IsActive":
                    if (mWorkSheet.IsActive == false)
                    {
                        this.FBorder.Background = new SolidColorBrush(Color.FromRgb(187, 187, 187));
                        this.FBlock.Foreground = new SolidColorBrush(Colors.White);
                    }
                    else
                    {
                        this.FBorder.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
                        this.FBlock.Foreground = new SolidColorBrush(Colors.Black);
                    }
                    break;
                case "Title":
                    string title = mWorkSheet.Title;
                    this.FBlock.Text = title;
                    // Width is the text width plus 30, kept within MinWidth and MaxWidth. For
                    // example, a title 70 wide with limits of 60 and 200 gives a width of 100.
                    this.Width = Math.Round(Math.Min(this.MaxWidth, Math.Max(this.MinWidth, MCV.Common.Utility.GetTextSize(title).Width + 30)));
                    ToolTipService.SetToolTip(this.FBlock, title);
                    break;
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // The sheet is removed only after the user answers Yes.
            if (MessageBoxResult.Yes == MCV.Common.MessageBoxEx.QuestionYesNo(LanguageManager.MSG_DELETE_CONFIRM_ITEM, LanguageManager.MSG_TITLE_DELETE))
            {
                mModel.RemoveWorkSheet(mWorkSheet.Key);
            }
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            mModel.CloneWorkSheet(mWorkSheet);
        }

        private void Rename_Click(object sender, RoutedEventArgs e)
        {
            // Starts an inline edit with the current name fully selected; the rename is committed
            // in txtEdit_LostFocus.
            this.txtEdit.Text = mWorkSheet.Name;
            this.txtEdit.Visibility = Visibility.Visible;
            this.FBlock.Visibility = Visibility.Collapsed;
            this.txtEdit.Focus();
            this.txtEdit.SelectAll();
        }
        void txtEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void txtEdit_LostFocus(object sender, RoutedEventArgs e)
        {
            this.txtEdit.Visibility = Visibility.Collapsed;
            // Whatever text the box holds is passed to the model when focus leaves, even if it is
            // unchanged.
            mModel.RenameWorkSheet(mWorkSheet.Key, this.txtEdit.Text);
            this.FBlock.Visibility = Visibility.Visible;
        }
        void txtEdit_KeyDown(object sender, KeyEventArgs e)
        {
            //enter action begin:
            TextBox tempBox = sender as TextBox;

            if (e.Key == Key.Return)
            {
                // Enter ends the edit by moving focus on, which raises LostFocus and commits the
                // name.
                tempBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                return;
            }
            //enter action end
        }

        private void ContextMenu_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            // Opening the menu first makes this tab's sheet active, so the menu actions target it.
            // The headers are filled from LanguageManager each time the menu opens.
            mModel.SetActiveWorkSheet(mWorkSheet, false);
            this.mnuDelete.Visibility = Visibility.Visible;
            this.mnuDelete.Header = LanguageManager.Menu_Delete;
            this.mnuCopy.Header = LanguageManager.lblCopy;
            this.mnuRename.Header = LanguageManager.lblDatasetRename;
        }
        public void DragOverLeft()
        {
            DragOverType = 1;
            // The 10-unit side marks the drop position; DragOverNone restores the 1-unit border.
            FBorder.BorderThickness = new Thickness(10, 0, 1, 1);
        }
        public void DragOverRight()
        {
            DragOverType = 2;
            FBorder.BorderThickness = new Thickness(1, 0, 10, 1);
        }
        public void DragOverNone()
        {
            DragOverType = 0;
            FBorder.BorderThickness = new Thickness(1, 0, 1, 1);
        }
    }
}
