/*
 * A WPF control around a combo box, SelectCombo, whose drop-down holds a text box, txtContent,
 * with one entry per line. If that text box is blank when the drop-down opens, or the search
 * button is clicked, a file dialog loads a .txt or .csv file into it. Closing the drop-down joins
 * the non-empty lines with semicolons into strSelectedItem, shows the first line after "(+)" on
 * the toggle button, and calls evtSelectionChanged. SetSelectItem and GetSelectItem write and read
 * that same string. In designer mode, opening enters a nested dispatcher frame held in
 * mDesignerFrame, and only the close handler ends it. The remaining methods style template parts
 * that GetControl finds, and thumb handlers resize the popup.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.ZENRELIO.Core.Util;
using Microsoft.Win32;
using System.IO;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Web;
using IXRIRIA.MATRIX.MultiLanguagePack;
using MCV.Common;
using MCV.Model;

namespace MCV.Controls.UserControls
{
    /// <summary>
    /// Interaction logic for PickList.xaml
    /// </summary>
    public partial class PickList : UserControl
    {
        ObservableCollection<PickListItem> _nodeList;

        /// <summary>
        /// Must be assigned before the drop-down opens or closes, because both handlers call
        /// GetMatrixDesingerMode on it.
        /// </summary>
        public PickListModel BaseModel {get;set;}

        //Combobox 選択内容
        public string strSelectedItem { get; set; }

        /// <summary>
        /// Set by the search button so that OpenFile shows the dialog even when the text box
        /// already has content; OpenFile clears it again on its normal paths.
        /// </summary>
        private bool FileOpenFlag = false;

        /// <summary>
        /// Non-null only while a designer-mode nested frame is running; the close handler stops
        /// that frame and resets this field to null.
        /// </summary>
        private DispatcherFrame mDesignerFrame = null;

        /// <summary>
        /// Receives the semicolon-joined selection after a file load, or after the drop-down closes
        /// with text in it.
        /// </summary>
        public PickListModel.evtPickLisSelectionChanged evtSelectionChanged = null;
        /// <summary>
        /// When set, the Loaded handler widens the popup and then calls this; when null, Loaded
        /// does nothing.
        /// </summary>
        public PickListModel.evtPickListPopupInit ControlLoaded = null;

        /// <summary>
        /// Used by OnPreviewGotKeyboardFocus to activate the window that hosts a newly focused text
        /// box.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SetActiveWindow(IntPtr hWnd);

        public PickList()
        {
            InitializeComponent();

            _nodeList = new ObservableCollection<PickListItem>();
        }

        /// <summary>
        /// Casts the sender and returns; a change triggers no further work here.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (PickList)d;
            if (control == null) return;
        }

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (PickList)d;
            if (control == null) return;
        }

        /// <summary>
        /// Popup開いたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                //Popup表示
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.T_MTXTRACE_DETAIL, "PickList DropDownOpen");
                // A read-only control shuts the drop-down again at once and skips the file dialog.
                if (SelectCombo.IsReadOnly)
                {
                    SelectCombo.IsDropDownOpen = false;
                    return;
                }
                // Shows the file dialog only when the text box is blank or FileOpenFlag is set; it
                // always refreshes the line count first.
                OpenFile();

                //ポップアップするイベントをキューに入れれ、アプリケーションが残りの操作を終えた後、そのイベントを処理する
                Dispatcher.BeginInvoke(
                   new Action(delegate
                    {
                        // Queued so it runs after the popup has opened and its template parts
                        // exist. In designer mode it then enters a nested dispatcher frame that
                        // lasts until SelectCombo_DropDownClosed ends that frame.
                        TextBox txtContent;
                        // The template part is looked up inside the delegate, because it runs
                        // after the popup has opened.
                        txtContent = (TextBox)GetControl("txtContent");
                        txtContent.Focus();
                        // Starting the selection at the end of the text puts the caret after the
                        // last character, with nothing selected.
                        txtContent.Select(txtContent.Text.Length, txtContent.Text.Length);
                        //Mattrix Designerモードの場合
                        if (BaseModel.GetMatrixDesingerMode())
                        {
                            //リストを表示中, ValueでDisplayを保持する。
                            mDesignerFrame = new DispatcherFrame();
                            // PushFrame does not return while the frame runs, but the nested loop
                            // keeps processing input and rendering, so the user can still work
                            // with the list.
                            System.Windows.Threading.Dispatcher.PushFrame(mDesignerFrame);
                        }
                    }
                ));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown; only those raised before BeginInvoke
                // returns reach this catch, because the queued delegate runs later.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.T_MTXTRACE_ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// DropDownMouseLeftButtonDownイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectCombo_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox txtContent;
            txtContent = (TextBox)GetControl("txtContent");
            // Returns when the template part cannot be found, for example before the template is
            // applied.
            if (txtContent == null) return;

                // Whitespace-only text counts as empty; opening the drop-down then leads
                // DropDownOpened into OpenFile, which shows the file dialog.
                if (txtContent.Text.Trim() == "")
                {
                    SelectCombo.IsDropDownOpen = true;
                }
        }
        
        /// <summary>
        /// Popup閉じたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectCombo_DropDownClosed(object sender, EventArgs e)
        {

            //Popup閉じる
            try
            {
                TextBox txtContent;
                txtContent = (TextBox)GetControl("txtContent");
                if (txtContent == null) return;

                // An empty text box clears both the toggle label and strSelectedItem;
                // evtSelectionChanged is not called in this branch.
                if (string.IsNullOrEmpty(txtContent.Text))
                {
                    ContentControl toggle = (ContentControl)GetControl("ToggleButton");
                    if (toggle == null) return;
                    TextBlock txtSelect = (TextBlock)toggle.Template.FindName("txtSelect", toggle);

                    txtSelect.Text = string.Empty;
                    strSelectedItem = string.Empty;
                }
                else
                {
                    //検索をクリアしたい場合
                    TextBox txSearch = (TextBox)GetControl("txSearch");

                    //更改默认文本框的默认值"(+)"
                    //Text="(+)Item1"txtSelect
                    ContentControl toggle = (ContentControl)GetControl("ToggleButton");
                    if (toggle == null) return;

                    TextBlock txtSelect = (TextBlock)toggle.Template.FindName("txtSelect", toggle);
                    // Splits on CRLF or LF and drops empty entries, so "a\r\n\r\nb\n" gives ["a",
                    // "b"]; lines holding only spaces are kept.
                    string[] split = txtContent.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None).Where(s => s != string.Empty).ToArray();
                    if (split.Length != 0 && split[0] != "")
                        txtSelect.Text = "(+)" + split[0];

                    //リストのアイテムを取得(改行区文字切)
                    strSelectedItem = string.Empty;

                    // Joins the entries with semicolons: ["a", "b"] becomes "a;b;", and the
                    // trailing separator is then trimmed.
                    foreach (string strItemName in split)
                    {
                        strSelectedItem = strSelectedItem + strItemName + ";";
                    }
                    // TrimEnd removes every trailing semicolon, including any that belong to the
                    // last line's own text, so a last line "x;" ends as "x".
                    strSelectedItem = strSelectedItem.TrimEnd(';');
                    if (evtSelectionChanged != null)
                    {
                        strSelectedItem = strSelectedItem == ";" ? "" : strSelectedItem;
                        // The handler receives the same string that GetSelectItem will return, for
                        // example "a;b".
                        evtSelectionChanged(strSelectedItem);
                    }
                }
                //リストを閉じます, ValueでDisplayを保持する。
                if (BaseModel.GetMatrixDesingerMode() && mDesignerFrame != null)
                {
                    // Setting Continue to false makes the PushFrame call in DropDownOpened return;
                    // resetting the field keeps a later close from acting on the same frame.
                    mDesignerFrame.Continue = false;
                    mDesignerFrame = null;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.T_MTXTRACE_ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// テキストファイルリンクを処理します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FileOpenFlag = true;
            OpenFile();
        }

        /// <summary>
        ///  系统使用的代码页
        /// </summary>
        /// <returns></returns>
        private int GetWindowsACP()
        {
            // Stays -1 when the registry key or the ACP value is missing.
            int result = -1;
            RegistryKey rsg = Registry.LocalMachine;
            // Opened read-only; ACP holds the system ANSI code page number, used to decode files
            // that have no byte order mark.
            rsg = rsg.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Nls\CodePage", false);
            if (rsg != null)
            {
                object objResultSet = rsg.GetValue("ACP");
                if (objResultSet != null)
                {
                    result = Convert.ToInt32(objResultSet);
                }
            }
            return result;
        }

        ///// 文本文件类型声明
        ////UTF7 : 2B 2F 76
        //UTF8 : EF BB BF
        //Unicode : FF FE
        //BigEndianUnicode : FE FF
        //UTF32 : 00 00 FE FF
        //ANSI : 无格式
        private string GetFileEncodeToFile(string strFilePath)
        {
            // Returns one of the names "UTF7", "UTF8", "Unicode", "BigEndianUnicode", "UTF32" or
            // "ANSI", chosen from the file's first bytes.
            string result = string.Empty;
            byte[] fileHead = new byte[4];
            //source 为fs读取创建
            FileStream sourceSteam = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
            if (sourceSteam != null)
            {
                // A file shorter than four bytes leaves the remaining bytes at zero, so an empty
                // file reads as 00 00 00 00 and falls through to "ANSI".
                sourceSteam.Read(fileHead, 0, 4);
                sourceSteam.Close();
            }
         
            // The tests run in order and the first match wins; "ANSI" means no recognised mark was
            // found.
            if (fileHead[0] == 0x2b && fileHead[1] == 0x2f && fileHead[2] == 0x76)
                result = "UTF7";
            else if (fileHead[0] == 0xef && fileHead[1] == 0xbb && fileHead[2] == 0xbf)
                result = "UTF8";
            else if (fileHead[0] == 0xff && fileHead[1] == 0xfe)
                result = "Unicode";
            else if (fileHead[0] == 0xfe && fileHead[1] == 0xff)
                result = "BigEndianUnicode";
            else if (fileHead[0] == 0x00 && fileHead[1] == 0x00 && fileHead[2] == 0xfe && fileHead[3] == 0xff)
                result = "UTF32";
            else
                result = "ANSI";
            return result;
        }

        /// <summary>
        /// OpenFile
        /// </summary>
        private void OpenFile()
        {
            TextBox txtContent;
            txtContent = (TextBox)GetControl("txtContent");
            // Empty lines are counted too, and an empty text still gives one entry, so "a\nb\n"
            // shows a count of 3 and "" shows 1.
            string[] split = txtContent.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

            Label lblCount;
            lblCount = (Label)GetControl("lblCount");
            // The count reflects the text as it was on entry, before any file is loaded below.
            lblCount.Content = string.Format("{0}({1})", LanguageManager.MSG_ListAll, split.Length);

            // The dialog appears only for a blank text box or when the search button forced it.
            if (txtContent.Text.Trim() == "" || FileOpenFlag)
            {
                System.Windows.Forms.OpenFileDialog myOFD = new System.Windows.Forms.OpenFileDialog();
                myOFD.Filter = string.Format("{0}(*.txt, *csv)|*.txt;*.csv", LanguageManager.MSG_TextFile);
                
                if (myOFD.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string strContent = string.Empty;
                    // A file without a byte order mark is decoded with the system ANSI code page;
                    // every other result is read with File.ReadAllText's own encoding detection.
                    if (string.Compare(GetFileEncodeToFile(myOFD.FileName), "ANSI", true) == 0)
                    {
                        int nACP = GetWindowsACP();
                        strContent = System.IO.File.ReadAllText(myOFD.FileName, Encoding.GetEncoding(nACP));
                    }
                    else
                    {
                        strContent = File.ReadAllText(myOFD.FileName);
                    }

                    txtContent.Text = strContent;

                    //テキストを表示するを選択ボタンに改行します。
                    string[] fileLines = txtContent.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                    if (fileLines.Length != 0)
                    {
                        ContentControl toggle = (ContentControl)GetControl("ToggleButton");
                        if (toggle == null) return;

                        TextBlock txtSelect = (TextBlock)toggle.Template.FindName("txtSelect", toggle);
                        // The label shows the file's first line even when that line is empty.
                        txtSelect.Text = "(+)" + fileLines[0];

                        //リストのアイテムを取得(改行区文字切)
                        strSelectedItem = string.Empty;

                        foreach (string strItemName in fileLines)
                        {
                            strSelectedItem = strSelectedItem + strItemName + ";";
                        }
                        strSelectedItem = strSelectedItem.TrimEnd(';');
                        if (evtSelectionChanged != null)
                        {
                            strSelectedItem = strSelectedItem == ";" ? "" : strSelectedItem;
                            evtSelectionChanged(strSelectedItem);
                        }
                    }

                    //検索からポップアップ(onDropDown())のオープンも適用されています。
                    FileOpenFlag = false;

                    // Queued so that the drop-down reopens after the dialog and the current event
                    // handling have finished.
                    Dispatcher.BeginInvoke(
                        new Action(delegate
                        {
                            SelectCombo.IsDropDownOpen = true;
                        }
                    ));
                }
            }

            MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.T_MTXTRACE_DETAIL, "[PickList.xaml.cs] Call OpenFile()" + SelectCombo.IsDropDownOpen.ToString());

            // Also cleared when the dialog was not shown or was cancelled.
            FileOpenFlag = false;
            
        }

        /// <summary>
        /// コントロールテンプレートから指定された名の FrameworkElement（ な場合は null）見つかってコントロール テンプレートを取得します。
        /// </summary>
        /// <param name="strName">コントロールの名前</param>
        /// <returns>FrameworkElement</returns>
        public object GetControl(string strName)
        {
            // Looks in the combo box's template; callers cast the result directly and check for
            // null when the part may be missing.
            return SelectCombo.Template.FindName(strName, SelectCombo);
        }

        /// <summary>
        /// KeyDownハンドル
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Popup_KeyDown(object sender, KeyEventArgs e)
        {
            //Return無効
            if (e.Key == Key.Return)
            {
                // Marking Return as handled stops it from being routed to later handlers.
                e.Handled = true;
            }

        }

        /// <summary>
        /// InitializedContorolイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Popup_Initialized_1(object sender, EventArgs e)
        {
        
        }

        /// <summary>
        /// When keyboard focus moves to any text box, this activates the Win32 window that hosts
        /// it, so that typed input reaches that window.
        /// </summary>
        private static void OnPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBoxBase = e.NewFocus as TextBoxBase;
            if (textBoxBase != null)
            {
                // Popup content is hosted in its own HwndSource, so this handle can differ from
                // the main window's handle.
                var source = PresentationSource.FromVisual(textBoxBase) as HwndSource;
                if (source != null)
                {
                    SetActiveWindow(source.Handle);
                }
            }
        }

        /// <summary>
        /// Combobox選択内容、セーブ用
        /// </summary>
        /// <param name="value"></param>
        public void SetSelectItem(string value)
        {
            try
            {
                // For "a;b" the label shows "(+)a" and the text box gets "a\nb"; a null value
                // throws here, and the catch logs it.
                string[] split = value.Split(';');
                //select items
                ContentControl toggle = (ContentControl)GetControl("ToggleButton");
                if (toggle == null) return;

                TextBlock txtSelect = (TextBlock)toggle.Template.FindName("txtSelect", toggle);
                // An empty value leaves the label as it was but still stores "" and clears the
                // text box.
                if (value.Length > 0) txtSelect.Text = "(+)" + split[0];
                // Stored before the text box lookup, so the value is kept even when txtContent
                // cannot be found.
                strSelectedItem = value;

                TextBox txtContent;
                txtContent = (TextBox)GetControl("txtContent");
                if (txtContent == null) return;
                // Turning semicolons back into newlines lets the close handler split out the same
                // entries again.
                txtContent.Text = value.Replace(";", "\n");
            }
            catch (Exception ex)  { MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.T_MTXTRACE_ERROR, ex.ToString()); }
        }
        /// <summary>
        /// Combobox選択内容、セーブ用
        /// </summary>
        /// <returns></returns>
        public string GetSelectItem()
        {
            // Null until a selection is closed, a file is loaded or SetSelectItem runs.
            return strSelectedItem;
        }


        /// <summary>
        /// underlineを表します。
        /// </summary>
        public bool UnderLine { get; set; }
        /// <summary>
        /// entline
        /// </summary>
        public bool StrikeLine { get; set; }

        /// <summary>
        /// font setting
        /// </summary>
        /// <param name="style"></param>
        public void setFontStyle(FontStyleEx style)
        {
            // A null style is ignored and leaves every font setting as it was.
            if (style != null)
            {
                this.FontWeight = style.FontWeight;
                this.FontFamily = style.FontFamily;
                this.FontSize = style.FontSize;
                this.FontStyle = style.FontStyle;

                TextDecorationCollection myTextDecorations = new TextDecorationCollection();
                if (style.StrikeLine) myTextDecorations.Add(TextDecorations.Strikethrough);
                if (style.UnderLine) myTextDecorations.Add(TextDecorations.Underline);

                // The flags are copied onto the UnderLine and StrikeLine properties.
                UnderLine = style.UnderLine;
                StrikeLine = style.StrikeLine;

                // A new brush is built from the style's colour.
                this.Foreground = new SolidColorBrush(style.Color.Color);
            }
        }

        /// <summary>
        /// setting Border
        /// </summary>
        /// <param name="col"></param>
        /// <param name="thickness"></param>
        public void setBorderStyle(Brush color, Thickness thickness)
        {
            // Any exception is swallowed, and the border is left as it was.
            try
            {
                ContentControl toggle = (ContentControl)GetControl("ToggleButton");
                if (toggle == null) return;

                // The border part sits in the toggle button's own template, not in the combo box's
                // template.
                Border border = (Border)toggle.Template.FindName("Border", toggle);
                if (border != null)
                {
                    border.BorderBrush = color;
                    border.BorderThickness = thickness;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 设置背景色
        /// </summary>
        /// <param name="color"></param>
        public void setBackGround(Brush color)
        {
            try
            {
                ContentControl toggle = (ContentControl)GetControl("ToggleButton");
                if (toggle == null) return;

                Border border   = (Border)toggle.Template.FindName("Border", toggle);
                Border bdCompon = (Border)toggle.Template.FindName("BorderComp", toggle);

                // Both parts must be found; otherwise neither background changes.
                if ((border != null) && (bdCompon != null))
                {
                    border.Background = color;
                    bdCompon.Background = color;
                }
            }
            catch
            { }
        }
        
        /// <summary>
        /// キャンバス上でこの要素を描画や、配置の水平方向と垂直方向を設定
        /// </summary>
        /// <param name="horizon"></param>
        /// <param name="vertical"></param>
        public void setAlignmentUpdated(HorizontalAlignment horizon,VerticalAlignment vertical)
        {
            // The alignment is applied to both the closed-state label and the drop-down text box.
            ContentControl toggle = (ContentControl)GetControl("ToggleButton");
            if (toggle != null)
            {
                TextBlock txtSelect = (TextBlock)toggle.Template.FindName("txtSelect", toggle);
                txtSelect.HorizontalAlignment = horizon;
                txtSelect.VerticalAlignment = vertical;

                TextBox txtContent = (TextBox)GetControl("txtContent");
                txtContent.HorizontalContentAlignment = horizon;
                txtContent.VerticalContentAlignment = vertical;
            }

        }

        /// <summary>
        /// マウスコントローラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Thumb_MouseEnter_1(object sender, MouseEventArgs e)
        {
            Thumb thumb = (Thumb)sender;
            // Shows the diagonal resize cursor while the pointer is over the thumb.
            thumb.Cursor = Cursors.SizeNWSE;
        }

        /// <summary>
        /// ドラッグ開始イベントハンドル
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onDragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb thumb = (Thumb)sender;
            // Also sets the cursor here, so it stays diagonal during a drag even without a prior
            // MouseEnter.
            thumb.Cursor = Cursors.SizeNWSE;
        }

        /// <summary>
        /// ドラッグ中イベントハンドル
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onDragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thumb = (Thumb)sender;
            // Expects the thumb to sit in a Grid that is the direct child of the Popup.
            Grid parentGrid = thumb.Parent as Grid;
            Popup parentPopup = parentGrid.Parent as Popup;

            // A 300x200 popup dragged by +20 horizontally and -50 vertically becomes 320x150.
            double newHeight = parentPopup.Height + e.VerticalChange;
            double newWidth = parentPopup.Width + e.HorizontalChange;

            // A drag that would make either size negative is ignored as a whole; an unset (NaN)
            // Width or Height also fails this test, so no resize happens.
            if (newWidth >= 0 && newHeight >= 0)
            {
                parentPopup.Width = newWidth;
                parentPopup.Height = newHeight;
            }
        }

        /// <summary>
        /// ドラッグ終了イベントハンドル
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onDragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb thumb = (Thumb)sender;
            // A null cursor restores the inherited cursor.
            thumb.Cursor = null;
        }

        /// <summary>
        /// ロード イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (ControlLoaded != null)
            {
                try
                {
                    Popup popup = (Popup)GetControl("ComboBoxPopup");
                    // The popup is made 1.5 times the combo's rendered width, so 200 becomes 300;
                    // a failure here is ignored and ControlLoaded is still called.
                    popup.Width = SelectCombo.RenderSize.Width * 1.5;
                }
                catch { }

                ControlLoaded();
            }
        }
    }
}
