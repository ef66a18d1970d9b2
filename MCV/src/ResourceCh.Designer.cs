namespace MCV {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceCh {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceCh() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MCV.ResourceCh", typeof(ResourceCh).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CONTEXT_MENU_COPY {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_COPY", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_DELETE {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_DELETE", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mAlign {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlign", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mAlignBottom {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignBottom", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mAlignCenter {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignCenter", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mAlignLeft {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignLeft", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mAlignMiddle {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignMiddle", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mAlignRight {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignRight", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mAlignTop {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignTop", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mBringForward {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mBringForward", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mBringToFront {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mBringToFront", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mCopy {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mCopy", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mDelete {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mDelete", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mDistribute {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mDistribute", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mDistributeHorizontally {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mDistributeHorizontally", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mDistributeVertically {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mDistributeVertically", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mModify {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mModify", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mPaste {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mPaste", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mSendBackward {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mSendBackward", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_mSendToBack {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mSendToBack", resourceCulture);
            }
        }
        
        internal static string CONTEXT_MENU_PROPERTY {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_PROPERTY", resourceCulture);
            }
        }
        
        internal static string lblConditionWindow {
            get {
                return ResourceManager.GetString("lblConditionWindow", resourceCulture);
            }
        }
        
        internal static string LOADING_TITLE {
            get {
                return ResourceManager.GetString("LOADING_TITLE", resourceCulture);
            }
        }
        
        internal static string Menu_Button {
            get {
                return ResourceManager.GetString("Menu_Button", resourceCulture);
            }
        }
        
        internal static string Menu_Calendar {
            get {
                return ResourceManager.GetString("Menu_Calendar", resourceCulture);
            }
        }
        
        internal static string Menu_CheckBox {
            get {
                return ResourceManager.GetString("Menu_CheckBox", resourceCulture);
            }
        }
        
        internal static string Menu_CheckBoxList {
            get {
                return ResourceManager.GetString("Menu_CheckBoxList", resourceCulture);
            }
        }
        
        internal static string Menu_ComboBox {
            get {
                return ResourceManager.GetString("Menu_ComboBox", resourceCulture);
            }
        }
        
        internal static string Menu_Copy {
            get {
                return ResourceManager.GetString("Menu_Copy", resourceCulture);
            }
        }
        
        internal static string Menu_Cut {
            get {
                return ResourceManager.GetString("Menu_Cut", resourceCulture);
            }
        }
        
        internal static string Menu_DatePicker {
            get {
                return ResourceManager.GetString("Menu_DatePicker", resourceCulture);
            }
        }
        
        internal static string Menu_DatePickerBetween {
            get {
                return ResourceManager.GetString("Menu_DatePickerBetween", resourceCulture);
            }
        }
        
        internal static string Menu_Delete {
            get {
                return ResourceManager.GetString("Menu_Delete", resourceCulture);
            }
        }
        
        internal static string Menu_DesignMode {
            get {
                return ResourceManager.GetString("Menu_DesignMode", resourceCulture);
            }
        }
        
        internal static string Menu_DisplayFormulaBar {
            get {
                return ResourceManager.GetString("Menu_DisplayFormulaBar", resourceCulture);
            }
        }
        
        internal static string Menu_DisplayFreezePaness {
            get {
                return ResourceManager.GetString("Menu_DisplayFreezePaness", resourceCulture);
            }
        }
        
        internal static string Menu_DisplayHeader {
            get {
                return ResourceManager.GetString("Menu_DisplayHeader", resourceCulture);
            }
        }
        
        internal static string Menu_DisplayStatusBar {
            get {
                return ResourceManager.GetString("Menu_DisplayStatusBar", resourceCulture);
            }
        }
        
        internal static string Menu_DisplayStatusBar2 {
            get {
                return ResourceManager.GetString("Menu_DisplayStatusBar2", resourceCulture);
            }
        }
        
        internal static string Menu_DisplayWorkbookTab {
            get {
                return ResourceManager.GetString("Menu_DisplayWorkbookTab", resourceCulture);
            }
        }
        
        internal static string Menu_DisplayWorkBookTabs {
            get {
                return ResourceManager.GetString("Menu_DisplayWorkBookTabs", resourceCulture);
            }
        }
        
        internal static string Menu_DownLoadExcel {
            get {
                return ResourceManager.GetString("Menu_DownLoadExcel", resourceCulture);
            }
        }
        
        internal static string Menu_Execute {
            get {
                return ResourceManager.GetString("Menu_Execute", resourceCulture);
            }
        }
        
        internal static string Menu_Exit {
            get {
                return ResourceManager.GetString("Menu_Exit", resourceCulture);
            }
        }
        
        internal static string Menu_FreezePaness {
            get {
                return ResourceManager.GetString("Menu_FreezePaness", resourceCulture);
            }
        }
        
        internal static string Menu_Heading {
            get {
                return ResourceManager.GetString("Menu_Heading", resourceCulture);
            }
        }
        
        internal static string Menu_Image {
            get {
                return ResourceManager.GetString("Menu_Image", resourceCulture);
            }
        }
        
        internal static string Menu_InputBox {
            get {
                return ResourceManager.GetString("Menu_InputBox", resourceCulture);
            }
        }
        
        internal static string Menu_Label {
            get {
                return ResourceManager.GetString("Menu_Label", resourceCulture);
            }
        }
        
        internal static string Menu_MaskTextBox {
            get {
                return ResourceManager.GetString("Menu_MaskTextBox", resourceCulture);
            }
        }
        
        internal static string Menu_MDatePicker {
            get {
                return ResourceManager.GetString("Menu_MDatePicker", resourceCulture);
            }
        }
        
        internal static string Menu_MDatePickerBetween {
            get {
                return ResourceManager.GetString("Menu_MDatePickerBetween", resourceCulture);
            }
        }
        
        internal static string Menu_Modified {
            get {
                return ResourceManager.GetString("Menu_Modified", resourceCulture);
            }
        }
        
        internal static string Menu_MultiCombo {
            get {
                return ResourceManager.GetString("Menu_MultiCombo", resourceCulture);
            }
        }
        
        internal static string Menu_New {
            get {
                return ResourceManager.GetString("Menu_New", resourceCulture);
            }
        }
        
        internal static string Menu_NumberBox {
            get {
                return ResourceManager.GetString("Menu_NumberBox", resourceCulture);
            }
        }
        
        internal static string Menu_Open {
            get {
                return ResourceManager.GetString("Menu_Open", resourceCulture);
            }
        }
        
        internal static string Menu_OutPut {
            get {
                return ResourceManager.GetString("Menu_OutPut", resourceCulture);
            }
        }
        
        internal static string Menu_Paste {
            get {
                return ResourceManager.GetString("Menu_Paste", resourceCulture);
            }
        }
        
        internal static string Menu_PickList {
            get {
                return ResourceManager.GetString("Menu_PickList", resourceCulture);
            }
        }
        
        internal static string Menu_PopupSearch {
            get {
                return ResourceManager.GetString("Menu_PopupSearch", resourceCulture);
            }
        }
        
        internal static string Menu_RadioButton {
            get {
                return ResourceManager.GetString("Menu_RadioButton", resourceCulture);
            }
        }
        
        internal static string Menu_RadioButtonList {
            get {
                return ResourceManager.GetString("Menu_RadioButtonList", resourceCulture);
            }
        }
        
        internal static string Menu_Redo {
            get {
                return ResourceManager.GetString("Menu_Redo", resourceCulture);
            }
        }
        
        internal static string Menu_Save {
            get {
                return ResourceManager.GetString("Menu_Save", resourceCulture);
            }
        }
        
        internal static string Menu_SaveAs {
            get {
                return ResourceManager.GetString("Menu_SaveAs", resourceCulture);
            }
        }
        
        internal static string Menu_SelectBox {
            get {
                return ResourceManager.GetString("Menu_SelectBox", resourceCulture);
            }
        }
        
        internal static string Menu_TextArea {
            get {
                return ResourceManager.GetString("Menu_TextArea", resourceCulture);
            }
        }
        
        internal static string Menu_TextBox {
            get {
                return ResourceManager.GetString("Menu_TextBox", resourceCulture);
            }
        }
        
        internal static string Menu_TreeCombo {
            get {
                return ResourceManager.GetString("Menu_TreeCombo", resourceCulture);
            }
        }
        
        internal static string Menu_Undo {
            get {
                return ResourceManager.GetString("Menu_Undo", resourceCulture);
            }
        }
        
        internal static string Menu_ViewEdit {
            get {
                return ResourceManager.GetString("Menu_ViewEdit", resourceCulture);
            }
        }
        
        internal static string Menu_ViewMode {
            get {
                return ResourceManager.GetString("Menu_ViewMode", resourceCulture);
            }
        }
        
        internal static string Menu_WDatePicker {
            get {
                return ResourceManager.GetString("Menu_WDatePicker", resourceCulture);
            }
        }
        
        internal static string Menu_WDatePickerBeetWeen {
            get {
                return ResourceManager.GetString("Menu_WDatePickerBeetWeen", resourceCulture);
            }
        }
        
        internal static string MSG_Add {
            get {
                return ResourceManager.GetString("MSG_Add", resourceCulture);
            }
        }
        
        internal static string MSG_All {
            get {
                return ResourceManager.GetString("MSG_All", resourceCulture);
            }
        }
        
        internal static string MSG_Apply {
            get {
                return ResourceManager.GetString("MSG_Apply", resourceCulture);
            }
        }
        
        internal static string MSG_Back {
            get {
                return ResourceManager.GetString("MSG_Back", resourceCulture);
            }
        }
        
        internal static string MSG_BookMark {
            get {
                return ResourceManager.GetString("MSG_BookMark", resourceCulture);
            }
        }
        
        internal static string MSG_CanCel {
            get {
                return ResourceManager.GetString("MSG_CanCel", resourceCulture);
            }
        }
        
        internal static string MSG_Close {
            get {
                return ResourceManager.GetString("MSG_Close", resourceCulture);
            }
        }
        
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
        
        internal static string MSG_DataSourceDialog {
            get {
                return ResourceManager.GetString("MSG_DataSourceDialog", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_CONFIRM_ITEM {
            get {
                return ResourceManager.GetString("MSG_DELETE_CONFIRM_ITEM", resourceCulture);
            }
        }
        
        internal static string MSG_DeleteAll {
            get {
                return ResourceManager.GetString("MSG_DeleteAll", resourceCulture);
            }
        }
        
        internal static string MSG_FILE_OPEN_FAIL {
            get {
                return ResourceManager.GetString("MSG_FILE_OPEN_FAIL", resourceCulture);
            }
        }
        
        internal static string MSG_FILE_OVERWRITE_CONFIRM {
            get {
                return ResourceManager.GetString("MSG_FILE_OVERWRITE_CONFIRM", resourceCulture);
            }
        }
        
        internal static string MSG_FILE_SAVE_FAIL {
            get {
                return ResourceManager.GetString("MSG_FILE_SAVE_FAIL", resourceCulture);
            }
        }
        
        internal static string MSG_ImageDialog {
            get {
                return ResourceManager.GetString("MSG_ImageDialog", resourceCulture);
            }
        }
        
        internal static string MSG_Input_Period_Invalid {
            get {
                return ResourceManager.GetString("MSG_Input_Period_Invalid", resourceCulture);
            }
        }
        
        internal static string MSG_Invaild_Date_Format {
            get {
                return ResourceManager.GetString("MSG_Invaild_Date_Format", resourceCulture);
            }
        }
        
        internal static string MSG_ListAll {
            get {
                return ResourceManager.GetString("MSG_ListAll", resourceCulture);
            }
        }
        
        internal static string MSG_ListCount {
            get {
                return ResourceManager.GetString("MSG_ListCount", resourceCulture);
            }
        }
        
        internal static string MSG_NO {
            get {
                return ResourceManager.GetString("MSG_NO", resourceCulture);
            }
        }
        
        internal static string MSG_NO_AUTHORITY {
            get {
                return ResourceManager.GetString("MSG_NO_AUTHORITY", resourceCulture);
            }
        }
        
        internal static string MSG_No_Queries_Refresh {
            get {
                return ResourceManager.GetString("MSG_No_Queries_Refresh", resourceCulture);
            }
        }
        
        internal static string MSG_Printed_In_Excel {
            get {
                return ResourceManager.GetString("MSG_Printed_In_Excel", resourceCulture);
            }
        }
        
        internal static string MSG_Rename {
            get {
                return ResourceManager.GetString("MSG_Rename", resourceCulture);
            }
        }
        
        internal static string MSG_Report {
            get {
                return ResourceManager.GetString("MSG_Report", resourceCulture);
            }
        }
        
        internal static string MSG_ReportQuery {
            get {
                return ResourceManager.GetString("MSG_ReportQuery", resourceCulture);
            }
        }
        
        internal static string MSG_Search_Time_Display {
            get {
                return ResourceManager.GetString("MSG_Search_Time_Display", resourceCulture);
            }
        }
        
        internal static string MSG_SearchAll {
            get {
                return ResourceManager.GetString("MSG_SearchAll", resourceCulture);
            }
        }
        
        internal static string MSG_SelectedList {
            get {
                return ResourceManager.GetString("MSG_SelectedList", resourceCulture);
            }
        }
        
        internal static string MSG_SENDBACK {
            get {
                return ResourceManager.GetString("MSG_SENDBACK", resourceCulture);
            }
        }
        
        internal static string MSG_Server {
            get {
                return ResourceManager.GetString("MSG_Server", resourceCulture);
            }
        }
        
        internal static string MSG_ServerErro {
            get {
                return ResourceManager.GetString("MSG_ServerErro", resourceCulture);
            }
        }
        
        internal static string MSG_ServerQuery {
            get {
                return ResourceManager.GetString("MSG_ServerQuery", resourceCulture);
            }
        }
        
        internal static string MSG_SheetNameCheck {
            get {
                return ResourceManager.GetString("MSG_SheetNameCheck", resourceCulture);
            }
        }
        
        internal static string MSG_SheetNameLengthCheck {
            get {
                return ResourceManager.GetString("MSG_SheetNameLengthCheck", resourceCulture);
            }
        }
        
        internal static string MSG_SheetNameValidate {
            get {
                return ResourceManager.GetString("MSG_SheetNameValidate", resourceCulture);
            }
        }
        
        internal static string MSG_Sort {
            get {
                return ResourceManager.GetString("MSG_Sort", resourceCulture);
            }
        }
        
        internal static string MSG_SQL_CODE_NOT_FOUND {
            get {
                return ResourceManager.GetString("MSG_SQL_CODE_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string MSG_TextFile {
            get {
                return ResourceManager.GetString("MSG_TextFile", resourceCulture);
            }
        }
        
        internal static string MSG_TITLE_DEFAULT {
            get {
                return ResourceManager.GetString("MSG_TITLE_DEFAULT", resourceCulture);
            }
        }
        
        internal static string MSG_TITLE_DELETE {
            get {
                return ResourceManager.GetString("MSG_TITLE_DELETE", resourceCulture);
            }
        }
        
        internal static string MSG_UpLoad {
            get {
                return ResourceManager.GetString("MSG_UpLoad", resourceCulture);
            }
        }
        
        internal static string MSG_UseConditon {
            get {
                return ResourceManager.GetString("MSG_UseConditon", resourceCulture);
            }
        }
        
        internal static string MSG_Yes {
            get {
                return ResourceManager.GetString("MSG_Yes", resourceCulture);
            }
        }
    }
}
