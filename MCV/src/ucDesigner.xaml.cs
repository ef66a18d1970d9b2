/*
 * Hosts a form designer. The user picks input controls from menus, places them on the worksheets
 * of a shared document model, and edits them through a floating property window. The constructor
 * subscribes to the model's selection, sheet-activation, mode-change and show-property events.
 * Those handlers send the current selection or sheet to the property window and recompute whether
 * the control-add menu is enabled. When no property window is open, the selection to show is held
 * in two mutually exclusive pending fields and replayed once the window is created. File commands
 * read and write the model's XML through file dialogs or hand the save to the host through
 * OnDocumentSave, and OnClose lets the host close the designer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MCV.UI;
using MultiLanguagePack = IXRIRIA.MATRIX.MultiLanguagePack;

namespace MCV
{
    /// <summary>
    /// MCViewer Designer User Control
    /// </summary>
    public partial class ucDesigner : UserControl
    {
        /// <summary>
        /// Sets the language before InitializeComponent, then wires the four model events, switches
        /// to design mode and sets the menu state. The event handlers are attached before
        /// DesignModeChange, so a mode-change event the model raises at that point is already
        /// handled. Any exception is only logged, which can leave the control partly initialized
        /// instead of failing in the host.
        /// </summary>
        public ucDesigner()
        {
            try
            {
                MultiLanguagePack.LanguageManager.SetLanguage(Model.OptionSetting.LanguageCode);
                InitializeComponent();

                WorkBook.Model.OnSelectionChanged += new EventHandler<Model.SelectionChangeEventArgs>(Model_OnSelectionChanged);
                WorkBook.Model.OnWorkSheetActivate += new EventHandler<Model.WorkSheetActivateArgs>(Model_OnWorkSheetActivate);
                WorkBook.Model.OnDocumentModeChanged += new EventHandler<Model.DocumentModeChangeArgs>(Model_OnDocumentModeChanged);
                WorkBook.Model.OnShowPropertyWindow += new EventHandler<EventArgs>(Model_OnShowPropertyWindow);
                DesignModeChange(true);

                updateMenuEnabled();

                // Localized headers and tooltips are applied on Loaded rather than here, and
                // Designer_Loaded guards itself so this happens only once.
                Loaded += new RoutedEventHandler(Designer_Loaded);

                // Runs after updateMenuEnabled and checks only the sheet count, so this call sets
                // the final enabled state of mControls at construction.
                CheckConditionControls();
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        /// <summary>컨트롤을 추가할 수 있는 조건인지 체크</summary>
        private void CheckConditionControls()
        {
            // Enables the control-add menu exactly when the model holds at least one worksheet.
            // Unlike updateMenuEnabled it ignores design mode, so whichever of the two runs last
            // decides mControls.IsEnabled.
            try
            {
                if (WorkBook.Model.WorkSheets.Count == 0)
                    mControls.IsEnabled = false;
                else
                    mControls.IsEnabled = true;
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        /// <summary>Owner Window Reference</summary>
        public int OwnerHandle { get; set; }
        /// <summary>Designerから呼び出される</summary>
        private void Model_OnShowPropertyWindow(object sender, EventArgs e)
        {
            // Lets the model request the property window; this takes the same path as a direct
            // call to ShowPropertyWindow.
            ShowPropertyWindow();
        }

        private PropertyWindow mPropertyWin = null;
        /// <summary>
        /// At most one property window exists at a time. The field is non-null while the window is
        /// open and its Closed handler sets it back to null, so the next ShowPropertyWindow builds
        /// a new window instead of reusing a closed one.
        /// </summary>
        private PropertyWPFWindow mPropertyWPF = null;
        public PropertyWPFWindow PropertyWPFWindow { get { return mPropertyWPF; } }
        public PropertyWindow PropertyWindow { get { return mPropertyWin; } }

        /// <summary>
        /// PropertyWindowを開く
        /// </summary>
        public void ShowPropertyWindow()
        {
            try
            {
                // Builds the window the first time it is needed. If a window is already open, it
                // is only brought to the front and focused.
                if (this.mPropertyWPF == null)
                {
                    this.mPropertyWPF = new PropertyWPFWindow();
                    mPropertyWPF.Topmost = true;
                    // A selection made inside the property host is pushed back to the document and
                    // to the active sheet view, so the design surface follows what is picked in
                    // the property grid.
                    mPropertyWPF.hostProp.OnSelectedChange += (s, e) =>
                    {
                        Document.NotifyOnSelectionChanged(e);
                        Document.ActiveSheet.WorkSheetView.Select(e.SelectedItems);
                    };
                    
                    // Only the codes "jp" and "ja" get this title; every other language keeps the
                    // title from the window's own definition.
                    if (MCV.Model.OptionSetting.LanguageCode == "jp" || MCV.Model.OptionSetting.LanguageCode == "ja")
                    {
                        mPropertyWPF.Title = "プロパティ";
                    }

                    mPropertyWPF.Show();
                    // WindowInteropHelper.Handle is zero until the window has been shown, so the
                    // handle is read only after Show and then stored in the model.
                    WorkBook.Model.PropertyWindowHandle = new System.Windows.Interop.WindowInteropHelper(mPropertyWPF).Handle;
                    // Clearing the field on close makes the null check above recreate the window
                    // next time, and the new window gets fresh handlers.
                    mPropertyWPF.Closed += (sender, e) =>
                    {
                        this.mPropertyWPF = null;
                    };
                    // The two pending setters clear each other, so at most one of these branches
                    // does anything. The pending value is not cleared after the replay, so
                    // reopening the window later replays it again.
                    if (mPropertieObject != null)
                    {
                        setPropertieObject(this.mPropertieObject);
                    }
                    if (mPropertieObjects != null)
                    {
                        setPropertieObject(this.mPropertieObjects);
                    }
                }
                else
                {
                    // Reached when the window already exists; no new window is created and no
                    // handler is added twice.
                    mPropertyWPF.Activate();
                    mPropertyWPF.Focus();
                }

            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        /// <summary>
        /// Holds the selection to show while no property window is open. A single object is usually
        /// a sheet and an array is a control selection.
        /// </summary>
        private object mPropertieObject = null;
        private object[] mPropertieObjects = null;

        private object PropertieObject
        {
            set
            {
                // Assigning a single object drops any pending array, so a replay never shows an
                // older multi-selection.
                mPropertieObjects = null;
                mPropertieObject = value; }
        }

        private object[] PropertieObjects
        {
            set
            {
                // Assigning an array drops any pending single object, for the same reason.
                mPropertieObject = null;
                mPropertieObjects = value; }
        }

        /// <summary>
        /// PropertyWindowにGridオブジェクトをセット
        /// </summary>
        /// <param name="value"></param>
        public void setPropertieObject(object value)
        {
            // With a window open, the control list is refreshed on every call so it includes
            // controls added since the window opened, and then the selection is set. Without a
            // window, the value is only stored for ShowPropertyWindow to replay.
            if (mPropertyWPF != null)
            {
                mPropertyWPF.hostProp.ControlList = Document.Controls;
                mPropertyWPF.hostProp.SelectedObject = value;
            }
            else
            {
                PropertieObject = value;
            }
        }
        /// <summary>
        /// Array overload used for multi-selections from the model's selection event; it follows
        /// the same open-or-store rule as the public single-object overload.
        /// </summary>
        private void setPropertieObject(object[] value)
        {
            if (mPropertyWPF != null)
            {
                mPropertyWPF.hostProp.ControlList = Document.Controls;
                mPropertyWPF.hostProp.SelectedObjects = value;
            }
            else
            {
                PropertieObjects = value;
            }
        }

        /// <summary>Designer Loaded</summary>
        private bool _loaded = false;
        /// <summary>
        /// WPF can raise Loaded more than once, for example when the control is removed from a
        /// visual tree and added again. The _loaded flag keeps localization to the first time.
        /// </summary>
        private void Designer_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_loaded) return;
                _loaded = true;
                // The menu headers, tooltips and buttons below are read after this call, so they
                // come from the same configured language code used in the constructor.
                MultiLanguagePack.LanguageManager.SetLanguage(Model.OptionSetting.LanguageCode);
                initLocalization();

                // The confirm, delete-all and cancel buttons take their texts from the language
                // manager here, so they match the menus set up in initLocalization.
                btnConfirm.Content = MultiLanguagePack.LanguageManager.lblOK;
                btnDelete.Content = MultiLanguagePack.LanguageManager.MSG_DeleteAll;
                btnClose.Content = MultiLanguagePack.LanguageManager.lblCancel;
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }


        /// <summary>init Localization</summary>
        private void initLocalization()
        {
            // Copies the language manager's current strings into the menus. Submenu items get a
            // Header and toolbar icons get a ToolTip. This must follow SetLanguage for the texts
            // to match the configured code.
            try
            {
                mDatePicker.Header = MultiLanguagePack.LanguageManager.Menu_DatePicker;
                mDatePickerBetween.Header = MultiLanguagePack.LanguageManager.Menu_DatePickerBetween;
                mMDatePicker.Header = MultiLanguagePack.LanguageManager.Menu_MDatePicker;
                mMDatePickerBetween.Header = MultiLanguagePack.LanguageManager.Menu_MDatePickerBetween;
                wMDatePicker.Header = MultiLanguagePack.LanguageManager.Menu_WDatePicker;
                wMDatePickerBetween.Header = MultiLanguagePack.LanguageManager.Menu_WDatePickerBeetWeen;

                mTextBox.Header = MultiLanguagePack.LanguageManager.Menu_TextBox;
                mNumberBox.Header = MultiLanguagePack.LanguageManager.Menu_NumberBox;
                mMaskTextBox.Header = MultiLanguagePack.LanguageManager.Menu_MaskTextBox;
                mSelectBox.Header = MultiLanguagePack.LanguageManager.Menu_ComboBox;
                mMultiComboBox.Header = MultiLanguagePack.LanguageManager.Menu_MultiCombo;
                mTreeComboBox.Header = MultiLanguagePack.LanguageManager.Menu_TreeCombo;
                mPickList.Header = MultiLanguagePack.LanguageManager.Menu_PickList;

                mLabel.ToolTip = MultiLanguagePack.LanguageManager.Menu_Label;
                mInputBox.ToolTip = MultiLanguagePack.LanguageManager.Menu_InputBox;
                mComboMenu.ToolTip = MultiLanguagePack.LanguageManager.Menu_ComboBox;
                mCalendar.ToolTip = MultiLanguagePack.LanguageManager.Menu_Calendar;
                mButton.ToolTip = MultiLanguagePack.LanguageManager.Menu_Button;
                mCheckBox.ToolTip = MultiLanguagePack.LanguageManager.Menu_CheckBox;
                mRadioButton.ToolTip = MultiLanguagePack.LanguageManager.Menu_RadioButton;
                mImage.ToolTip = MultiLanguagePack.LanguageManager.Menu_Image;

                mUndo.ToolTip = MultiLanguagePack.LanguageManager.Menu_Undo;
                mRedo.ToolTip = MultiLanguagePack.LanguageManager.Menu_Redo;
                mCopy.ToolTip = MultiLanguagePack.LanguageManager.lblCopy;
                mCut.ToolTip = MultiLanguagePack.LanguageManager.qemiCut;
                mPaste.ToolTip = MultiLanguagePack.LanguageManager.lblPaste;
                mDelete.ToolTip = MultiLanguagePack.LanguageManager.Menu_Delete;
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        /// <summary>画面Mode(デザイン/実行) Event</summary>
        private void Model_OnDocumentModeChanged(object sender, Model.DocumentModeChangeArgs e)
        {
            try
            {
                // A switch between design and view mode only changes which menus are usable; the
                // property window keeps whatever it shows.
                updateMenuEnabled();
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        /// <summary>Sheet活性Event</summary>
        private void Model_OnWorkSheetActivate(object sender, Model.WorkSheetActivateArgs e)
        {
            try
            {
                // Only in design mode does the newly activated sheet replace the property window's
                // object; in view mode the window keeps its current object.
                if (WorkBook.Model.IsDesignMode)
                {
                    setPropertieObject(e.Sheet);
                }
                // Runs in both modes because the sheet count or the active sheet may have changed.
                updateMenuEnabled();
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        /// <summary>選択変更 Event</summary>
        private void Model_OnSelectionChanged(object sender, Model.SelectionChangeEventArgs e)
        {
            try
            {
                if (WorkBook.Model.IsDesignMode)
                {
                    // A non-empty selection goes to the property window as an array. An empty
                    // selection shows the active sheet instead, so in design mode the window keeps
                    // an object while a sheet is active.
                    if (e.SelectedItems.Count > 0)
                    {
                        // ToArray makes a new array, so later changes to the event's list do not
                        // change what the property window holds.
                        object[] ss = e.SelectedItems.ToArray();
                        setPropertieObject(ss);
                    }
                    else
                    {
                        setPropertieObject(WorkBook.Model.ActiveSheet);
                    }
                }
                // Runs in both modes, after the property window has been updated.
                updateMenuEnabled();
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        #region Method

        /// <summary>Sheet追加</summary>
        public void AddWorkSheet(string code, string name)
        {
            try
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Debug, "AddWorkSheet(String name) name:" + name);
                // The model adds the sheet with the code and name as given; the third argument is
                // passed unchanged.
                WorkBook.Model.AddWorkSheet(code, name, true);
                updateMenuEnabled();

                // Runs after updateMenuEnabled and looks only at the sheet count, so after adding
                // a sheet the control-add menu ends up enabled.
                CheckConditionControls();
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        /*UCAPI*/ public bool HasWorkSheet(string code, string name)
        {
            // Delegates to the model, which decides how code and name are matched.
            return WorkBook.Model.HasWorkSheet(code, name);
        }

        public void CheckAddWorkSheet(string code, string name)
        {
            try
            {
                // Example: with sheets {A} and a request for B, B is not a key and the count is 1,
                // so nothing is added and the first entry, A, is activated. With no sheets, B is
                // added and then the first entry is activated.
                if (WorkBook.Model.WorkSheets.ContainsKey(code))
                    SetActiveWorkSheet(code, name);
                else
                {
                    if (WorkBook.Model.WorkSheets.Count == 0)
                        AddWorkSheet(code, name);
                    SetActiveWorkSheet(WorkBook.Model.WorkSheets[0].Key, WorkBook.Model.WorkSheets[0].Value);
                }
                // These static fields record the requested code and name even when a different
                // sheet was activated above.
                ActiveSheetCode = code;
                ActiveSheetName = name;
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        /// <summary>Control作成</summary>
        public Model.BaseControlModel CreateControl(Type t)
        {
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Debug, "CreateControl");
            // The property window is opened or brought forward before the control exists, so it is
            // there when the new control's selection arrives.
            ShowPropertyWindow();
            // Setting and then clearing OverrideCursor leaves no override in place, so any cursor
            // override left by an earlier action is removed.
            Mouse.OverrideCursor = Cursors.Arrow;
            Mouse.OverrideCursor = null;
            return WorkBook.Model.CreateControl(t);
        }

        public void SetActiveWorkSheet(string code, string name)
        {
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Debug, "SetActiveWorkSheet code=" + code + ",name:" + name);
            // Activates through the model with false as the third argument; unlike AddWorkSheet,
            // this does not update the menu state.
            WorkBook.Model.SetActiveWorkSheet(code, name, false);
        }

        /*Method UCAPI*/ public void DesignModeChange(bool isDesign)
        {
            // Writes the model flag only. Menu state follows through the model's mode-change
            // event, which calls updateMenuEnabled.
            WorkBook.Model.IsDesignMode = isDesign;
        }

        /// <summary>(UC#ヘルパメソッド)新規作成</summary>
        public void NewDocument()
        {
            try
            {
                // The current document is closed before a new one is created, so the new document
                // starts empty.
                WorkBook.Model.Close();
                WorkBook.Model.CreateDocument();
                updateMenuEnabled();
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        /// <summary>(UC#ヘルパメソッド)ドキュメント読込</summary>
        public void LoadDocument(string xml)
        {
            try
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Debug, "ucDesigner LoadDocument");
                // Open errors are only logged here. Unlike OpenDocument, no message is shown to
                // the user.
                WorkBook.Model.Open(xml);
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        /// <summary>(UC#ヘルパメソッド)ドキュメント書込</summary>
        public string getDocumentXML()
        {
            // The whole XML is logged at debug level, so the log entry grows with the document.
            string xml = WorkBook.Model.Serialize();
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Debug, "ucDesigner getDocumentXML xml" + xml);
            return xml;
        }

        /*Method UCAPI*/
        public void AutoRefresh()
        {
            try
            {
                // The flag is cleared before InitWorkBook, so the workbook is rebuilt in view
                // mode. This is the path ViewMode_Click uses.
                WorkBook.Model.IsDesignMode = false;
                WorkBook.InitWorkBook();
                updateMenuEnabled();
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        public Model.OptionSetting Setting
        {
            // Reads and writes the model's Setting directly; no copy is held here.
            get { return WorkBook.Model.Setting; } set { WorkBook.Model.Setting = value; }
        }

        #endregion

        #region Menu Eventハンドラ

        /// <summary>新規作成</summary>
        private void New_Click(object sender, RoutedEventArgs e)
        {
            // Design mode is set after the new document exists, so the fresh document opens ready
            // for editing.
            NewDocument();
            DesignModeChange(true);
        }

        /// <summary>ドキュメントを開く</summary>
        private void Open_Click(object sender, RoutedEventArgs e)
        {
            OpenDocument();
        }

        /// <summary>ドキュメントを保存</summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Save writes no file; it only raises OnDocumentSave so the host can store the
            // document. Without a subscriber nothing happens.
            if (OnDocumentSave != null)
            {
                OnDocumentSave(this, new Model.OnDocumentSaveArgs());
            }
        }

        /// <summary>ドキュメントを保存 SaveAs</summary>
        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Save As goes through the file dialog in SaveDocument instead of the host.
            SaveDocument();
        }

        /// <summary>終了</summary>
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without an OnClose subscriber nothing happens, and the property window also
                // stays open. Here the host is notified first and the window is closed afterwards.
                if (this.OnClose != null)
                {
                    OnClose(this, null);
                    Exit_PropertyWindow();
                }
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        /// <summary>PropertyWindowを閉じる</summary>
        public void Exit_PropertyWindow()
        {
            try
            {
                // Close raises the window's Closed event, whose handler sets mPropertyWPF back to
                // null.
                if (mPropertyWPF != null)
                {
                    mPropertyWPF.Close();
                }
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        #region edit 
        private void Copy_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // getSelection returns null outside design mode, so Copy does nothing in view
                // mode.
                UI.DesignTool.IDesignerSelection selection = getSelection();
                if (selection != null) { selection.Copy(); updateMenuEnabled(); }

                // One-shot 200 ms timer. System.Timers.Timer raises Elapsed on a thread-pool
                // thread, so the cursor reset is sent to the UI thread through
                // Dispatcher.BeginInvoke. Stop is called inside the handler because AutoReset
                // would otherwise keep the timer firing every 200 ms.
                System.Timers.Timer timer = new System.Timers.Timer(200);
                timer.Elapsed += new System.Timers.ElapsedEventHandler((s, e2) =>
                {
                    try
                    {
                        timer.Stop();
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                // Setting and clearing the override on the UI thread leaves the
                                // normal cursor after the copy.
                                Mouse.OverrideCursor = Cursors.Arrow; Mouse.OverrideCursor = null;
                            }
                            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
                        }));
                    }
                    catch (Exception) { }
                });

                timer.Start();
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        private void Cut_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same pattern as Copy: act on the selection, then reset the cursor override after
                // 200 ms on the UI thread.
                UI.DesignTool.IDesignerSelection selection = getSelection();
                if (selection != null) { selection.Cut(); updateMenuEnabled(); }

                // Same one-shot timer as in Copy_Click, stopped at its first tick.
                System.Timers.Timer timer = new System.Timers.Timer(200);
                timer.Elapsed += new System.Timers.ElapsedEventHandler((s, e2) =>
                {
                    try
                    {
                        timer.Stop();
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                Mouse.OverrideCursor = Cursors.Arrow; Mouse.OverrideCursor = null;
                            }
                            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
                        }));
                    }
                    catch (Exception) { }
                });

                timer.Start();
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        private void Paste_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Paste, Delete, Undo and Redo refresh the menu state but use no cursor timer.
                UI.DesignTool.IDesignerSelection selection = getSelection();
                if (selection != null) { selection.Paste(); updateMenuEnabled(); }
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        private void Delete_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Deletes only the current selection; btnDelete_Click clears the whole sheet.
                UI.DesignTool.IDesignerSelection selection = getSelection();
                if (selection != null) { selection.Delete(); updateMenuEnabled(); }
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        private void Undo_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Undo and Redo act on the selection object of the active sheet view.
                UI.DesignTool.IDesignerSelection selection = getSelection();
                if (selection != null) { selection.Undo(); updateMenuEnabled(); }
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        private void Redo_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                UI.DesignTool.IDesignerSelection selection = getSelection();
                if (selection != null) { selection.Redo(); updateMenuEnabled(); }
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        private UI.DesignTool.IDesignerSelection getSelection()
        {
            // Returns a selection only in design mode with an active sheet that has a view.
            // Otherwise it returns null, which turns every edit command into a no-op.
            if (Document.IsDesignMode && Document.ActiveSheet != null && Document.ActiveSheet.WorkSheetView != null)
            {
                return Document.ActiveSheet.WorkSheetView.Selection;
            }
            return null;
        }
        #endregion

        /// <summary>設計モード</summary>
        private void DesignMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same call the constructor and New_Click use to enter design mode.
                DesignModeChange(true);
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        /// <summary>業務モード</summary>
        private void ViewMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // View mode is entered through AutoRefresh, which also rebuilds the workbook.
                AutoRefresh();
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }


        /// <summary>ドキュメントOpen</summary>
        public void OpenDocument()
        {
            try
            {
                // Design mode is set before the dialog opens, so it takes effect even if the user
                // cancels.
                DesignModeChange(true);
                System.IO.Stream stream;

                // Uses the Windows Forms dialog, so the result is compared with
                // System.Windows.Forms.DialogResult.
                System.Windows.Forms.OpenFileDialog dlgOpenFile = new System.Windows.Forms.OpenFileDialog();

                // Only files with the MCT extension are listed.
                dlgOpenFile.Filter = "MATRIX Control files (*.MCT)|*.MCT";
                dlgOpenFile.RestoreDirectory = true;

                string xml = null;
                if (dlgOpenFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // OpenFile opens the chosen file read-only, and the using block closes it
                    // after reading.
                    if ((stream = dlgOpenFile.OpenFile()) != null)
                    {
                        using (stream)
                        {
                            // Read as UTF-8; StreamReader still follows a byte-order mark if the
                            // file has one.
                            using (System.IO.StreamReader sr = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
                            {
                                xml = sr.ReadToEnd();
                            }
                        }
                    }
                }

                // A cancelled dialog or an empty file leaves xml null or empty, and the open
                // document stays unchanged.
                if (!String.IsNullOrEmpty(xml))
                {
                    WorkBook.Model.Open(xml);
                }
                // Null becomes an empty string only so the log line can be built.
                xml = xml ?? "";
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Debug, "ucDesigner OpenDocument xml" + xml);
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
                // Any failure, including a parse error inside Open, shows the localized
                // open-failure message after logging.
                string msg = MultiLanguagePack.LanguageManager.MSG_FILE_OPEN_FAIL;
                Common.MessageBoxEx.Error(msg);
            }
        }

        /// <summary>ドキュメントSave</summary>
        public void SaveDocument()
        {
            try
            {
                // Same Windows Forms dialog and MCT filter as OpenDocument.
                System.Windows.Forms.SaveFileDialog dlgSaveFile = new System.Windows.Forms.SaveFileDialog();

                dlgSaveFile.Filter = "MATRIX Control files (*.MCT)|*.MCT";
                dlgSaveFile.RestoreDirectory = true;

                string path = null;
                if (dlgSaveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    path = dlgSaveFile.FileName;
                }

                // A cancelled dialog leaves path null and returns without writing anything.
                if (String.IsNullOrEmpty(path)) return;

                // An existing file needs an explicit Yes. It is then opened for writing, so a locked
                // or read-only file is reported with the system message and the save stops before
                // serialization. The document goes to a .tmp file that then replaces the old one,
                // so a failed write leaves the old file in place.
                if (System.IO.File.Exists(path))
                {
                    string msg = MultiLanguagePack.LanguageManager.MSG_FILE_OVERWRITE_CONFIRM;
                    if (Common.MessageBoxEx.QuestionYesNo(msg) == MessageBoxResult.No) return;

                    try
                    {
                        using (new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Write)) { }
                    }
                    catch (Exception ex)
                    {
                        Common.MessageBoxEx.Error(ex.Message);
                        return;
                    }
                }

                // Serialization happens only after the overwrite checks, so a refused or locked
                // target costs no serialization.
                string xml = WorkBook.Model.Serialize();

                // Example: "form.MCT" is written first as "form.MCT.tmp". FileMode.Create
                // truncates any leftover .tmp from an earlier attempt.
                string tmpPath = path + ".tmp";
                using (System.IO.Stream s = new System.IO.FileStream(tmpPath, System.IO.FileMode.Create))
                {
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(s, System.Text.Encoding.UTF8))
                    {
                        sw.Write(xml);
                        sw.Flush();
                    }
                }
                // File.Replace with a null backup path keeps no backup copy of the old file. Move
                // is used when the target still does not exist.
                if (System.IO.File.Exists(path))
                    System.IO.File.Replace(tmpPath, path, null);
                else
                    System.IO.File.Move(tmpPath, path);
                // Null becomes an empty string only for the log line.
                xml = xml ?? "";
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Debug, "ucDesigner SaveDocument xml" + xml);
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
                // Any failure in serializing, writing or replacing shows the localized
                // save-failure message after logging.
                string msg = MultiLanguagePack.LanguageManager.MSG_FILE_SAVE_FAIL;
                Common.MessageBoxEx.Error(msg);
            }
        }

        /// <summary>コントロール追加クリック</summary>
        private void ControlAdd_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A sender that is not an IMenuCodeSupport becomes null, and CreateControl then
                // does nothing.
                Common.IMenuCodeSupport menu = sender as Common.IMenuCodeSupport;
                CreateControl(menu);
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        /// <summary>コントロール追加クリック</summary>
        private void ControlAdd_Click(object sender, RoutedEventArgs e)
        {
            // Same as the mouse-button overload, for menu items that raise routed click events.
            try
            {
                Common.IMenuCodeSupport menu = sender as Common.IMenuCodeSupport;
                CreateControl(menu);
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        private void CreateControl(Common.IMenuCodeSupport menu)
        {
            // A null menu or a null MenuCode creates nothing.
            if (menu != null && menu.MenuCode != null)
            {
                Model.BaseControlModel input = null;

                // Codes ending in "Show" only open a submenu and create no control. A code not
                // listed leaves input null.
                switch (menu.MenuCode)
                {
                    case "Label":
                        input = CreateControl(typeof(Controls.LabelControlModel));
                        break;
                    case "TextBoxShow":
                        // For example, "TextBoxShow" opens the text-box submenu, where "TextBox",
                        // "NumberBox" or "MaskTextBox" then creates the control.
                        mnuTextBoxRoot.IsSubmenuOpen = true; break;
                    case "TextBox":
                        input = CreateControl(typeof(Controls.TextBoxExModel));
                        break;
                    case "NumberBox":
                        input = CreateControl(typeof(Controls.NumberBoxModel));
                        break;
                    case "MaskTextBox":
                        input = CreateControl(typeof(Controls.MaskBoxExModel));
                        break;
                    case "ComboBoxShow":
                        mnuComboBoxRoot.IsSubmenuOpen = true; break;
                    case "SelectBox":
                        input = CreateControl(typeof(Controls.SelectComboBoxModel));
                        break;
                    case "MultiCombo":
                        input = CreateControl(typeof(Controls.MultiComboBoxModel));
                        break;
                    case "TreeCombo":
                        input = CreateControl(typeof(Controls.TreeComboBoxModel));
                        break;
                    case "Button":
                        input = CreateControl(typeof(Controls.ButtonExModel));
                        break;
                    case "CheckBox":
                        input = CreateControl(typeof(Controls.CheckBoxModel));
                        break;
                    case "RadioButton":
                        input = CreateControl(typeof(Controls.RadioButtonModel));
                        break;
                    case "Image":
                        input = CreateControl(typeof(Controls.ImageModel));
                        break;
                    case "DatePickerShow":
                        mnuDatePickerRoot.IsSubmenuOpen = true; break;
                    case "DatePicker":
                        input = CreateControl(typeof(Controls.DatePickerModel));
                        break;
                    case "MDatePicker":
                        input = CreateControl(typeof(Controls.MDatePickerModel));
                        break;
                    case "DatePickerBetween":
                        input = CreateControl(typeof(Controls.DatePickerBetweenModel));
                        break;
                    case "MDatePickerBetween":
                        input = CreateControl(typeof(Controls.MDatePickerBetweenModel));
                        break;
                    case "WDatePicker":
                        input = CreateControl(typeof(Controls.WeekDatePickerModel));
                        break;
                    case "WDatePickerBetween":
                        input = CreateControl(typeof(Controls.WeekDatePickerBetweenModel));
                        break;
                    case "YearDatePickerBox":
                        input = CreateControl(typeof(Controls.YearDatePickerModel));
                        break;
                    case "YearDatePickerBetween":
                        input = CreateControl(typeof(Controls.YearDatePickerBetweenModel));
                        break;
                    case "PickList":
                        input = CreateControl(typeof(Controls.PickListModel));
                        break;
                }
                // Input codes in this list also get a caption label. Label, Button, CheckBox,
                // RadioButton and Image are absent, so they are created alone.
                string[] listControl = { "TextBox", "NumberBox", "MaskTextBox", "SelectBox", "MultiCombo", "DatePicker", "MDatePicker",
                                           "DatePickerBetween","MDatePickerBetween","WDatePicker","WDatePickerBetween",
                                           "YearDatePickerBox","YearDatePickerBetween","PickList","TreeCombo"
                                       };

                // The label is created after the input and placed to its left. Example: label Left
                // 10 and Width 80 give input Left 95, and the label's Top is set to the input's
                // Top.
                if (Array.IndexOf(listControl, menu.MenuCode) > -1)
                {
                    Model.BaseControlModel label = CreateControl(typeof(Controls.LabelControlModel));
                    input.Left = label.Left + label.Width + 5;
                    label.Top = input.Top;

                    // If the sheet view's selection is a SelectionPannel, the label and the input
                    // are selected together as one group; otherwise the selection is left as it
                    // is.
                    UI.DesignTool.SelectionPannel p = Document.ActiveSheet.WorkSheetView.Selection as UI.DesignTool.SelectionPannel;
                    if (p != null)
                        p.Select(new List<Model.BaseControlModel>() { label, input });
                }
            }
        }
        /// <summary>Menu更新</summary>
        private void updateMenuEnabled()
        {
            try
            {
                //コントロール追加は、業務モードではできない
                if (!Document.IsDesignMode || Document.WorkSheets.Count < 1)
                {
                    // Disabled in view mode or when the document has no sheets. The early return
                    // leaves no other menus changed.
                    mControls.IsEnabled = false;
                    return;
                }
                else
                {
                    mControls.IsEnabled = true;
                }
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        /*UserControlのAPIを使用するアプリケーションが実装するハンドラ*/
        public delegate void OnDesignerCloseDel();
        /*UCAPI*/
        public MATRIX.IControlHostView MATRIXViewer
        {
            // Passes straight through to the workbook's control host; nothing is cached here.
            get { return this.WorkBook.ControlHost; }
            set { this.WorkBook.ControlHost = value; }
        }

        /// <summary>
        /// Same object as WorkBook.Model, which the rest of this class also uses directly.
        /// </summary>
        public Model.Document Document { get { return this.WorkBook.Model; } }
        #endregion

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Confirm closes only after the save event. With no OnDocumentSave subscriber
                // nothing happens, and closing also needs an OnClose subscriber. Here the property
                // window is closed before OnClose, the reverse of Exit_Click and btnClose_Click.
                if (this.OnDocumentSave != null)
                {
                    OnDocumentSave(this, new Model.OnDocumentSaveArgs());

                    /*クローズ処理呼び出し*/
                    if (this.OnClose != null)
                    {
                        Exit_PropertyWindow();
                        OnClose(this, null);
                    }

                }
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cancel notifies the host without saving, then closes the property window. Both
                // happen only when OnClose is set.
                if (this.OnClose != null)
                {
                    OnClose(this, null);
                    Exit_PropertyWindow();
                }
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The prompt text is fixed here rather than taken from the language manager,
                // unlike the other messages.
                MessageBoxResult result = MessageBox.Show("삭제 하시겠습니까?", "삭제", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    // The sheet is looked up by the active sheet's name. A null active sheet
                    // throws here, and the catch below only logs it.
                    Model.WorkSheet sheet = this.Document.getWorkSheet(this.Document.ActiveSheet.Name);
                    if (sheet == null) return;
                    // Removes every control on the sheet, then deletes the current selection so
                    // the view's selection reflects the cleared sheet.
                    sheet.ClearControls();

                    UI.DesignTool.IDesignerSelection selection = getSelection();
                    if (selection != null) { selection.Delete(); updateMenuEnabled(); }
                }
            }
            catch (Exception ex) { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        /// <summary>
        /// Raised by Save and Confirm with empty arguments; the host writes the document.
        /// </summary>
        public event EventHandler<Model.OnDocumentSaveArgs> OnDocumentSave;
        /// <summary>
        /// A public delegate field rather than an event, so any caller can replace or invoke it.
        /// Every call in this class passes null arguments.
        /// </summary>
        public EventHandler<EventArgs> OnClose;
        /// <summary>
        /// Static, so the last CheckAddWorkSheet call on any designer instance sets this value for
        /// all instances.
        /// </summary>
        public static string ActiveSheetCode = "";
        public static string ActiveSheetName = "";
    }
}
