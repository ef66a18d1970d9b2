/*
 * A WPF dialog collects rows of variable name, label, control kind and comma-separated items, then
 * turns each row into control models created through the shared Document. The constructor stores
 * the document in a static field, binds a view model whose ControlList holds the rows, and hooks
 * Loaded, where captions and the context menu are filled in. When the native window is created, it
 * is owned by and centred over the host application's window. Button_Click builds the models left
 * to right on one line, selects them in design mode, shows the property window and closes the
 * dialog.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.Model;
using MCV.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Interop;

namespace MCV.Controls
{
    /// <summary>
    /// ControlAddWindow.xaml 的互動邏輯
    /// </summary>
    public partial class ControlAddWindow : Window
    {
        /// <summary>
        /// Reused context-menu entries; Loaded clears the menu, then adds these two with handlers
        /// that call AddControl and DelControl.
        /// </summary>
        private MenuItem AddItem = new MenuItem();
        private MenuItem DelItem = new MenuItem();
        /// <summary>
        /// Layout cursor for generated controls. Button_Click resets both to 10, and each label or
        /// control moves _left right, while _top never changes, so every control lands on the same
        /// line.
        /// </summary>
        private int _top = 10;
        private int _left = 10;
        /// <summary>
        /// Static, so every instance shares it and the latest constructor call replaces it;
        /// Window_SourceInitialized and Button_Click both read it.
        /// </summary>
        public static Document Document;
        private ControlAddWindowViewModel _vm;
        /// <summary>
        /// Does not call InitializeComponent or create a view model, so the window has no XAML
        /// content or data context.
        /// </summary>
        public ControlAddWindow()
        {
        }

        public ControlAddWindow(Document doc)
        {
            // Any failure is logged rather than thrown, so the window may be only partly set up.
            try
            {
                Document = doc;
                InitializeComponent();
                _vm = new ControlAddWindowViewModel();
                this.DataContext = _vm;
                this.Loaded += new RoutedEventHandler(ControlAddWindow_Loaded);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        void ControlAddWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Title = LanguageManager.lblMultiControl;
                // Cleared first so the entries below are the only ones in the menu.
                this.mContextMenu.Items.Clear();
               
                

                colVariableName.Header = LanguageManager.VariableName;
                colName.Header = LanguageManager.lblLabel;
                colControls.Header = LanguageManager.lblControl;
                colItem.Header = LanguageManager.lblitem;
                btnAddRow.Content = LanguageManager.lblAdd;
                btnDeleteRow.Content = LanguageManager.Menu_Delete;
                btnControlOK.Content = LanguageManager.lblOK;
                btnContorlCancel.Content = LanguageManager.lblCancel;

                AddItem.Header = LanguageManager.lblAdd;
                AddItem.Click += (ss, ee) =>
                {
                    AddControl();
                };

                DelItem.Header = LanguageManager.Menu_Delete;
                DelItem.Click += (ss, ee) =>
                {
                    DelControl();
                };

                this.mContextMenu.Items.Add(AddItem);
                this.mContextMenu.Items.Add(DelItem);
                // The delete button starts enabled only when the grid already holds rows.
                CheckDataCount();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Called after Loaded and after the add and delete buttons; the context-menu actions do
        /// not call it.
        /// </summary>
        private void CheckDataCount()
        {
            if (MainDataGrid.Items.Count > 0)
                btnDeleteRow.IsEnabled = true;
            else
                btnDeleteRow.IsEnabled = false;
        }

        private void DelControl()
        {
            List<ControlModel> list = new List<ControlModel>();
            // The selection is copied first, because removing an item from the list also removes
            // it from SelectedItems, which would change the collection while it is being
            // enumerated.
            foreach (ControlModel c in MainDataGrid.SelectedItems)
            {
                list.Add(c);
            }
            foreach (ControlModel c in list)
            {
                _vm.ControlList.Remove(c);
            }
        }

        private void AddControl()
        {
            // Appends an empty row; the label, control kind and variable name are filled in
            // through the grid.
            ControlModel cm = new ControlModel();
            _vm.ControlList.Add(cm);
        }

        private void MainDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<BaseControlModel> modelList = new List<BaseControlModel>();
               
                _top = 10;
                _left = 10;
                // Example: a row with label "Name" and the input box kind puts the label at left
                // 10, moves _left to 10 + label width + 10, then places the text box there and
                // advances by its width + 30. The next row continues from that point.
                foreach (Object item in MainDataGrid.Items)
                {
                    ControlModel cm = item as ControlModel;
                    // A label is created only when the row has label text, and it is placed before
                    // the row's control.
                    if (!string.IsNullOrEmpty(cm.Label))
                    {
                        modelList.Add(Document.CreateControl(typeof(LabelControlModel)));
                        LabelControlModel lcm = modelList.Last() as LabelControlModel;
                        lcm.Text = cm.Label == null ? "" : cm.Label;
                        lcm.Top = _top;
                        lcm.Left = _left;
                        // The name comes from the model's own NameRule, made unique by the
                        // document.
                        lcm.Name = Document.getUniqueControlName(lcm.NameRule);
                        _left = _left + (int)lcm.Width + 10;
                    }
                    // The kind is matched against the localized menu captions, so cm.Control must
                    // hold the display text. A value that matches none of them adds only the
                    // label, if any.
                    if (LanguageManager.Menu_ComboBox == cm.Control)
                    {
                        modelList.Add(Document.CreateControl(typeof(SelectComboBoxModel)));
                        ControlSetting(modelList.Last(), cm);
                    }
                    else if (LanguageManager.Menu_MultiCombo == cm.Control)
                    {
                        modelList.Add(Document.CreateControl(typeof(MultiComboBoxModel)));
                        ControlSetting(modelList.Last(), cm);
                    }
                    else if (LanguageManager.Menu_InputBox == cm.Control)
                    {
                        modelList.Add(Document.CreateControl(typeof(TextBoxExModel)));
                        ControlSetting(modelList.Last(), cm);
                    }
                    else if (LanguageManager.Menu_NumberBox == cm.Control)
                    {
                        modelList.Add(Document.CreateControl(typeof(NumberBoxModel)));
                        ControlSetting(modelList.Last(), cm);
                    }
                    else if (LanguageManager.Menu_MaskTextBox == cm.Control)
                    {
                        modelList.Add(Document.CreateControl(typeof(MaskBoxExModel)));
                        ControlSetting(modelList.Last(), cm);
                    }
                    else if (LanguageManager.Menu_DatePicker == cm.Control)
                    {
                        modelList.Add(Document.CreateControl(typeof(DatePickerModel)));
                        ControlSetting(modelList.Last(), cm);
                    }
                    else if (LanguageManager.Menu_DatePickerBetween == cm.Control)
                    {
                        modelList.Add(Document.CreateControl(typeof(DatePickerBetweenModel)));
                        ControlSetting(modelList.Last(), cm);
                    }
                    else if (LanguageManager.Menu_MDatePicker == cm.Control)
                    {
                        modelList.Add(Document.CreateControl(typeof(MDatePickerModel)));
                        ControlSetting(modelList.Last(), cm);
                    }
                    else if (LanguageManager.Menu_MDatePickerBetween == cm.Control)
                    {
                        modelList.Add(Document.CreateControl(typeof(MDatePickerBetweenModel)));
                        ControlSetting(modelList.Last(), cm);
                    }
                    else if (LanguageManager.Menu_RadioButton == cm.Control)
                    {
                        // Example: Item "A,B,C" gives three radio buttons with texts A, B and C.
                        // All share one new group name, so they behave as one group. Each goes
                        // through ControlSetting, so each advances _left and gets its own unique
                        // name from the same base. An empty piece, as in "A,,B", gives a button
                        // with empty text.
                        if (!string.IsNullOrEmpty(cm.Item))
                        {
                            var items = cm.Item.Split(',');
                            string gn = Utility.getUniqueKey("rb");
                            foreach (var i in items)
                            {
                                modelList.Add(Document.CreateControl(typeof(RadioButtonModel)));
                                ControlSetting(modelList.Last(), cm);
                                RadioButtonModel rm = modelList.Last() as RadioButtonModel;
                                rm.Text = string.IsNullOrEmpty(i) ? "" : i;
                                rm.GroupName = gn;
                            }
                        }
                        else
                        {
                            modelList.Add(Document.CreateControl(typeof(RadioButtonModel)));
                            ControlSetting(modelList.Last(), cm);
                        }
                    }
                    else if (LanguageManager.Menu_CheckBox == cm.Control)
                    {
                        // Same splitting as radio buttons, one check box per piece. No group name
                        // is assigned, so each box is independent, though all link to the same
                        // cell.
                        if (!string.IsNullOrEmpty(cm.Item))
                        {
                            var items = cm.Item.Split(',');
                            string gn = Utility.getUniqueKey("rb");
                            foreach (var i in items)
                            {
                                modelList.Add(Document.CreateControl(typeof(CheckBoxModel)));
                                ControlSetting(modelList.Last(), cm);
                                CheckBoxModel rm = modelList.Last() as CheckBoxModel;
                                rm.Text = string.IsNullOrEmpty(i) ? "" : i;
                            }
                        }
                        else
                        {
                            modelList.Add(Document.CreateControl(typeof(CheckBoxModel)));
                            ControlSetting(modelList.Last(), cm);
                        }
                    }

                }
                // The new models are selected in the active sheet in design mode, and its property
                // window is shown.
                Document.ActiveSheet.IsDesignMode = true;
                Document.ActiveSheet.WorkSheetView.Selection.Select(modelList);
                WorkSheetUI wsUI = Document.ActiveSheet.WorkSheetView as WorkSheetUI;
                wsUI.ShowViewerPropertyWindow(null);

                // Reached only when no exception occurred; otherwise the error is logged and the
                // dialog stays open.
                this.Close();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Places the model at the cursor and advances _left by its width + 30, a wider gap than
        /// the 10 used after labels. The name is the stripped variable name, or NameRule when none
        /// is given, made unique by the document. Models that support a linked cell get the
        /// stripped variable name, which is empty or null when the row has none.
        /// </summary>
        private void ControlSetting(BaseControlModel bcm, ControlModel cm)
        {
            try
            {
                bcm.Left = _left;
                _left = _left + (int)bcm.Width + 30;
                bcm.Top = _top;
                var name = string.IsNullOrEmpty(cm.VariableName) ? bcm.NameRule : GetVariableName(cm.VariableName);
                bcm.Name = Document.getUniqueControlName(name);
                if (bcm is ILinkedCellSupport)
                {
                    (bcm as ILinkedCellSupport).LinkedCell = GetVariableName(cm.VariableName);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Null or empty input is returned unchanged. Example: ":%CUST%" becomes "CUST" because the
        /// leading colon is dropped and every '%' removed. "CUST" and "%A%" stay as they are
        /// because they lack the leading colon.
        /// </summary>
        private static string GetVariableName(string value)
        {
            string result = value;
            if (!string.IsNullOrEmpty(value))
            {
                if (value[0] == ':')
                {
                    result = value.Substring(1).Replace("%", "");
                }

            }
            return result;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {

            // Closes without creating any controls.
            this.Close();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Adds a row, then refreshes the delete button's enabled state.
            AddControl();
            CheckDataCount();
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {

            try
            {
                // The host application is reached late-bound through dynamic. Its Version string
                // is parsed with the invariant culture so the decimal point is read the same under
                // any locale.
                dynamic appVsto = Document.WorkBookView.ControlHost.getApplication();
                int hWnd;
                if (15 <= Convert.ToDouble(appVsto.Version, System.Globalization.CultureInfo.InvariantCulture))  // Excel 2013 has a different hWnd order
                    hWnd = (int)appVsto.ActiveWindow.Hwnd;
                else
                    hWnd = (int)appVsto.Hwnd;

                WindowInteropHelper wih = new WindowInteropHelper(this);
                // Setting GWL_HWNDPARENT makes the host window the owner, so the dialog stays
                // above it.
                WinAPI.SetWindowLong(wih.Handle, WinAPI.GWL_HWNDPARENT, (UInt32)hWnd);

                WinAPI.Win32Rect TEST = new WinAPI.Win32Rect();
                WinAPI.GetWindowRect((IntPtr)hWnd, ref TEST);

                // Centring example: host Left 100 and Width 1200 with a 600-wide dialog gives 100
                // + (1200 - 600) / 2 = 400.
                int left = TEST.Left + ((TEST.Width - (int)this.Width) / 2);
                int top = TEST.Top + ((TEST.Height - (int)this.Height) / 2);

                this.Left = left;
                this.Top = top;
            }
            catch (Exception ex)
            {
                // On failure the dialog is shown unowned at its default position.
                MTXTrace.WriteLog(LogManager.ModuleName,MTXTrace.enDebugType.Error, ex.ToString());
            }

        }

        private void DelButton_Click(object sender, RoutedEventArgs e)
        {
            // Removes the selected rows, then disables the delete button if none remain.
            DelControl();
            CheckDataCount();
        }

    }
}
