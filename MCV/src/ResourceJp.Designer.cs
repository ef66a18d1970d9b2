namespace MCV {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というクラスを ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceJp {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceJp() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MCV.ResourceJp", typeof(ResourceJp).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Copy に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_COPY {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Delete に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_DELETE {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Align に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mAlign {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Align Bottoms に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mAlignBottom {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Align Centerss に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mAlignCenter {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Align Lefts に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mAlignLeft {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Align Middles に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mAlignMiddle {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignMiddle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Align Rights に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mAlignRight {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Align Tops に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mAlignTop {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bring Forward に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mBringForward {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mBringForward", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bring to Front に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mBringToFront {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mBringToFront", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mCopy に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mCopy {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mDelete に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mDelete {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mDistribute に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mDistribute {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mDistribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mDistribute Horizantally に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mDistributeHorizontally {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mDistributeHorizontally", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mDistribute Vertically に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mDistributeVertically {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mDistributeVertically", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mModify に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mModify {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mModify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mPaste に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mPaste {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mPaste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mSend Backward に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mSendBackward {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mSendBackward", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mSend to Back に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_mSendToBack {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mSendToBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Property に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string CONTEXT_MENU_PROPERTY {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_PROPERTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Now Loading に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string LOADING_TITLE {
            get {
                return ResourceManager.GetString("LOADING_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ボタン に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Button {
            get {
                return ResourceManager.GetString("Menu_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カレンダー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Calendar {
            get {
                return ResourceManager.GetString("Menu_Calendar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   チェックボックス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_CheckBox {
            get {
                return ResourceManager.GetString("Menu_CheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   チェックボックスリスト に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_CheckBoxList {
            get {
                return ResourceManager.GetString("Menu_CheckBoxList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コンボボックス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_ComboBox {
            get {
                return ResourceManager.GetString("Menu_ComboBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コピー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Copy {
            get {
                return ResourceManager.GetString("Menu_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   切り取り に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Cut {
            get {
                return ResourceManager.GetString("Menu_Cut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日付ピッカー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DatePicker {
            get {
                return ResourceManager.GetString("Menu_DatePicker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日付ピッカーbetween に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DatePickerBetween {
            get {
                return ResourceManager.GetString("Menu_DatePickerBetween", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Delete {
            get {
                return ResourceManager.GetString("Menu_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デザインモード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DesignMode {
            get {
                return ResourceManager.GetString("Menu_DesignMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Display Formula Bar に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DisplayFormulaBar {
            get {
                return ResourceManager.GetString("Menu_DisplayFormulaBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Display Freeze Paness に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DisplayFreezePaness {
            get {
                return ResourceManager.GetString("Menu_DisplayFreezePaness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Display Header に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DisplayHeader {
            get {
                return ResourceManager.GetString("Menu_DisplayHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Display Status Bar に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DisplayStatusBar {
            get {
                return ResourceManager.GetString("Menu_DisplayStatusBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ステータスバーの表示 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DisplayStatusBar2 {
            get {
                return ResourceManager.GetString("Menu_DisplayStatusBar2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Display Work Book Tab に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DisplayWorkbookTab {
            get {
                return ResourceManager.GetString("Menu_DisplayWorkbookTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Display Work Book Tabs に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DisplayWorkBookTabs {
            get {
                return ResourceManager.GetString("Menu_DisplayWorkBookTabs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DownLoad Excel に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_DownLoadExcel {
            get {
                return ResourceManager.GetString("Menu_DownLoadExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   実行 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Execute {
            get {
                return ResourceManager.GetString("Menu_Execute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビューワを終了 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Exit {
            get {
                return ResourceManager.GetString("Menu_Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Freeze Paness に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_FreezePaness {
            get {
                return ResourceManager.GetString("Menu_FreezePaness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   見出し に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Heading {
            get {
                return ResourceManager.GetString("Menu_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   イメージ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Image {
            get {
                return ResourceManager.GetString("Menu_Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力ボックス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_InputBox {
            get {
                return ResourceManager.GetString("Menu_InputBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラベル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Label {
            get {
                return ResourceManager.GetString("Menu_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   マスクテキストボックス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_MaskTextBox {
            get {
                return ResourceManager.GetString("Menu_MaskTextBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MDate Picker に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_MDatePicker {
            get {
                return ResourceManager.GetString("Menu_MDatePicker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MDate Picker Betw に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_MDatePickerBetween {
            get {
                return ResourceManager.GetString("Menu_MDatePickerBetween", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Modified {
            get {
                return ResourceManager.GetString("Menu_Modified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   マルチコンボ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_MultiCombo {
            get {
                return ResourceManager.GetString("Menu_MultiCombo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新規 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_New {
            get {
                return ResourceManager.GetString("Menu_New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   数値ボックス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_NumberBox {
            get {
                return ResourceManager.GetString("Menu_NumberBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Excelファイルを開く に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Open {
            get {
                return ResourceManager.GetString("Menu_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力情報 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_OutPut {
            get {
                return ResourceManager.GetString("Menu_OutPut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   貼付 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Paste {
            get {
                return ResourceManager.GetString("Menu_Paste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ピックリスト に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_PickList {
            get {
                return ResourceManager.GetString("Menu_PickList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ポップアップ検索 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_PopupSearch {
            get {
                return ResourceManager.GetString("Menu_PopupSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラジオボタン に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_RadioButton {
            get {
                return ResourceManager.GetString("Menu_RadioButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラジオボタンリスト に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_RadioButtonList {
            get {
                return ResourceManager.GetString("Menu_RadioButtonList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   やり直し に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Redo {
            get {
                return ResourceManager.GetString("Menu_Redo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Save {
            get {
                return ResourceManager.GetString("Menu_Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   別名で保存 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_SaveAs {
            get {
                return ResourceManager.GetString("Menu_SaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   セレクトボックス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_SelectBox {
            get {
                return ResourceManager.GetString("Menu_SelectBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テキストエリア に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_TextArea {
            get {
                return ResourceManager.GetString("Menu_TextArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テキストボックス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_TextBox {
            get {
                return ResourceManager.GetString("Menu_TextBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   IDEA_87/その他 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_TreeCombo {
            get {
                return ResourceManager.GetString("Menu_TreeCombo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   元に戻す に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_Undo {
            get {
                return ResourceManager.GetString("Menu_Undo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビュー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_ViewEdit {
            get {
                return ResourceManager.GetString("Menu_ViewEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   閲覧モード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_ViewMode {
            get {
                return ResourceManager.GetString("Menu_ViewMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   W日付ピッカー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_WDatePicker {
            get {
                return ResourceManager.GetString("Menu_WDatePicker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   W日付ピッカー between に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Menu_WDatePickerBeetWeen {
            get {
                return ResourceManager.GetString("Menu_WDatePickerBeetWeen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追加;新規 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Add {
            get {
                return ResourceManager.GetString("MSG_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ALL に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_All {
            get {
                return ResourceManager.GetString("MSG_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   適用 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Apply {
            get {
                return ResourceManager.GetString("MSG_Apply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   戻ります に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Back {
            get {
                return ResourceManager.GetString("MSG_Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ブックマーク に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_BookMark {
            get {
                return ResourceManager.GetString("MSG_BookMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cancel に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_CanCel {
            get {
                return ResourceManager.GetString("MSG_CanCel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   閉じる に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Close {
            get {
                return ResourceManager.GetString("MSG_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   確認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Confirm {
            get {
                return ResourceManager.GetString("MSG_Confirm", resourceCulture);
            }
        }
        
        internal static string MSG_ControlValidate {
            get {
                return ResourceManager.GetString("MSG_ControlValidate", resourceCulture);
            }
        }
        
        /// <summary>
        ///    に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_DataSourceDialog {
            get {
                return ResourceManager.GetString("MSG_DataSourceDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次の条件で削除しますか？
        ///       条件:%s に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_DELETE_CONFIRM_ITEM {
            get {
                return ResourceManager.GetString("MSG_DELETE_CONFIRM_ITEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   All Delete に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_DeleteAll {
            get {
                return ResourceManager.GetString("MSG_DeleteAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルは見つかりませんでした。確認してください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_FILE_OPEN_FAIL {
            get {
                return ResourceManager.GetString("MSG_FILE_OPEN_FAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   既に存在するファイル名です。上書き保存しますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_FILE_OVERWRITE_CONFIRM {
            get {
                return ResourceManager.GetString("MSG_FILE_OVERWRITE_CONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルの保存に失敗しました。再度保存してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_FILE_SAVE_FAIL {
            get {
                return ResourceManager.GetString("MSG_FILE_SAVE_FAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///    に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_ImageDialog {
            get {
                return ResourceManager.GetString("MSG_ImageDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   無効な期間が入力されました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Input_Period_Invalid {
            get {
                return ResourceManager.GetString("MSG_Input_Period_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   無効な日付形式が入力されました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Invaild_Date_Format {
            get {
                return ResourceManager.GetString("MSG_Invaild_Date_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リスト全件 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_ListAll {
            get {
                return ResourceManager.GetString("MSG_ListAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   listコントロールのアイテムのカウント に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_ListCount {
            get {
                return ResourceManager.GetString("MSG_ListCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   いいえ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_NO {
            get {
                return ResourceManager.GetString("MSG_NO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アクセス権がありません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_NO_AUTHORITY {
            get {
                return ResourceManager.GetString("MSG_NO_AUTHORITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択した行に対しクエリが設定されていません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_No_Queries_Refresh {
            get {
                return ResourceManager.GetString("MSG_No_Queries_Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Printed In Excel に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Printed_In_Excel {
            get {
                return ResourceManager.GetString("MSG_Printed_In_Excel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名前の変更 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Rename {
            get {
                return ResourceManager.GetString("MSG_Rename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票動作 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Report {
            get {
                return ResourceManager.GetString("MSG_Report", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票のクエリ帳以外にもクエリが存在します に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_ReportQuery {
            get {
                return ResourceManager.GetString("MSG_ReportQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サーバ応答時間から時間を取得 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Search_Time_Display {
            get {
                return ResourceManager.GetString("MSG_Search_Time_Display", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索処理が完了しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SearchAll {
            get {
                return ResourceManager.GetString("MSG_SearchAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択状況 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SelectedList {
            get {
                return ResourceManager.GetString("MSG_SelectedList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最背面へ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SENDBACK {
            get {
                return ResourceManager.GetString("MSG_SENDBACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サーバ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Server {
            get {
                return ResourceManager.GetString("MSG_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Server Err に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_ServerErro {
            get {
                return ResourceManager.GetString("MSG_ServerErro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クエリをサーバに問い合わせ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_ServerQuery {
            get {
                return ResourceManager.GetString("MSG_ServerQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シート名備考が見つかりませんでした に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SheetNameCheck {
            get {
                return ResourceManager.GetString("MSG_SheetNameCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   sheet 名の文字数が31文字以上です に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SheetNameLengthCheck {
            get {
                return ResourceManager.GetString("MSG_SheetNameLengthCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シート名が不正 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SheetNameValidate {
            get {
                return ResourceManager.GetString("MSG_SheetNameValidate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ソート に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Sort {
            get {
                return ResourceManager.GetString("MSG_Sort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   画面定義アプリケーションのSQLコードか正しくありません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SQL_CODE_NOT_FOUND {
            get {
                return ResourceManager.GetString("MSG_SQL_CODE_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テキスト に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_TextFile {
            get {
                return ResourceManager.GetString("MSG_TextFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メッセージ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_TITLE_DEFAULT {
            get {
                return ResourceManager.GetString("MSG_TITLE_DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メッセージ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_TITLE_DELETE {
            get {
                return ResourceManager.GetString("MSG_TITLE_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Up Load に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_UpLoad {
            get {
                return ResourceManager.GetString("MSG_UpLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Use Conditon に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_UseConditon {
            get {
                return ResourceManager.GetString("MSG_UseConditon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   はい に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_Yes {
            get {
                return ResourceManager.GetString("MSG_Yes", resourceCulture);
            }
        }
    }
}
