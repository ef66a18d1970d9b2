/*
 * Hosts a workbook document model in a window with a WinForms PropertyGrid beside it, and wires
 * the menus and toolbars to that model. The model's selection, sheet-activation and mode-change
 * events keep the grid's target, the layout and the menu state in step. Edit commands reach the
 * active sheet view's selection through getSelection, which returns null outside design mode, so
 * each command becomes a no-op there. Open and Save As move the model's serialized text to and
 * from UTF-8 .MCT files. The Save button only raises OnDocumentSave for a subscriber to handle.
 * Every state change ends with updateMenuEnabled.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MCV.Common;
using MCV.MATRIX;
using MCV.Model;
using MCV.UI;
using MCV.UI.DesignTool;

using WinF = System.Windows.Forms;
using Wint = System.Windows.Interop;
using System.Windows.Forms.Integration;

namespace MCV
{
    /// <summary>
    /// Interaction logic for Designer.xaml
    /// </summary>
    public partial class Designer : Window
    {
        /// <summary>
        /// WPF can raise Loaded more than once for the same window, so this flag limits the
        /// localization pass to the first time.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// WinForms property grid that shows the selected controls, or the active sheet, while in
        /// design mode; it is assigned to the selected objects by the model event handlers below.
        /// </summary>
        private WinF.PropertyGrid propertyGrid;

        public Designer()
        {
            InitializeComponent();

            // The grid is a WinForms control, so it is built in code and set as the Child of the
            // host element rather than declared in XAML.
            propertyGrid = new WinF.PropertyGrid();
            FPropertiePannel.Child = propertyGrid;

            // Each of the three handlers ends with updateMenuEnabled, so menu and toolbar state
            // follows every model change from here on.
            WorkBook.Model.OnSelectionChanged += Model_OnSelectionChanged;
            WorkBook.Model.OnWorkSheetActivate += Model_OnWorkSheetActivate;
            WorkBook.Model.OnDocumentModeChanged += Model_OnDocumentModeChanged;

            // The window starts in design mode; updateMenuEnabled is then called directly so the
            // menus match that state even before any model event arrives.
            DesignModeChange(true);
            updateMenuEnabled();
            // Tooltips and captions are refreshed in Designer_Loaded, not here.
            this.Loaded += Designer_Loaded;         
        }

        /// <summary>
        /// Designer Loaded
        /// </summary>
        private void Designer_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded) return;
            _loaded = true;

            initLocalization();
        }

        /// <summary>
        /// initialize menu and icon tool tip
        /// </summary>
        private void initLocalization()
        {
            // Only the top-level items of the main menu and of the three control submenus are
            // visited, plus every item of every toolbar in the tray. Each menu item is cast to
            // MenuItem by the foreach, and any exception stops the pass at that item; it is logged
            // and not rethrown.
            try
            {
                foreach (MenuItem o in FMainMenu.Items)
                {
                    if (o is MenuItemEx) { (o as MenuItemEx).UpdateLocalization(); }
                }

                foreach (MenuItem o in FMenuDatePicker.Items)
                {
                    if (o is MenuItemEx) { (o as MenuItemEx).UpdateLocalization(); }
                }

                foreach (MenuItem o in FMenuTextBox.Items)
                {
                    if (o is MenuItemEx) { (o as MenuItemEx).UpdateLocalization(); }
                }

                foreach (MenuItem o in FMenuComboBox.Items)
                {
                    if (o is MenuItemEx) { (o as MenuItemEx).UpdateLocalization(); }
                }

                // Toolbar items that are not ToolBarButton are skipped, but an item that is not a
                // FrameworkElement would throw and end the pass.
                foreach (ToolBar toolbar in this.FMainToolBarTray.ToolBars)
                {
                    foreach (FrameworkElement o in toolbar.Items)
                    {
                        if (o is ToolBarButton) { (o as ToolBarButton).UpdateLocalization(); }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Designer.initLocalization", ex);
            }
        }

        /// <summary>
        /// In design mode, grid column 2 of LayoutRoot gets a star width with a 200-pixel minimum.
        /// Outside design mode it collapses to a fixed 0-pixel width with no minimum.
        /// </summary>
        private void Model_OnDocumentModeChanged(object sender, DocumentModeChangeArgs e)
        {
            if (WorkBook.Model.IsDesignMode)
            {
                LayoutRoot.ColumnDefinitions[2].MinWidth = 200;
                LayoutRoot.ColumnDefinitions[2].Width = new GridLength(1.0, GridUnitType.Star);
            }
            else
            {
                LayoutRoot.ColumnDefinitions[2].MinWidth = 0;
                LayoutRoot.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);
            }
            updateMenuEnabled();
        }

        /// <summary>
        /// Outside design mode the grid keeps whatever object it showed last; only the menu state
        /// is refreshed.
        /// </summary>
        private void Model_OnWorkSheetActivate(object sender, WorkSheetActivateArgs e)
        {
            if (WorkBook.Model.IsDesignMode)
            {
                propertyGrid.SelectedObject = e.Sheet;
            }
            updateMenuEnabled();
        }

        /// <summary>
        /// With one or more items selected, SelectedObjects gets all of them, and the PropertyGrid
        /// then shows only the properties they share. With none selected, the grid falls back to
        /// the active sheet.
        /// </summary>
        private void Model_OnSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (WorkBook.Model.IsDesignMode)
            {
                if (e.SelectedItems.Count > 0)
                {
                    propertyGrid.SelectedObjects = e.SelectedItems.ToArray();
                }
                else
                {
                    propertyGrid.SelectedObject = WorkBook.Model.ActiveSheet;
                }
            }
            updateMenuEnabled();
        }

        #region Public Property
        /// <summary>
        /// Same model the event handlers use; getSelection and updateMenuEnabled read mode, sheets
        /// and active sheet through it.
        /// </summary>
        public Document Document
        {
            get { return this.WorkBook.Model; }
        }

        public IControlHostView MATRIXViewer
        {
            get { return this.WorkBook.ControlHost; }
            set { this.WorkBook.ControlHost = value; }
        }
        #endregion

        #region Public method
        /// <summary>
        /// The same string is passed as both the sheet's code and its name.
        /// </summary>
        public void AddWorkSheet(string name)
        {
            WorkBook.Model.AddWorkSheet(name, name, true);
            updateMenuEnabled();
        }

        public bool HasWorkSheet(string code, string name)
        {
            return WorkBook.Model.HasWorkSheet(code, name);
        }

        /// <summary>
        /// Activates the sheet matching this code and name when one exists; otherwise adds a new
        /// one. In the activate branch the menus are refreshed only through the model's activation
        /// event, if it fires.
        /// </summary>
        public void CheckAddWorkSheet(string code, string name)
        {
            if (HasWorkSheet(code, name))
            {
                SetActiveWorkSheet(code, name);
            }
            else
            {
                WorkBook.Model.AddWorkSheet(code, name, true);
                updateMenuEnabled();
            }
        }

        public BaseControlModel CreateControl(Type t)
        {
            return WorkBook.Model.CreateControl(t);
        }

        public void SetActiveWorkSheet(string code, string name)
        {
            WorkBook.Model.SetActiveWorkSheet(code, name, false);
        }

        public void DesignModeChange(bool isDesign)
        {
            WorkBook.Model.IsDesignMode = isDesign;
        }

        /// <summary>
        /// The current document is closed before a new one is created; menus are refreshed because
        /// the sheet count may have changed.
        /// </summary>
        public void NewDocument()
        {
            WorkBook.Model.Close();
            WorkBook.Model.CreateDocument();
            updateMenuEnabled();
        }

        /// <summary>
        /// Accepts the text produced by getDocumentXML, the same format SaveDocument writes and
        /// OpenDocument reads.
        /// </summary>
        public void LoadDocument(string xml)
        {
            WorkBook.Model.Open(xml);
        }

        public string getDocumentXML()
        {
            return WorkBook.Model.Serialize();
        }

        /// <summary>
        /// Design mode is turned off before InitWorkBook, so the workbook is rebuilt in view mode;
        /// the View Mode menu item reaches this path.
        /// </summary>
        public void AutoRefresh()
        {
            WorkBook.Model.IsDesignMode = false;
            WorkBook.InitWorkBook();
            updateMenuEnabled();
        }

        public OptionSetting Setting
        {
            get { return WorkBook.Model.Setting; }
            set { WorkBook.Model.Setting = value; }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Design mode is forced on before the dialog is shown, even if the user then cancels.
        /// </summary>
        public void OpenDocument()
        {
            try
            {
                LogManager.WriteLog(enDebugType.MVR, "MTX_Condition", "[Designer.xaml.cs] Call OpenDocument() call");

                DesignModeChange(true);

                Stream mystream;
                WinF.OpenFileDialog dlg = new WinF.OpenFileDialog();
                dlg.Filter = "MATRIX Control files (*.MCT)|*.MCT";
                dlg.RestoreDirectory = true;

                string docXml = null;
                if (dlg.ShowDialog() == WinF.DialogResult.OK)
                {
                    // The whole file is read as UTF-8 text; both the reader and the stream are
                    // disposed before the model is touched.
                    if ((mystream = dlg.OpenFile()) != null)
                    {
                        using (mystream)
                        {
                            using (StreamReader sr = new StreamReader(mystream, Encoding.UTF8))
                            {
                                docXml = sr.ReadToEnd();
                            }
                        }
                    }
                }

                // A cancelled dialog or an empty file leaves docXml null or empty, and the current
                // document stays unchanged.
                if (!string.IsNullOrEmpty(docXml))
                {
                    WorkBook.Model.Open(docXml);
                    LogManager.WriteLog(enDebugType.MVR, "MTX_Condition", "[Designer.xaml.cs] Call OpenDocument() docXML:" + docXml);
                }
            }
            catch (Exception ex)
            {
                // Failures in the dialog, the read or the model's Open all end here: they are
                // logged, and a localized error message is shown.
                LogManager.WriteLog("Main.OpenDocument()", ex);

                string message = LocalizationHelper.getString("MSG_FILE_OPEN_FAIL", "Failed to open file.");
                MessageBoxEx.Error(message);
            }
        }

        /// <summary>
        /// This is the Save As path, writing to a file the user picks; the Save button does not
        /// call it.
        /// </summary>
        public void SaveDocument()
        {
            try
            {
                LogManager.WriteLog(enDebugType.MVR, "MTX_Condition", "[Designer.xaml.cs] Call SaveDocument()");

                WinF.SaveFileDialog dlg = new WinF.SaveFileDialog();
                dlg.Filter = "MATRIX Control files (*.MCT)|*.MCT";
                dlg.RestoreDirectory = true;

                string fileName = null;
                if (dlg.ShowDialog() == WinF.DialogResult.OK)
                {
                    fileName = dlg.FileName;
                }

                // A cancelled dialog yields no file name, and nothing is serialized or written.
                if (string.IsNullOrEmpty(fileName)) return;

                // Serialization happens before any file is touched, so a serialize failure leaves
                // the old file in place and no new empty file behind.
                string xml = WorkBook.Model.Serialize();

                // The existence check is taken once and drives both the confirmation prompt and
                // the delete step below. Answering No returns before anything is written.
                bool overwrite = File.Exists(fileName);
                if (overwrite)
                {
                    string message = LocalizationHelper.getString("MSG_FILE_OVERWRITE_CONFIRM", "file already exists. Do you want to overwrite?");
                    if (MessageBoxEx.QuestionYesNo(message) == MessageBoxResult.No) return;
                }

                // The document is written to a temporary file first, so a write failure leaves
                // the old file in place.
                string tempName = fileName + ".tmp";
                // Temporary name is the target plus ".tmp", for example "form.MCT" becomes
                // "form.MCT.tmp"; FileMode.Create replaces any earlier file of that name.
                using (Stream stream = new FileStream(tempName, FileMode.Create))
                {
                    using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
                    {
                        writer.Write(xml);
                        writer.Flush();

                        LogManager.WriteLog(enDebugType.MVR, "MTX_Condition", "[Designer.xaml.cs] Call SaveDocument() xml:" + xml);
                    }
                }

                // File.Move throws when the destination already exists, so the old file is deleted
                // first and the temporary file then takes its name.
                if (overwrite)
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception ex)
                    {
                        // If the old file cannot be deleted, the temporary copy is removed and the
                        // error text is shown; the old file stays in place, and this path does not
                        // log.
                        File.Delete(tempName);
                        MessageBoxEx.Error(ex.Message);
                        return;
                    }
                }
                File.Move(tempName, fileName);
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Main.SaveDocument()", ex);

                string message = LocalizationHelper.getString("MSG_FILE_SAVE_FAIL", "Failed to save file.");
                MessageBoxEx.Error(message);
            }
        }

        /// <summary>
        /// Creates a fresh document and returns to design mode so controls can be placed on it.
        /// </summary>
        private void New_Click(object sender, RoutedEventArgs e)
        {
            NewDocument();
            DesignModeChange(true);
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            this.OpenDocument();
        }

        /// <summary>
        /// Nothing is written here: the click only raises OnDocumentSave, and with no subscriber
        /// the click does nothing.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (this.OnDocumentSave != null)
            {
                this.OnDocumentSave(this, new OnDocumentSaveArgs());
            }
        }

        /// <summary>
        /// Raised by the Save button with an empty argument object; a subscriber can use
        /// getDocumentXML to obtain the content to store.
        /// </summary>
        public event EventHandler<OnDocumentSaveArgs> OnDocumentSave;

        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            this.SaveDocument();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Copy, Cut, Paste, Delete, Undo and Redo share this shape. getSelection returns null
        /// outside design mode or without an active sheet view, and then nothing happens. After
        /// each action the menus are refreshed, because paste, undo and redo availability may
        /// change. Exceptions are only logged.
        /// </summary>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selection = getSelection();
                if (selection != null)
                {
                    selection.Copy();
                    updateMenuEnabled();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Designer.Copy", ex);
            }
        }

        private void Cut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selection = getSelection();
                if (selection != null)
                {
                    selection.Cut();
                    updateMenuEnabled();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Designer.Cut", ex);
            }
        }

        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selection = getSelection();
                if (selection != null)
                {
                    selection.Paste();
                    updateMenuEnabled();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Designer.Paste", ex);
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selection = getSelection();
                if (selection != null)
                {
                    selection.Delete();
                    updateMenuEnabled();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Designer.Delete", ex);
            }
        }

        private void Undo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selection = getSelection();
                if (selection != null)
                {
                    selection.Undo();
                    updateMenuEnabled();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Designer.Undo", ex);
            }
        }

        private void Redo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selection = getSelection();
                if (selection != null)
                {
                    selection.Redo();
                    updateMenuEnabled();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Designer.Redo", ex);
            }
        }

        /// <summary>
        /// Returns the active sheet view's selection only when design mode is on and both the
        /// active sheet and its view exist; otherwise it returns null, and every caller treats null
        /// as "no edit commands".
        /// </summary>
        private IDesignerSelection getSelection()
        {
            if (Document.IsDesignMode && Document.ActiveSheet != null && Document.ActiveSheet.WorkSheetView != null)
            {
                return Document.ActiveSheet.WorkSheetView.Selection;
            }
            return null;
        }

        /// <summary>
        /// Only sets the mode flag, unlike the view-mode path, which also rebuilds the workbook.
        /// </summary>
        private void DesignMode_Click(object sender, RoutedEventArgs e)
        {
            this.DesignModeChange(true);
        }

        private void ViewMode_Click(object sender, RoutedEventArgs e)
        {
            this.AutoRefresh();
        }

        /// <summary>
        /// The sender must implement IMenuCodeSupport, and its MenuCode picks the control model
        /// type to create. The TextBoxShow, ComboBoxShow and DatePickerShow codes only open the
        /// matching submenu and create nothing. Unknown codes and a null code are ignored, and the
        /// created model returned by CreateControl is not used here.
        /// </summary>
        private void ControlAdd_Click(object sender, RoutedEventArgs e)
        {
            IMenuCodeSupport menuCodeSupport = sender as IMenuCodeSupport;
            if (menuCodeSupport != null && menuCodeSupport.MenuCode != null)
            {
                switch (menuCodeSupport.MenuCode)
                {
                    case "Label":
                        this.CreateControl(typeof(MCV.Controls.LabelControlModel));
                        break;
                    case "TextBoxShow":
                        mnuTextBoxRoot.IsSubmenuOpen = true;
                        break;
                    case "TextBox":
                        this.CreateControl(typeof(MCV.Controls.TextBoxExModel));
                        break;
                    case "NumberBox":
                        this.CreateControl(typeof(MCV.Controls.NumberBoxModel));
                        break;
                    case "MaskTextBox":
                        this.CreateControl(typeof(MCV.Controls.MaskBoxExModel));
                        break;
                    case "TextArea":
                        this.CreateControl(typeof(MCV.Controls.RichTextBoxExModel));
                        break;
                    case "ComboBoxShow":
                        mnuComboBoxRoot.IsSubmenuOpen = true;
                        break;
                    case "ComboBox":
                        this.CreateControl(typeof(MCV.Controls.ComboBoxExModel));
                        break;
                    case "SelectBox":
                        this.CreateControl(typeof(MCV.Controls.SelectComboBoxModel));
                        break;

                    case "MultiCombo":
                        this.CreateControl(typeof(MCV.Controls.MultiComboBoxModel));
                        break;
                    case "TreeCombo":
                        this.CreateControl(typeof(MCV.Controls.TreeComboBoxModel));
                        break;
                    case "Button":
                        this.CreateControl(typeof(MCV.Controls.ButtonExModel));
                        break;
                    case "CheckBox":
                        this.CreateControl(typeof(MCV.Controls.CheckBoxModel));
                        break;
                    case "CheckBoxList":
                        this.CreateControl(typeof(MCV.Controls.CheckBoxListModel));
                        break;
                    case "RadioButton":
                        this.CreateControl(typeof(MCV.Controls.RadioButtonModel));
                        break;
                    case "RadioButtonList":
                        this.CreateControl(typeof(MCV.Controls.RadioButtonListModel));
                        break;
                    case "Image":
                        this.CreateControl(typeof(MCV.Controls.ImageModel));
                        break;
                    case "DatePickerShow":
                        mnuDatePickerRoot.IsSubmenuOpen = true;
                        break;
                    case "DatePicker":
                        this.CreateControl(typeof(MCV.Controls.DatePickerModel));
                        break;
                    case "MDatePicker":
                        this.CreateControl(typeof(MCV.Controls.MDatePickerModel));
                        break;
                    case "DatePickerBetween":
                        this.CreateControl(typeof(MCV.Controls.DatePickerBetweenModel));
                        break;
                    case "MDatePickerBetween":
                        this.CreateControl(typeof(MCV.Controls.MDatePickerBetweenModel));
                        break;
                    case "PopupSearch":
                        this.CreateControl(typeof(MCV.Controls.CommonPopupModel));
                        break;
                    case "PickList":
                        this.CreateControl(typeof(MCV.Controls.PickListModel));
                        break;
                }
            }
        }

        /// <summary>
        /// Two states. Outside design mode, or with no work sheets, the clipboard, undo/redo and
        /// control groups and the FEdit and FControls toolbars are disabled, and the design-mode
        /// item is shown in place of the view-mode item. Otherwise that is reversed, and each
        /// command's m-menu item and F-toolbar button are set from the selection.
        /// </summary>
        private void updateMenuEnabled()
        {
            try
            {
                if (!Document.IsDesignMode || Document.WorkSheets.Count < 1)
                {
                    this.mClipBoard.IsEnabled = false;
                    this.mUndoRedo.IsEnabled = false;
                    this.mControls.IsEnabled = false;
                    this.mDesignMode.Visibility = Visibility.Visible;
                    this.mViewMode.Visibility = Visibility.Collapsed;
                    this.FEdit.IsEnabled = false;
                    this.FControls.IsEnabled = false;
                    return;
                }

                this.mDesignMode.Visibility = Visibility.Collapsed;
                this.mViewMode.Visibility = Visibility.Visible;
                this.FEdit.IsEnabled = true;
                this.FControls.IsEnabled = true;
                this.mClipBoard.IsEnabled = true;
                this.mUndoRedo.IsEnabled = true;
                this.mControls.IsEnabled = true;

                var selection = getSelection();
                if (selection != null)
                {
                    bool b;
                    // Each chained assignment gives the menu item and its toolbar button the same
                    // value. Undo, redo and paste ask the selection; delete, cut and copy need at
                    // least one selected item.
                    mRedo.IsEnabled = FRedo.IsEnabled = b = selection.CanRedo();
                    mUndo.IsEnabled = FUndo.IsEnabled = b = selection.CanUndo();
                    mDelete.IsEnabled = FDelete.IsEnabled = b = selection.SelectionCount > 0;
                    mPaste.IsEnabled = FPaste.IsEnabled = b = selection.CanPaste();
                    mCut.IsEnabled = FCut.IsEnabled = b = selection.SelectionCount > 0;
                    mCopy.IsEnabled = FCopy.IsEnabled = b = selection.SelectionCount > 0;
                }
                else
                {
                    // With no selection, all six commands are turned off even though their groups
                    // are enabled.
                    bool b;
                    mRedo.IsEnabled = FRedo.IsEnabled = b = false;
                    mUndo.IsEnabled = FUndo.IsEnabled = b = false;
                    mDelete.IsEnabled = FDelete.IsEnabled = b = false;
                    mPaste.IsEnabled = FPaste.IsEnabled = b = false;
                    mCut.IsEnabled = FCut.IsEnabled = b = false;
                    mCopy.IsEnabled = FCopy.IsEnabled = b = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Designer.updateMenuEnabled", ex);
            }
        }

        /// <summary>
        /// Finds the OverflowGrid and MainPanelBorder parts by name in the ToolBar's template,
        /// hides the first and zeroes the second's margin. Parts that are missing are skipped, and
        /// any exception, including a sender that is not a ToolBar, is swallowed without logging.
        /// </summary>
        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var toolbar = sender as ToolBar;

                var overflowGrid = toolbar.Template.FindName("OverflowGrid", toolbar) as FrameworkElement;
                if (overflowGrid != null)
                {
                    overflowGrid.Visibility = Visibility.Collapsed;
                }

                var mainPanelBorder = toolbar.Template.FindName("MainPanelBorder", toolbar) as FrameworkElement;
                if (mainPanelBorder != null)
                {
                    mainPanelBorder.Margin = new Thickness(0);
                }
            }
            catch { }
        }
        #endregion
    }
}
