namespace IXRIRIA.MATRIX.MultiLanguagePack.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MultiLanguage_ru {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MultiLanguage_ru() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage_ru", typeof(MultiLanguage_ru).Assembly);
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

        internal static string ActAssign {
            get {
                return ResourceManager.GetString("ActAssign", resourceCulture);
            }
        }

        internal static string ActCallMacro {
            get {
                return ResourceManager.GetString("ActCallMacro", resourceCulture);
            }
        }

        internal static string ActClear {
            get {
                return ResourceManager.GetString("ActClear", resourceCulture);
            }
        }

        internal static string ActControlProperty {
            get {
                return ResourceManager.GetString("ActControlProperty", resourceCulture);
            }
        }

        internal static string ActCopyPaste {
            get {
                return ResourceManager.GetString("ActCopyPaste", resourceCulture);
            }
        }

        internal static string ActHideRowCol {
            get {
                return ResourceManager.GetString("ActHideRowCol", resourceCulture);
            }
        }

        internal static string ActIf {
            get {
                return ResourceManager.GetString("ActIf", resourceCulture);
            }
        }

        internal static string ActInvokeWebService {
            get {
                return ResourceManager.GetString("ActInvokeWebService", resourceCulture);
            }
        }

        internal static string ActInvokeXAPI {
            get {
                return ResourceManager.GetString("ActInvokeXAPI", resourceCulture);
            }
        }

        internal static string ActiSequence {
            get {
                return ResourceManager.GetString("ActiSequence", resourceCulture);
            }
        }

        internal static string ActMessageBox {
            get {
                return ResourceManager.GetString("ActMessageBox", resourceCulture);
            }
        }

        internal static string ActPivotFieldValue {
            get {
                return ResourceManager.GetString("ActPivotFieldValue", resourceCulture);
            }
        }

        internal static string ActRange {
            get {
                return ResourceManager.GetString("ActRange", resourceCulture);
            }
        }

        internal static string ActRefreshData {
            get {
                return ResourceManager.GetString("ActRefreshData", resourceCulture);
            }
        }

        internal static string ActReportOpen {
            get {
                return ResourceManager.GetString("ActReportOpen", resourceCulture);
            }
        }

        internal static string ActSaveData {
            get {
                return ResourceManager.GetString("ActSaveData", resourceCulture);
            }
        }

        internal static string ActSheetActivate {
            get {
                return ResourceManager.GetString("ActSheetActivate", resourceCulture);
            }
        }

        internal static string ActShowHideCondition {
            get {
                return ResourceManager.GetString("ActShowHideCondition", resourceCulture);
            }
        }

        internal static string AppLocked {
            get {
                return ResourceManager.GetString("AppLocked", resourceCulture);
            }
        }

        internal static string BeforeMacroCanceled {
            get {
                return ResourceManager.GetString("BeforeMacroCanceled", resourceCulture);
            }
        }

        internal static string Canceled {
            get {
                return ResourceManager.GetString("Canceled", resourceCulture);
            }
        }

        internal static string CancelPressESCKey {
            get {
                return ResourceManager.GetString("CancelPressESCKey", resourceCulture);
            }
        }

        internal static string CategoryActivity {
            get {
                return ResourceManager.GetString("CategoryActivity", resourceCulture);
            }
        }

        internal static string CategoryExcel {
            get {
                return ResourceManager.GetString("CategoryExcel", resourceCulture);
            }
        }

        internal static string CategoryFlow {
            get {
                return ResourceManager.GetString("CategoryFlow", resourceCulture);
            }
        }

        internal static string CategoryMining {
            get {
                return ResourceManager.GetString("CategoryMining", resourceCulture);
            }
        }

        internal static string CategoryStat {
            get {
                return ResourceManager.GetString("CategoryStat", resourceCulture);
            }
        }

        internal static string cbtnAllReplace {
            get {
                return ResourceManager.GetString("cbtnAllReplace", resourceCulture);
            }
        }

        internal static string cbtnConnect {
            get {
                return ResourceManager.GetString("cbtnConnect", resourceCulture);
            }
        }

        internal static string cbtnNextFind {
            get {
                return ResourceManager.GetString("cbtnNextFind", resourceCulture);
            }
        }

        internal static string cbtnReplace {
            get {
                return ResourceManager.GetString("cbtnReplace", resourceCulture);
            }
        }

        internal static string cbtnSearch {
            get {
                return ResourceManager.GetString("cbtnSearch", resourceCulture);
            }
        }

        internal static string cbtnSelect {
            get {
                return ResourceManager.GetString("cbtnSelect", resourceCulture);
            }
        }

        internal static string COMMON_001 {
            get {
                return ResourceManager.GetString("COMMON_001", resourceCulture);
            }
        }

        internal static string COMMON_006 {
            get {
                return ResourceManager.GetString("COMMON_006", resourceCulture);
            }
        }

        internal static string COMMON_007 {
            get {
                return ResourceManager.GetString("COMMON_007", resourceCulture);
            }
        }

        internal static string COMMON_008 {
            get {
                return ResourceManager.GetString("COMMON_008", resourceCulture);
            }
        }

        internal static string COMMON_009 {
            get {
                return ResourceManager.GetString("COMMON_009", resourceCulture);
            }
        }

        internal static string COMMON_010 {
            get {
                return ResourceManager.GetString("COMMON_010", resourceCulture);
            }
        }

        internal static string COMMON_010_01 {
            get {
                return ResourceManager.GetString("COMMON_010_01", resourceCulture);
            }
        }

        internal static string COMMON_011 {
            get {
                return ResourceManager.GetString("COMMON_011", resourceCulture);
            }
        }

        internal static string COMMON_011_01 {
            get {
                return ResourceManager.GetString("COMMON_011_01", resourceCulture);
            }
        }

        internal static string COMMON_011_02 {
            get {
                return ResourceManager.GetString("COMMON_011_02", resourceCulture);
            }
        }

        internal static string COMMON_012 {
            get {
                return ResourceManager.GetString("COMMON_012", resourceCulture);
            }
        }

        internal static string COMMON_013 {
            get {
                return ResourceManager.GetString("COMMON_013", resourceCulture);
            }
        }

        internal static string COMMON_014 {
            get {
                return ResourceManager.GetString("COMMON_014", resourceCulture);
            }
        }

        internal static string COMMON_015 {
            get {
                return ResourceManager.GetString("COMMON_015", resourceCulture);
            }
        }

        internal static string COMMON_016 {
            get {
                return ResourceManager.GetString("COMMON_016", resourceCulture);
            }
        }

        internal static string COMMON_017 {
            get {
                return ResourceManager.GetString("COMMON_017", resourceCulture);
            }
        }

        internal static string COMMON_018 {
            get {
                return ResourceManager.GetString("COMMON_018", resourceCulture);
            }
        }

        internal static string COMMON_019 {
            get {
                return ResourceManager.GetString("COMMON_019", resourceCulture);
            }
        }

        internal static string COMMON_020 {
            get {
                return ResourceManager.GetString("COMMON_020", resourceCulture);
            }
        }

        internal static string COMMON_021 {
            get {
                return ResourceManager.GetString("COMMON_021", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_001 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_001", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_001_02 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_001_02", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_001_04 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_001_04", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_002 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_002", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_003 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_003", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_004 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_004", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_005 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_005", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_006 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_006", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_007 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_007", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_008 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_008", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_009 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_009", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_010 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_010", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_011 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_011", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_011_2 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_011_2", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_012 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_012", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_014 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_014", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_014_01 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_014_01", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_015 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_015", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_015_1 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_015_1", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_016 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_016", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_017 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_017", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_018 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_018", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_019 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_019", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_020 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_020", resourceCulture);
            }
        }

        internal static string COMMON_MEMU_022 {
            get {
                return ResourceManager.GetString("COMMON_MEMU_022", resourceCulture);
            }
        }

        internal static string COMMON_SCRIPT_01 {
            get {
                return ResourceManager.GetString("COMMON_SCRIPT_01", resourceCulture);
            }
        }

        internal static string ConditionResult {
            get {
                return ResourceManager.GetString("ConditionResult", resourceCulture);
            }
        }

        internal static string ConditionTipText {
            get {
                return ResourceManager.GetString("ConditionTipText", resourceCulture);
            }
        }

        internal static string CONTEXT_MENU_mAlign {
            get {
                return ResourceManager.GetString("CONTEXT_MENU_mAlign", resourceCulture);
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

        internal static string ConvertToTable {
            get {
                return ResourceManager.GetString("ConvertToTable", resourceCulture);
            }
        }

        internal static string CopyColumWidth {
            get {
                return ResourceManager.GetString("CopyColumWidth", resourceCulture);
            }
        }

        internal static string CopyFormula {
            get {
                return ResourceManager.GetString("CopyFormula", resourceCulture);
            }
        }

        internal static string CopyNote {
            get {
                return ResourceManager.GetString("CopyNote", resourceCulture);
            }
        }

        internal static string CopyOnlyContent {
            get {
                return ResourceManager.GetString("CopyOnlyContent", resourceCulture);
            }
        }

        internal static string CopyShiftRC {
            get {
                return ResourceManager.GetString("CopyShiftRC", resourceCulture);
            }
        }

        internal static string CopyValidation {
            get {
                return ResourceManager.GetString("CopyValidation", resourceCulture);
            }
        }

        internal static string CreateVariable {
            get {
                return ResourceManager.GetString("CreateVariable", resourceCulture);
            }
        }

        internal static string ctxtDCMColumn1 {
            get {
                return ResourceManager.GetString("ctxtDCMColumn1", resourceCulture);
            }
        }

        internal static string ctxtDCMTip {
            get {
                return ResourceManager.GetString("ctxtDCMTip", resourceCulture);
            }
        }

        internal static string ctxtDisconnectedDBStatus {
            get {
                return ResourceManager.GetString("ctxtDisconnectedDBStatus", resourceCulture);
            }
        }

        internal static string ctxtExportStatus {
            get {
                return ResourceManager.GetString("ctxtExportStatus", resourceCulture);
            }
        }

        internal static string ctxtProcessingStatus {
            get {
                return ResourceManager.GetString("ctxtProcessingStatus", resourceCulture);
            }
        }

        internal static string ctxtProcResultStatus {
            get {
                return ResourceManager.GetString("ctxtProcResultStatus", resourceCulture);
            }
        }

        internal static string ctxtWaitingStatus {
            get {
                return ResourceManager.GetString("ctxtWaitingStatus", resourceCulture);
            }
        }

        internal static string DownSecurityWarning {
            get {
                return ResourceManager.GetString("DownSecurityWarning", resourceCulture);
            }
        }

        internal static string DownVolume {
            get {
                return ResourceManager.GetString("DownVolume", resourceCulture);
            }
        }

        internal static string DropActivityHere {
            get {
                return ResourceManager.GetString("DropActivityHere", resourceCulture);
            }
        }

        internal static string dsTypeiMETA {
            get {
                return ResourceManager.GetString("dsTypeiMETA", resourceCulture);
            }
        }

        internal static string ErrFileInUse {
            get {
                return ResourceManager.GetString("ErrFileInUse", resourceCulture);
            }
        }

        internal static string ErrNoRefreshData {
            get {
                return ResourceManager.GetString("ErrNoRefreshData", resourceCulture);
            }
        }

        internal static string ErrRefreshData {
            get {
                return ResourceManager.GetString("ErrRefreshData", resourceCulture);
            }
        }

        internal static string errVersionRead {
            get {
                return ResourceManager.GetString("errVersionRead", resourceCulture);
            }
        }

        internal static string ExportFileFilter {
            get {
                return ResourceManager.GetString("ExportFileFilter", resourceCulture);
            }
        }

        internal static string ExportFileFilterXlsb {
            get {
                return ResourceManager.GetString("ExportFileFilterXlsb", resourceCulture);
            }
        }

        internal static string ExportFileFilterXlsx {
            get {
                return ResourceManager.GetString("ExportFileFilterXlsx", resourceCulture);
            }
        }

        internal static string FullScreen {
            get {
                return ResourceManager.GetString("FullScreen", resourceCulture);
            }
        }

        internal static string InputCelAddress {
            get {
                return ResourceManager.GetString("InputCelAddress", resourceCulture);
            }
        }

        internal static string InputExpression {
            get {
                return ResourceManager.GetString("InputExpression", resourceCulture);
            }
        }

        internal static string InputMessage {
            get {
                return ResourceManager.GetString("InputMessage", resourceCulture);
            }
        }

        internal static string InputURL {
            get {
                return ResourceManager.GetString("InputURL", resourceCulture);
            }
        }

        internal static string InputVariableValue {
            get {
                return ResourceManager.GetString("InputVariableValue", resourceCulture);
            }
        }

        internal static string InsufficientPrivilege {
            get {
                return ResourceManager.GetString("InsufficientPrivilege", resourceCulture);
            }
        }

        internal static string InvalidDropActivity {
            get {
                return ResourceManager.GetString("InvalidDropActivity", resourceCulture);
            }
        }

        internal static string InvalidFileName {
            get {
                return ResourceManager.GetString("InvalidFileName", resourceCulture);
            }
        }

        internal static string InvalidSelectedTarget {
            get {
                return ResourceManager.GetString("InvalidSelectedTarget", resourceCulture);
            }
        }

        internal static string lblAbout {
            get {
                return ResourceManager.GetString("lblAbout", resourceCulture);
            }
        }

        internal static string lblActDataSet {
            get {
                return ResourceManager.GetString("lblActDataSet", resourceCulture);
            }
        }

        internal static string lblActionPlan {
            get {
                return ResourceManager.GetString("lblActionPlan", resourceCulture);
            }
        }

        internal static string lblAdd {
            get {
                return ResourceManager.GetString("lblAdd", resourceCulture);
            }
        }

        internal static string lblAddDataset {
            get {
                return ResourceManager.GetString("lblAddDataset", resourceCulture);
            }
        }

        internal static string lblAddress {
            get {
                return ResourceManager.GetString("lblAddress", resourceCulture);
            }
        }

        internal static string lblAddTab {
            get {
                return ResourceManager.GetString("lblAddTab", resourceCulture);
            }
        }

        internal static string lblAddWriteDataset {
            get {
                return ResourceManager.GetString("lblAddWriteDataset", resourceCulture);
            }
        }

        internal static string lblAddWriteDatasetTip {
            get {
                return ResourceManager.GetString("lblAddWriteDatasetTip", resourceCulture);
            }
        }

        internal static string lblAfter {
            get {
                return ResourceManager.GetString("lblAfter", resourceCulture);
            }
        }

        internal static string lblAllExpandOrCollapse {
            get {
                return ResourceManager.GetString("lblAllExpandOrCollapse", resourceCulture);
            }
        }

        internal static string lblAnotherReport {
            get {
                return ResourceManager.GetString("lblAnotherReport", resourceCulture);
            }
        }

        internal static string lblApply {
            get {
                return ResourceManager.GetString("lblApply", resourceCulture);
            }
        }

        internal static string lblAutoBackPath {
            get {
                return ResourceManager.GetString("lblAutoBackPath", resourceCulture);
            }
        }

        internal static string lblAutoLogin {
            get {
                return ResourceManager.GetString("lblAutoLogin", resourceCulture);
            }
        }

        internal static string lblAutoRefreshDesc {
            get {
                return ResourceManager.GetString("lblAutoRefreshDesc", resourceCulture);
            }
        }

        internal static string lblBackupCreate {
            get {
                return ResourceManager.GetString("lblBackupCreate", resourceCulture);
            }
        }

        internal static string lblBackupPeriod {
            get {
                return ResourceManager.GetString("lblBackupPeriod", resourceCulture);
            }
        }

        internal static string lblBaseCell {
            get {
                return ResourceManager.GetString("lblBaseCell", resourceCulture);
            }
        }

        internal static string lblBefore {
            get {
                return ResourceManager.GetString("lblBefore", resourceCulture);
            }
        }

        internal static string lblBeforeSheet {
            get {
                return ResourceManager.GetString("lblBeforeSheet", resourceCulture);
            }
        }

        internal static string lblBottom {
            get {
                return ResourceManager.GetString("lblBottom", resourceCulture);
            }
        }

        internal static string lblButtonAbout {
            get {
                return ResourceManager.GetString("lblButtonAbout", resourceCulture);
            }
        }

        internal static string lblButtonConditionControl {
            get {
                return ResourceManager.GetString("lblButtonConditionControl", resourceCulture);
            }
        }

        internal static string lblButtonDataLookup {
            get {
                return ResourceManager.GetString("lblButtonDataLookup", resourceCulture);
            }
        }

        internal static string lblButtonDatasetManager {
            get {
                return ResourceManager.GetString("lblButtonDatasetManager", resourceCulture);
            }
        }

        internal static string lblButtonDBBot {
            get {
                return ResourceManager.GetString("lblButtonDBBot", resourceCulture);
            }
        }

        internal static string lblButtonLog {
            get {
                return ResourceManager.GetString("lblButtonLog", resourceCulture);
            }
        }

        internal static string lblButtonLogin {
            get {
                return ResourceManager.GetString("lblButtonLogin", resourceCulture);
            }
        }

        internal static string lblButtonNew {
            get {
                return ResourceManager.GetString("lblButtonNew", resourceCulture);
            }
        }

        internal static string lblButtonOpen {
            get {
                return ResourceManager.GetString("lblButtonOpen", resourceCulture);
            }
        }

        internal static string lblButtonProcessBot {
            get {
                return ResourceManager.GetString("lblButtonProcessBot", resourceCulture);
            }
        }

        internal static string lblButtonSave {
            get {
                return ResourceManager.GetString("lblButtonSave", resourceCulture);
            }
        }

        internal static string lblButtonSaveAs {
            get {
                return ResourceManager.GetString("lblButtonSaveAs", resourceCulture);
            }
        }

        internal static string lblButtonUIBot {
            get {
                return ResourceManager.GetString("lblButtonUIBot", resourceCulture);
            }
        }

        internal static string lblButtonUploadPlan {
            get {
                return ResourceManager.GetString("lblButtonUploadPlan", resourceCulture);
            }
        }

        internal static string lblButtonUtility {
            get {
                return ResourceManager.GetString("lblButtonUtility", resourceCulture);
            }
        }

        internal static string lblCache {
            get {
                return ResourceManager.GetString("lblCache", resourceCulture);
            }
        }

        internal static string lblCacheList {
            get {
                return ResourceManager.GetString("lblCacheList", resourceCulture);
            }
        }

        internal static string lblCacheManagement {
            get {
                return ResourceManager.GetString("lblCacheManagement", resourceCulture);
            }
        }

        internal static string lblCancel {
            get {
                return ResourceManager.GetString("lblCancel", resourceCulture);
            }
        }

        internal static string lblCategory {
            get {
                return ResourceManager.GetString("lblCategory", resourceCulture);
            }
        }

        internal static string lblCellLocation {
            get {
                return ResourceManager.GetString("lblCellLocation", resourceCulture);
            }
        }

        internal static string lblCellSelected {
            get {
                return ResourceManager.GetString("lblCellSelected", resourceCulture);
            }
        }

        internal static string lblCellType {
            get {
                return ResourceManager.GetString("lblCellType", resourceCulture);
            }
        }

        internal static string lblChildFolderAllExpand {
            get {
                return ResourceManager.GetString("lblChildFolderAllExpand", resourceCulture);
            }
        }

        internal static string lblClearData {
            get {
                return ResourceManager.GetString("lblClearData", resourceCulture);
            }
        }

        internal static string lblClearDataTip {
            get {
                return ResourceManager.GetString("lblClearDataTip", resourceCulture);
            }
        }

        internal static string lblClearSheet {
            get {
                return ResourceManager.GetString("lblClearSheet", resourceCulture);
            }
        }

        internal static string lblClose {
            get {
                return ResourceManager.GetString("lblClose", resourceCulture);
            }
        }

        internal static string lblColumn {
            get {
                return ResourceManager.GetString("lblColumn", resourceCulture);
            }
        }

        internal static string lblCondition {
            get {
                return ResourceManager.GetString("lblCondition", resourceCulture);
            }
        }

        internal static string lblConditionControlArea {
            get {
                return ResourceManager.GetString("lblConditionControlArea", resourceCulture);
            }
        }

        internal static string lblConditionDesign {
            get {
                return ResourceManager.GetString("lblConditionDesign", resourceCulture);
            }
        }

        internal static string lblConditionFalse {
            get {
                return ResourceManager.GetString("lblConditionFalse", resourceCulture);
            }
        }

        internal static string lblConditionTrue {
            get {
                return ResourceManager.GetString("lblConditionTrue", resourceCulture);
            }
        }

        internal static string lblConditionWindow {
            get {
                return ResourceManager.GetString("lblConditionWindow", resourceCulture);
            }
        }

        internal static string lblConfirmPassword {
            get {
                return ResourceManager.GetString("lblConfirmPassword", resourceCulture);
            }
        }

        internal static string lblContact {
            get {
                return ResourceManager.GetString("lblContact", resourceCulture);
            }
        }

        internal static string lblControl {
            get {
                return ResourceManager.GetString("lblControl", resourceCulture);
            }
        }

        internal static string lblControlAdd {
            get {
                return ResourceManager.GetString("lblControlAdd", resourceCulture);
            }
        }

        internal static string lblControlSheetAync {
            get {
                return ResourceManager.GetString("lblControlSheetAync", resourceCulture);
            }
        }

        internal static string lblCopy {
            get {
                return ResourceManager.GetString("lblCopy", resourceCulture);
            }
        }

        internal static string lblCopyright {
            get {
                return ResourceManager.GetString("lblCopyright", resourceCulture);
            }
        }

        internal static string lblCreateCondition {
            get {
                return ResourceManager.GetString("lblCreateCondition", resourceCulture);
            }
        }

        internal static string lblCreateCopy {
            get {
                return ResourceManager.GetString("lblCreateCopy", resourceCulture);
            }
        }

        internal static string lblCRUD {
            get {
                return ResourceManager.GetString("lblCRUD", resourceCulture);
            }
        }

        internal static string lblCurrentPassword {
            get {
                return ResourceManager.GetString("lblCurrentPassword", resourceCulture);
            }
        }

        internal static string lblCurrentReport {
            get {
                return ResourceManager.GetString("lblCurrentReport", resourceCulture);
            }
        }

        internal static string lblCustom {
            get {
                return ResourceManager.GetString("lblCustom", resourceCulture);
            }
        }

        internal static string lblData {
            get {
                return ResourceManager.GetString("lblData", resourceCulture);
            }
        }

        internal static string lblDataCount {
            get {
                return ResourceManager.GetString("lblDataCount", resourceCulture);
            }
        }

        internal static string lblDataHeader {
            get {
                return ResourceManager.GetString("lblDataHeader", resourceCulture);
            }
        }

        internal static string lblDataOnly {
            get {
                return ResourceManager.GetString("lblDataOnly", resourceCulture);
            }
        }

        internal static string lblDataOnlyDesc {
            get {
                return ResourceManager.GetString("lblDataOnlyDesc", resourceCulture);
            }
        }

        internal static string lblDataset {
            get {
                return ResourceManager.GetString("lblDataset", resourceCulture);
            }
        }

        internal static string lblDatasetList {
            get {
                return ResourceManager.GetString("lblDatasetList", resourceCulture);
            }
        }

        internal static string lblDatasetManager {
            get {
                return ResourceManager.GetString("lblDatasetManager", resourceCulture);
            }
        }

        internal static string lblDatasetName {
            get {
                return ResourceManager.GetString("lblDatasetName", resourceCulture);
            }
        }

        internal static string lblDatasetOnly {
            get {
                return ResourceManager.GetString("lblDatasetOnly", resourceCulture);
            }
        }

        internal static string lblDatasetRename {
            get {
                return ResourceManager.GetString("lblDatasetRename", resourceCulture);
            }
        }

        internal static string lblDatasetType {
            get {
                return ResourceManager.GetString("lblDatasetType", resourceCulture);
            }
        }

        internal static string lblDatasetWindow {
            get {
                return ResourceManager.GetString("lblDatasetWindow", resourceCulture);
            }
        }

        internal static string lblDate {
            get {
                return ResourceManager.GetString("lblDate", resourceCulture);
            }
        }

        internal static string lblDay {
            get {
                return ResourceManager.GetString("lblDay", resourceCulture);
            }
        }

        internal static string lblDefault {
            get {
                return ResourceManager.GetString("lblDefault", resourceCulture);
            }
        }

        internal static string lblDefaultSetting {
            get {
                return ResourceManager.GetString("lblDefaultSetting", resourceCulture);
            }
        }

        internal static string lblDescription {
            get {
                return ResourceManager.GetString("lblDescription", resourceCulture);
            }
        }

        internal static string lblDesignerExcuteOption {
            get {
                return ResourceManager.GetString("lblDesignerExcuteOption", resourceCulture);
            }
        }

        internal static string lblDetail {
            get {
                return ResourceManager.GetString("lblDetail", resourceCulture);
            }
        }

        internal static string lblDisconnect {
            get {
                return ResourceManager.GetString("lblDisconnect", resourceCulture);
            }
        }

        internal static string lblDisconnectDataset {
            get {
                return ResourceManager.GetString("lblDisconnectDataset", resourceCulture);
            }
        }

        internal static string lblDisconnectDatasetTip {
            get {
                return ResourceManager.GetString("lblDisconnectDatasetTip", resourceCulture);
            }
        }

        internal static string lblDisplayFreezePaness {
            get {
                return ResourceManager.GetString("lblDisplayFreezePaness", resourceCulture);
            }
        }

        internal static string lblDownload {
            get {
                return ResourceManager.GetString("lblDownload", resourceCulture);
            }
        }

        internal static string lblDSNew {
            get {
                return ResourceManager.GetString("lblDSNew", resourceCulture);
            }
        }

        internal static string lblEASELInfo {
            get {
                return ResourceManager.GetString("lblEASELInfo", resourceCulture);
            }
        }

        internal static string lblEdit {
            get {
                return ResourceManager.GetString("lblEdit", resourceCulture);
            }
        }

        internal static string lblEditReport {
            get {
                return ResourceManager.GetString("lblEditReport", resourceCulture);
            }
        }

        internal static string lblElapsedTime {
            get {
                return ResourceManager.GetString("lblElapsedTime", resourceCulture);
            }
        }

        internal static string lblEmptyDatasetName {
            get {
                return ResourceManager.GetString("lblEmptyDatasetName", resourceCulture);
            }
        }

        internal static string lblExcelDwonload {
            get {
                return ResourceManager.GetString("lblExcelDwonload", resourceCulture);
            }
        }

        internal static string lblExecuteGroup {
            get {
                return ResourceManager.GetString("lblExecuteGroup", resourceCulture);
            }
        }

        internal static string lblExecuteType {
            get {
                return ResourceManager.GetString("lblExecuteType", resourceCulture);
            }
        }

        internal static string lblExpandCurrentRegion {
            get {
                return ResourceManager.GetString("lblExpandCurrentRegion", resourceCulture);
            }
        }

        internal static string lblFAQ {
            get {
                return ResourceManager.GetString("lblFAQ", resourceCulture);
            }
        }

        internal static string lblFavorites {
            get {
                return ResourceManager.GetString("lblFavorites", resourceCulture);
            }
        }

        internal static string lblFile {
            get {
                return ResourceManager.GetString("lblFile", resourceCulture);
            }
        }

        internal static string lblFileDown {
            get {
                return ResourceManager.GetString("lblFileDown", resourceCulture);
            }
        }

        internal static string lblFileFilter {
            get {
                return ResourceManager.GetString("lblFileFilter", resourceCulture);
            }
        }

        internal static string lblFileOpen {
            get {
                return ResourceManager.GetString("lblFileOpen", resourceCulture);
            }
        }

        internal static string lblFinish {
            get {
                return ResourceManager.GetString("lblFinish", resourceCulture);
            }
        }

        internal static string lblFixReport {
            get {
                return ResourceManager.GetString("lblFixReport", resourceCulture);
            }
        }

        internal static string lblFlow {
            get {
                return ResourceManager.GetString("lblFlow", resourceCulture);
            }
        }

        internal static string lblFormat {
            get {
                return ResourceManager.GetString("lblFormat", resourceCulture);
            }
        }

        internal static string lblFormatLayout {
            get {
                return ResourceManager.GetString("lblFormatLayout", resourceCulture);
            }
        }

        internal static string lblFormulaBar {
            get {
                return ResourceManager.GetString("lblFormulaBar", resourceCulture);
            }
        }

        internal static string lblFunctionName {
            get {
                return ResourceManager.GetString("lblFunctionName", resourceCulture);
            }
        }

        internal static string lblGotoDataTip {
            get {
                return ResourceManager.GetString("lblGotoDataTip", resourceCulture);
            }
        }

        internal static string lblGotoOutput {
            get {
                return ResourceManager.GetString("lblGotoOutput", resourceCulture);
            }
        }

        internal static string lblHeader {
            get {
                return ResourceManager.GetString("lblHeader", resourceCulture);
            }
        }

        internal static string lblHomepage {
            get {
                return ResourceManager.GetString("lblHomepage", resourceCulture);
            }
        }

        internal static string lbliMETA {
            get {
                return ResourceManager.GetString("lbliMETA", resourceCulture);
            }
        }

        internal static string lblInfo {
            get {
                return ResourceManager.GetString("lblInfo", resourceCulture);
            }
        }

        internal static string lblInputDatasetName {
            get {
                return ResourceManager.GetString("lblInputDatasetName", resourceCulture);
            }
        }

        internal static string lblInputFormula {
            get {
                return ResourceManager.GetString("lblInputFormula", resourceCulture);
            }
        }

        internal static string lblInputMacroName {
            get {
                return ResourceManager.GetString("lblInputMacroName", resourceCulture);
            }
        }

        internal static string lblitem {
            get {
                return ResourceManager.GetString("lblitem", resourceCulture);
            }
        }

        internal static string lblKeepFormat {
            get {
                return ResourceManager.GetString("lblKeepFormat", resourceCulture);
            }
        }

        internal static string lblLabel {
            get {
                return ResourceManager.GetString("lblLabel", resourceCulture);
            }
        }

        internal static string lblLanguage {
            get {
                return ResourceManager.GetString("lblLanguage", resourceCulture);
            }
        }

        internal static string lblLastUpdateDate {
            get {
                return ResourceManager.GetString("lblLastUpdateDate", resourceCulture);
            }
        }

        internal static string lblLimitWorkbook {
            get {
                return ResourceManager.GetString("lblLimitWorkbook", resourceCulture);
            }
        }

        internal static string lblLinkedCell {
            get {
                return ResourceManager.GetString("lblLinkedCell", resourceCulture);
            }
        }

        internal static string lblList {
            get {
                return ResourceManager.GetString("lblList", resourceCulture);
            }
        }

        internal static string lblLoadRefresh {
            get {
                return ResourceManager.GetString("lblLoadRefresh", resourceCulture);
            }
        }

        internal static string lblLogin {
            get {
                return ResourceManager.GetString("lblLogin", resourceCulture);
            }
        }

        internal static string lblLogout {
            get {
                return ResourceManager.GetString("lblLogout", resourceCulture);
            }
        }

        internal static string lblManagement {
            get {
                return ResourceManager.GetString("lblManagement", resourceCulture);
            }
        }

        internal static string lblMax {
            get {
                return ResourceManager.GetString("lblMax", resourceCulture);
            }
        }

        internal static string lblMin {
            get {
                return ResourceManager.GetString("lblMin", resourceCulture);
            }
        }

        internal static string lblModify {
            get {
                return ResourceManager.GetString("lblModify", resourceCulture);
            }
        }

        internal static string lblMoveOrCopy {
            get {
                return ResourceManager.GetString("lblMoveOrCopy", resourceCulture);
            }
        }

        internal static string lblMoveToEnd {
            get {
                return ResourceManager.GetString("lblMoveToEnd", resourceCulture);
            }
        }

        internal static string lblMultiControl {
            get {
                return ResourceManager.GetString("lblMultiControl", resourceCulture);
            }
        }

        internal static string lblMyFolder {
            get {
                return ResourceManager.GetString("lblMyFolder", resourceCulture);
            }
        }

        internal static string lblName {
            get {
                return ResourceManager.GetString("lblName", resourceCulture);
            }
        }

        internal static string lblNameDefineTitle {
            get {
                return ResourceManager.GetString("lblNameDefineTitle", resourceCulture);
            }
        }

        internal static string lblNewBook {
            get {
                return ResourceManager.GetString("lblNewBook", resourceCulture);
            }
        }

        internal static string lblNewBookName {
            get {
                return ResourceManager.GetString("lblNewBookName", resourceCulture);
            }
        }

        internal static string lblNewiMETA {
            get {
                return ResourceManager.GetString("lblNewiMETA", resourceCulture);
            }
        }

        internal static string lblNewPassword {
            get {
                return ResourceManager.GetString("lblNewPassword", resourceCulture);
            }
        }

        internal static string lblNewQueryEditor {
            get {
                return ResourceManager.GetString("lblNewQueryEditor", resourceCulture);
            }
        }

        internal static string lblNext {
            get {
                return ResourceManager.GetString("lblNext", resourceCulture);
            }
        }

        internal static string lblNotice {
            get {
                return ResourceManager.GetString("lblNotice", resourceCulture);
            }
        }

        internal static string lblOK {
            get {
                return ResourceManager.GetString("lblOK", resourceCulture);
            }
        }

        internal static string lblOpenorDownQuestion {
            get {
                return ResourceManager.GetString("lblOpenorDownQuestion", resourceCulture);
            }
        }

        internal static string lblOpenTemplate {
            get {
                return ResourceManager.GetString("lblOpenTemplate", resourceCulture);
            }
        }

        internal static string lblOrderofExecute {
            get {
                return ResourceManager.GetString("lblOrderofExecute", resourceCulture);
            }
        }

        internal static string lblOutput {
            get {
                return ResourceManager.GetString("lblOutput", resourceCulture);
            }
        }

        internal static string lblOutputStartCell {
            get {
                return ResourceManager.GetString("lblOutputStartCell", resourceCulture);
            }
        }

        internal static string lblOutputTypeSet {
            get {
                return ResourceManager.GetString("lblOutputTypeSet", resourceCulture);
            }
        }

        internal static string lblPassword {
            get {
                return ResourceManager.GetString("lblPassword", resourceCulture);
            }
        }

        internal static string lblPaste {
            get {
                return ResourceManager.GetString("lblPaste", resourceCulture);
            }
        }

        internal static string lblPersonal {
            get {
                return ResourceManager.GetString("lblPersonal", resourceCulture);
            }
        }

        internal static string lblPivot {
            get {
                return ResourceManager.GetString("lblPivot", resourceCulture);
            }
        }

        internal static string lblPopup {
            get {
                return ResourceManager.GetString("lblPopup", resourceCulture);
            }
        }

        internal static string lblPopupCount {
            get {
                return ResourceManager.GetString("lblPopupCount", resourceCulture);
            }
        }

        internal static string lblPortalInfo {
            get {
                return ResourceManager.GetString("lblPortalInfo", resourceCulture);
            }
        }

        internal static string lblPotalCount {
            get {
                return ResourceManager.GetString("lblPotalCount", resourceCulture);
            }
        }

        internal static string lblPotalExcuteOption {
            get {
                return ResourceManager.GetString("lblPotalExcuteOption", resourceCulture);
            }
        }

        internal static string lblPrev {
            get {
                return ResourceManager.GetString("lblPrev", resourceCulture);
            }
        }

        internal static string lblPrint {
            get {
                return ResourceManager.GetString("lblPrint", resourceCulture);
            }
        }

        internal static string lblPropertyDataset {
            get {
                return ResourceManager.GetString("lblPropertyDataset", resourceCulture);
            }
        }

        internal static string lblPublicFolder {
            get {
                return ResourceManager.GetString("lblPublicFolder", resourceCulture);
            }
        }

        internal static string lblQandA {
            get {
                return ResourceManager.GetString("lblQandA", resourceCulture);
            }
        }

        internal static string lblQueryMonitor {
            get {
                return ResourceManager.GetString("lblQueryMonitor", resourceCulture);
            }
        }

        internal static string lblQuerySave {
            get {
                return ResourceManager.GetString("lblQuerySave", resourceCulture);
            }
        }

        internal static string lblRefreshAllSheet {
            get {
                return ResourceManager.GetString("lblRefreshAllSheet", resourceCulture);
            }
        }

        internal static string lblRefreshCurrentSheet {
            get {
                return ResourceManager.GetString("lblRefreshCurrentSheet", resourceCulture);
            }
        }

        internal static string lblRefreshData {
            get {
                return ResourceManager.GetString("lblRefreshData", resourceCulture);
            }
        }

        internal static string lblRefreshDataSet {
            get {
                return ResourceManager.GetString("lblRefreshDataSet", resourceCulture);
            }
        }

        internal static string lblRefreshDataTip {
            get {
                return ResourceManager.GetString("lblRefreshDataTip", resourceCulture);
            }
        }

        internal static string lblRefreshMacro {
            get {
                return ResourceManager.GetString("lblRefreshMacro", resourceCulture);
            }
        }

        internal static string lblRefreshSet {
            get {
                return ResourceManager.GetString("lblRefreshSet", resourceCulture);
            }
        }

        internal static string lblRefreshSheet {
            get {
                return ResourceManager.GetString("lblRefreshSheet", resourceCulture);
            }
        }

        internal static string lblReportBakup {
            get {
                return ResourceManager.GetString("lblReportBakup", resourceCulture);
            }
        }

        internal static string lblReportCode {
            get {
                return ResourceManager.GetString("lblReportCode", resourceCulture);
            }
        }

        internal static string lblReportList {
            get {
                return ResourceManager.GetString("lblReportList", resourceCulture);
            }
        }

        internal static string lblReportName {
            get {
                return ResourceManager.GetString("lblReportName", resourceCulture);
            }
        }

        internal static string lblRestore {
            get {
                return ResourceManager.GetString("lblRestore", resourceCulture);
            }
        }

        internal static string lblRight {
            get {
                return ResourceManager.GetString("lblRight", resourceCulture);
            }
        }

        internal static string lblRootFolderRefresh {
            get {
                return ResourceManager.GetString("lblRootFolderRefresh", resourceCulture);
            }
        }

        internal static string lblRow {
            get {
                return ResourceManager.GetString("lblRow", resourceCulture);
            }
        }

        internal static string lblRun {
            get {
                return ResourceManager.GetString("lblRun", resourceCulture);
            }
        }

        internal static string lblRunSequentially {
            get {
                return ResourceManager.GetString("lblRunSequentially", resourceCulture);
            }
        }

        internal static string lblSaveAs {
            get {
                return ResourceManager.GetString("lblSaveAs", resourceCulture);
            }
        }

        internal static string lblSaveFileFilter {
            get {
                return ResourceManager.GetString("lblSaveFileFilter", resourceCulture);
            }
        }

        internal static string lblSaveTemplate {
            get {
                return ResourceManager.GetString("lblSaveTemplate", resourceCulture);
            }
        }

        internal static string lblScheduleAdd {
            get {
                return ResourceManager.GetString("lblScheduleAdd", resourceCulture);
            }
        }

        internal static string lblScheduleExecute {
            get {
                return ResourceManager.GetString("lblScheduleExecute", resourceCulture);
            }
        }

        internal static string lblSelectPivotField {
            get {
                return ResourceManager.GetString("lblSelectPivotField", resourceCulture);
            }
        }

        internal static string lblSelectSheet {
            get {
                return ResourceManager.GetString("lblSelectSheet", resourceCulture);
            }
        }

        internal static string lblServerConfiguration {
            get {
                return ResourceManager.GetString("lblServerConfiguration", resourceCulture);
            }
        }

        internal static string lblServerName {
            get {
                return ResourceManager.GetString("lblServerName", resourceCulture);
            }
        }

        internal static string lblServerURL {
            get {
                return ResourceManager.GetString("lblServerURL", resourceCulture);
            }
        }

        internal static string lblServerURL2 {
            get {
                return ResourceManager.GetString("lblServerURL2", resourceCulture);
            }
        }

        internal static string lblSetOutput {
            get {
                return ResourceManager.GetString("lblSetOutput", resourceCulture);
            }
        }

        internal static string lblSettings {
            get {
                return ResourceManager.GetString("lblSettings", resourceCulture);
            }
        }

        internal static string lblSetWritePosition {
            get {
                return ResourceManager.GetString("lblSetWritePosition", resourceCulture);
            }
        }

        internal static string lblSetWriteType {
            get {
                return ResourceManager.GetString("lblSetWriteType", resourceCulture);
            }
        }

        internal static string lblSheetMoveCopy {
            get {
                return ResourceManager.GetString("lblSheetMoveCopy", resourceCulture);
            }
        }

        internal static string lblSheetName {
            get {
                return ResourceManager.GetString("lblSheetName", resourceCulture);
            }
        }

        internal static string lblSheetProperty {
            get {
                return ResourceManager.GetString("lblSheetProperty", resourceCulture);
            }
        }

        internal static string lblSheetTab {
            get {
                return ResourceManager.GetString("lblSheetTab", resourceCulture);
            }
        }

        internal static string lblSortCreateDateAsc {
            get {
                return ResourceManager.GetString("lblSortCreateDateAsc", resourceCulture);
            }
        }

        internal static string lblSortCreateDateDesc {
            get {
                return ResourceManager.GetString("lblSortCreateDateDesc", resourceCulture);
            }
        }

        internal static string lblSortModifiyDateAsc {
            get {
                return ResourceManager.GetString("lblSortModifiyDateAsc", resourceCulture);
            }
        }

        internal static string lblSortModifiyDateDesc {
            get {
                return ResourceManager.GetString("lblSortModifiyDateDesc", resourceCulture);
            }
        }

        internal static string lblSortReportAsc {
            get {
                return ResourceManager.GetString("lblSortReportAsc", resourceCulture);
            }
        }

        internal static string lblSortReportDesc {
            get {
                return ResourceManager.GetString("lblSortReportDesc", resourceCulture);
            }
        }

        internal static string lblSortReportsby {
            get {
                return ResourceManager.GetString("lblSortReportsby", resourceCulture);
            }
        }

        internal static string lblStartScreen {
            get {
                return ResourceManager.GetString("lblStartScreen", resourceCulture);
            }
        }

        internal static string lblStartScreenCancel {
            get {
                return ResourceManager.GetString("lblStartScreenCancel", resourceCulture);
            }
        }

        internal static string lblStartScreenRemove {
            get {
                return ResourceManager.GetString("lblStartScreenRemove", resourceCulture);
            }
        }

        internal static string lblStartScreenSetting {
            get {
                return ResourceManager.GetString("lblStartScreenSetting", resourceCulture);
            }
        }

        internal static string lblStatDownload {
            get {
                return ResourceManager.GetString("lblStatDownload", resourceCulture);
            }
        }

        internal static string lblStatOpen {
            get {
                return ResourceManager.GetString("lblStatOpen", resourceCulture);
            }
        }

        internal static string lblStatSave {
            get {
                return ResourceManager.GetString("lblStatSave", resourceCulture);
            }
        }

        internal static string lblStatUnzip {
            get {
                return ResourceManager.GetString("lblStatUnzip", resourceCulture);
            }
        }

        internal static string lblStatUpnload {
            get {
                return ResourceManager.GetString("lblStatUpnload", resourceCulture);
            }
        }

        internal static string lblStatusBar {
            get {
                return ResourceManager.GetString("lblStatusBar", resourceCulture);
            }
        }

        internal static string lblStatZip {
            get {
                return ResourceManager.GetString("lblStatZip", resourceCulture);
            }
        }

        internal static string lblSupport {
            get {
                return ResourceManager.GetString("lblSupport", resourceCulture);
            }
        }

        internal static string lblTable {
            get {
                return ResourceManager.GetString("lblTable", resourceCulture);
            }
        }

        internal static string lblTableName {
            get {
                return ResourceManager.GetString("lblTableName", resourceCulture);
            }
        }

        internal static string lblTableSearch {
            get {
                return ResourceManager.GetString("lblTableSearch", resourceCulture);
            }
        }

        internal static string lblToBook {
            get {
                return ResourceManager.GetString("lblToBook", resourceCulture);
            }
        }

        internal static string lblTool {
            get {
                return ResourceManager.GetString("lblTool", resourceCulture);
            }
        }

        internal static string lblUninstall {
            get {
                return ResourceManager.GetString("lblUninstall", resourceCulture);
            }
        }

        internal static string lblUnknown {
            get {
                return ResourceManager.GetString("lblUnknown", resourceCulture);
            }
        }

        internal static string lblUploadDataset {
            get {
                return ResourceManager.GetString("lblUploadDataset", resourceCulture);
            }
        }

        internal static string lblUseIBIG {
            get {
                return ResourceManager.GetString("lblUseIBIG", resourceCulture);
            }
        }

        internal static string lblUser {
            get {
                return ResourceManager.GetString("lblUser", resourceCulture);
            }
        }

        internal static string lblUseReportCache {
            get {
                return ResourceManager.GetString("lblUseReportCache", resourceCulture);
            }
        }

        internal static string lblValue {
            get {
                return ResourceManager.GetString("lblValue", resourceCulture);
            }
        }

        internal static string lblVersion {
            get {
                return ResourceManager.GetString("lblVersion", resourceCulture);
            }
        }

        internal static string lblWait {
            get {
                return ResourceManager.GetString("lblWait", resourceCulture);
            }
        }

        internal static string lblWorkBookCount {
            get {
                return ResourceManager.GetString("lblWorkBookCount", resourceCulture);
            }
        }

        internal static string lblWriteDataInfo {
            get {
                return ResourceManager.GetString("lblWriteDataInfo", resourceCulture);
            }
        }

        internal static string lblWritePosition {
            get {
                return ResourceManager.GetString("lblWritePosition", resourceCulture);
            }
        }

        internal static string lblWriteProperty {
            get {
                return ResourceManager.GetString("lblWriteProperty", resourceCulture);
            }
        }

        internal static string lblWriteType {
            get {
                return ResourceManager.GetString("lblWriteType", resourceCulture);
            }
        }

        internal static string LicenseExpired {
            get {
                return ResourceManager.GetString("LicenseExpired", resourceCulture);
            }
        }

        internal static string LicenseIllegal {
            get {
                return ResourceManager.GetString("LicenseIllegal", resourceCulture);
            }
        }

        internal static string LicenseInvalid {
            get {
                return ResourceManager.GetString("LicenseInvalid", resourceCulture);
            }
        }

        internal static string LicenseNone {
            get {
                return ResourceManager.GetString("LicenseNone", resourceCulture);
            }
        }

        internal static string LicenseOverCount {
            get {
                return ResourceManager.GetString("LicenseOverCount", resourceCulture);
            }
        }

        internal static string LicenseRemainDays {
            get {
                return ResourceManager.GetString("LicenseRemainDays", resourceCulture);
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

        internal static string Menu_DisplayHeader {
            get {
                return ResourceManager.GetString("Menu_DisplayHeader", resourceCulture);
            }
        }

        internal static string Menu_DisplayStatusBar2 {
            get {
                return ResourceManager.GetString("Menu_DisplayStatusBar2", resourceCulture);
            }
        }

        internal static string Menu_DisplayWorkBookTabs {
            get {
                return ResourceManager.GetString("Menu_DisplayWorkBookTabs", resourceCulture);
            }
        }

        internal static string Menu_Exit {
            get {
                return ResourceManager.GetString("Menu_Exit", resourceCulture);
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

        internal static string MessageTitile {
            get {
                return ResourceManager.GetString("MessageTitile", resourceCulture);
            }
        }

        internal static string MSG_All {
            get {
                return ResourceManager.GetString("MSG_All", resourceCulture);
            }
        }

        internal static string MSG_Back {
            get {
                return ResourceManager.GetString("MSG_Back", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_01_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_01_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_01_02 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_01_02", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_01_03 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_01_03", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_02_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_02_02 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_02", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_02_03 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_03", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_02_04 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_04", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_02_05 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_05", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_02_06 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_06", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_03_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_03_02 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_02", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_03_03 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_03", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_03_04 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_04", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_03_05 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_05", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_03_06 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_06", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_02 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_02", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_03 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_03", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_04 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_04", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_05 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_05", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_06 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_06", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_07 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_07", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_08 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_08", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_09 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_09", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_10 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_10", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_11 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_11", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_12 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_12", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_04_13 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_13", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_05_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_05_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_05_02 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_05_02", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_06_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_06_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_INFO_06_02 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_INFO_06_02", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_02 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_02", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_03 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_03", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_04 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_04", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_05 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_05", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_06 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_06", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_07 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_07", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_08 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_08", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_09 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_09", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_10 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_10", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_11 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_11", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_12 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_12", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_13 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_13", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_14 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_14", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_01_15 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_15", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_02_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_02_02 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_02", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_02_03 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_03", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_02_04 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_04", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_02_05 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_05", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_02_06 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_06", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_03_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_03_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_04_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_04_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_04_02 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_04_02", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_04_03 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_04_03", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_04_04 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_04_04", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_04_05 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_04_05", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_05_01 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_05_01", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_05_02 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_05_02", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_05_03 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_05_03", resourceCulture);
            }
        }

        internal static string MSG_CLIENT_OP_05_04 {
            get {
                return ResourceManager.GetString("MSG_CLIENT_OP_05_04", resourceCulture);
            }
        }

        internal static string MSG_COMMON_100 {
            get {
                return ResourceManager.GetString("MSG_COMMON_100", resourceCulture);
            }
        }

        internal static string MSG_COMMON_99 {
            get {
                return ResourceManager.GetString("MSG_COMMON_99", resourceCulture);
            }
        }

        internal static string MSG_COMMON_MEMU_014_01 {
            get {
                return ResourceManager.GetString("MSG_COMMON_MEMU_014_01", resourceCulture);
            }
        }

        internal static string MSG_COMMON_MEMU_014_02 {
            get {
                return ResourceManager.GetString("MSG_COMMON_MEMU_014_02", resourceCulture);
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

        internal static string MSG_END_01_01 {
            get {
                return ResourceManager.GetString("MSG_END_01_01", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_01 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_01", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_02 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_02", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_03 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_03", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_04 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_04", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_05 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_05", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_05_1 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_05_1", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_06 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_06", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_07 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_07", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_08 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_08", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_09 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_09", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_10 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_10", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_11 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_11", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_11_01 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_11_01", resourceCulture);
            }
        }

        internal static string MSG_EXCEL_DETAIL_11_02 {
            get {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_11_02", resourceCulture);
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

        internal static string MSG_MATRIX_01_01 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_01_01", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_01_02 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_01_02", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_02_01 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_02_01", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_02_02 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_02_02", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_02_03 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_02_03", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_02_04 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_02_04", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_02_05 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_02_05", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_02_06 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_02_06", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_02_07 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_02_07", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_02_08 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_02_08", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_03_01 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_03_01", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_03_02 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_03_02", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_03_03 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_03_03", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_03_04 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_03_04", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_03_05 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_03_05", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_03_06 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_03_06", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_04_01 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_04_01", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_04_02 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_04_02", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_04_03 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_04_03", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_05_01 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_05_01", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_05_02 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_05_02", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_05_03 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_05_03", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_05_04 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_05_04", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_05_05 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_05_05", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_05_06 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_05_06", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_05_07 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_05_07", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_05_08 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_05_08", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_05_09 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_05_09", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_05_10 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_05_10", resourceCulture);
            }
        }

        internal static string MSG_MATRIX_06_01 {
            get {
                return ResourceManager.GetString("MSG_MATRIX_06_01", resourceCulture);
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

        internal static string MSG_RECOVER_CLINET_INFO_08_01 {
            get {
                return ResourceManager.GetString("MSG_RECOVER_CLINET_INFO_08_01", resourceCulture);
            }
        }

        internal static string MSG_RECOVER_CLINET_INFO_08_02 {
            get {
                return ResourceManager.GetString("MSG_RECOVER_CLINET_INFO_08_02", resourceCulture);
            }
        }

        internal static string MSG_REFERROR {
            get {
                return ResourceManager.GetString("MSG_REFERROR", resourceCulture);
            }
        }

        internal static string MSG_REMOVE_01 {
            get {
                return ResourceManager.GetString("MSG_REMOVE_01", resourceCulture);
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

        internal static string MSG_START_01 {
            get {
                return ResourceManager.GetString("MSG_START_01", resourceCulture);
            }
        }

        internal static string MSG_START_02_01 {
            get {
                return ResourceManager.GetString("MSG_START_02_01", resourceCulture);
            }
        }

        internal static string MSG_TextFile {
            get {
                return ResourceManager.GetString("MSG_TextFile", resourceCulture);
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

        internal static string MSG_VIEWER_01_01 {
            get {
                return ResourceManager.GetString("MSG_VIEWER_01_01", resourceCulture);
            }
        }

        internal static string MSG_VIEWER_01_02 {
            get {
                return ResourceManager.GetString("MSG_VIEWER_01_02", resourceCulture);
            }
        }

        internal static string MSG_VIEWER_01_03 {
            get {
                return ResourceManager.GetString("MSG_VIEWER_01_03", resourceCulture);
            }
        }

        internal static string MSG_VIEWER_01_04 {
            get {
                return ResourceManager.GetString("MSG_VIEWER_01_04", resourceCulture);
            }
        }

        internal static string MSG_VIEWER_01_05 {
            get {
                return ResourceManager.GetString("MSG_VIEWER_01_05", resourceCulture);
            }
        }

        internal static string MSG_Yes {
            get {
                return ResourceManager.GetString("MSG_Yes", resourceCulture);
            }
        }

        internal static string msgAddDataset {
            get {
                return ResourceManager.GetString("msgAddDataset", resourceCulture);
            }
        }

        internal static string msgAlreadyRegistered {
            get {
                return ResourceManager.GetString("msgAlreadyRegistered", resourceCulture);
            }
        }

        internal static string msgAuthoritySettings {
            get {
                return ResourceManager.GetString("msgAuthoritySettings", resourceCulture);
            }
        }

        internal static string msgBookmarkTooltipAdd {
            get {
                return ResourceManager.GetString("msgBookmarkTooltipAdd", resourceCulture);
            }
        }

        internal static string msgBookmarkTooltipRemove {
            get {
                return ResourceManager.GetString("msgBookmarkTooltipRemove", resourceCulture);
            }
        }

        internal static string msgCalculating {
            get {
                return ResourceManager.GetString("msgCalculating", resourceCulture);
            }
        }

        internal static string msgCallFuntion {
            get {
                return ResourceManager.GetString("msgCallFuntion", resourceCulture);
            }
        }

        internal static string msgCancel {
            get {
                return ResourceManager.GetString("msgCancel", resourceCulture);
            }
        }

        internal static string msgClearDataWarn {
            get {
                return ResourceManager.GetString("msgClearDataWarn", resourceCulture);
            }
        }

        internal static string msgClose {
            get {
                return ResourceManager.GetString("msgClose", resourceCulture);
            }
        }

        internal static string msgComplete {
            get {
                return ResourceManager.GetString("msgComplete", resourceCulture);
            }
        }

        internal static string msgConfirmPasswordCheck {
            get {
                return ResourceManager.GetString("msgConfirmPasswordCheck", resourceCulture);
            }
        }

        internal static string msgConfirmPasswordEmptyCheck {
            get {
                return ResourceManager.GetString("msgConfirmPasswordEmptyCheck", resourceCulture);
            }
        }

        internal static string msgConfirmUsedAppQuit {
            get {
                return ResourceManager.GetString("msgConfirmUsedAppQuit", resourceCulture);
            }
        }

        internal static string msgCreateCRUDSheet {
            get {
                return ResourceManager.GetString("msgCreateCRUDSheet", resourceCulture);
            }
        }

        internal static string msgCreateTableForm {
            get {
                return ResourceManager.GetString("msgCreateTableForm", resourceCulture);
            }
        }

        internal static string msgCreateTableInfo {
            get {
                return ResourceManager.GetString("msgCreateTableInfo", resourceCulture);
            }
        }

        internal static string msgCurrentPasswordEmptyCheck {
            get {
                return ResourceManager.GetString("msgCurrentPasswordEmptyCheck", resourceCulture);
            }
        }

        internal static string msgDataIntersectWarn {
            get {
                return ResourceManager.GetString("msgDataIntersectWarn", resourceCulture);
            }
        }

        internal static string msgDataRefresh {
            get {
                return ResourceManager.GetString("msgDataRefresh", resourceCulture);
            }
        }

        internal static string msgDataRefreshSheet {
            get {
                return ResourceManager.GetString("msgDataRefreshSheet", resourceCulture);
            }
        }

        internal static string msgDataSetLimit {
            get {
                return ResourceManager.GetString("msgDataSetLimit", resourceCulture);
            }
        }

        internal static string msgDatasetNameAlready {
            get {
                return ResourceManager.GetString("msgDatasetNameAlready", resourceCulture);
            }
        }

        internal static string msgDatasetNameEditMode {
            get {
                return ResourceManager.GetString("msgDatasetNameEditMode", resourceCulture);
            }
        }

        internal static string msgDatasetNameRuleWarning {
            get {
                return ResourceManager.GetString("msgDatasetNameRuleWarning", resourceCulture);
            }
        }

        internal static string msgDBSelectedWarning {
            get {
                return ResourceManager.GetString("msgDBSelectedWarning", resourceCulture);
            }
        }

        internal static string msgDefineNameRegisterComplete {
            get {
                return ResourceManager.GetString("msgDefineNameRegisterComplete", resourceCulture);
            }
        }

        internal static string msgDefineNameRegisterQuestion {
            get {
                return ResourceManager.GetString("msgDefineNameRegisterQuestion", resourceCulture);
            }
        }

        internal static string msgDeleteCacheItem {
            get {
                return ResourceManager.GetString("msgDeleteCacheItem", resourceCulture);
            }
        }

        internal static string msgDeleteReportCache {
            get {
                return ResourceManager.GetString("msgDeleteReportCache", resourceCulture);
            }
        }

        internal static string msgDisconnectDataset {
            get {
                return ResourceManager.GetString("msgDisconnectDataset", resourceCulture);
            }
        }

        internal static string msgDownloadCancel {
            get {
                return ResourceManager.GetString("msgDownloadCancel", resourceCulture);
            }
        }

        internal static string msgDownloadComplete {
            get {
                return ResourceManager.GetString("msgDownloadComplete", resourceCulture);
            }
        }

        internal static string msgDPIWarning {
            get {
                return ResourceManager.GetString("msgDPIWarning", resourceCulture);
            }
        }

        internal static string msgDrillToDetail {
            get {
                return ResourceManager.GetString("msgDrillToDetail", resourceCulture);
            }
        }

        internal static string msgEmptyBook {
            get {
                return ResourceManager.GetString("msgEmptyBook", resourceCulture);
            }
        }

        internal static string msgEmptyServerURL {
            get {
                return ResourceManager.GetString("msgEmptyServerURL", resourceCulture);
            }
        }

        internal static string msgError {
            get {
                return ResourceManager.GetString("msgError", resourceCulture);
            }
        }

        internal static string msgErrorPrimaryKey {
            get {
                return ResourceManager.GetString("msgErrorPrimaryKey", resourceCulture);
            }
        }

        internal static string msgExcelEditing {
            get {
                return ResourceManager.GetString("msgExcelEditing", resourceCulture);
            }
        }

        internal static string msgExcelOpening {
            get {
                return ResourceManager.GetString("msgExcelOpening", resourceCulture);
            }
        }

        internal static string msgExcelPrint {
            get {
                return ResourceManager.GetString("msgExcelPrint", resourceCulture);
            }
        }

        internal static string msgExecute {
            get {
                return ResourceManager.GetString("msgExecute", resourceCulture);
            }
        }

        internal static string msgExistDataset {
            get {
                return ResourceManager.GetString("msgExistDataset", resourceCulture);
            }
        }

        internal static string msgExistName {
            get {
                return ResourceManager.GetString("msgExistName", resourceCulture);
            }
        }

        internal static string msgExportComplete {
            get {
                return ResourceManager.GetString("msgExportComplete", resourceCulture);
            }
        }

        internal static string msgExportComplete2 {
            get {
                return ResourceManager.GetString("msgExportComplete2", resourceCulture);
            }
        }

        internal static string msgExportFail {
            get {
                return ResourceManager.GetString("msgExportFail", resourceCulture);
            }
        }

        internal static string msgFileDownload {
            get {
                return ResourceManager.GetString("msgFileDownload", resourceCulture);
            }
        }

        internal static string msgFileInstall {
            get {
                return ResourceManager.GetString("msgFileInstall", resourceCulture);
            }
        }

        internal static string msgFileLoading {
            get {
                return ResourceManager.GetString("msgFileLoading", resourceCulture);
            }
        }

        internal static string msgFileNameOpened {
            get {
                return ResourceManager.GetString("msgFileNameOpened", resourceCulture);
            }
        }

        internal static string msgFileSizeCalculating {
            get {
                return ResourceManager.GetString("msgFileSizeCalculating", resourceCulture);
            }
        }

        internal static string msgHyperLink {
            get {
                return ResourceManager.GetString("msgHyperLink", resourceCulture);
            }
        }

        internal static string msgIDCheck {
            get {
                return ResourceManager.GetString("msgIDCheck", resourceCulture);
            }
        }

        internal static string msgIDCheckResult {
            get {
                return ResourceManager.GetString("msgIDCheckResult", resourceCulture);
            }
        }

        internal static string msgInitialize {
            get {
                return ResourceManager.GetString("msgInitialize", resourceCulture);
            }
        }

        internal static string msgInitMessage {
            get {
                return ResourceManager.GetString("msgInitMessage", resourceCulture);
            }
        }

        internal static string msgInlistLimitError {
            get {
                return ResourceManager.GetString("msgInlistLimitError", resourceCulture);
            }
        }

        internal static string msgInvalidMacroname {
            get {
                return ResourceManager.GetString("msgInvalidMacroname", resourceCulture);
            }
        }

        internal static string msgKeepFormatOutput {
            get {
                return ResourceManager.GetString("msgKeepFormatOutput", resourceCulture);
            }
        }

        internal static string msgKeyWordLimit {
            get {
                return ResourceManager.GetString("msgKeyWordLimit", resourceCulture);
            }
        }

        internal static string msgLoginNoPassword {
            get {
                return ResourceManager.GetString("msgLoginNoPassword", resourceCulture);
            }
        }

        internal static string msgLoginNoUser {
            get {
                return ResourceManager.GetString("msgLoginNoUser", resourceCulture);
            }
        }

        internal static string msgLookupQuery {
            get {
                return ResourceManager.GetString("msgLookupQuery", resourceCulture);
            }
        }

        internal static string msgMatrixDesignerSaveAsFileDialogExcelFileFilter {
            get {
                return ResourceManager.GetString("msgMatrixDesignerSaveAsFileDialogExcelFileFilter", resourceCulture);
            }
        }

        internal static string msgMatrixRestart {
            get {
                return ResourceManager.GetString("msgMatrixRestart", resourceCulture);
            }
        }

        internal static string msgMatrixRestart2 {
            get {
                return ResourceManager.GetString("msgMatrixRestart2", resourceCulture);
            }
        }

        internal static string msgMaximumColumnCountWarning {
            get {
                return ResourceManager.GetString("msgMaximumColumnCountWarning", resourceCulture);
            }
        }

        internal static string msgMaxLimitInfo {
            get {
                return ResourceManager.GetString("msgMaxLimitInfo", resourceCulture);
            }
        }

        internal static string msgNameDefineAddQuestionMessage {
            get {
                return ResourceManager.GetString("msgNameDefineAddQuestionMessage", resourceCulture);
            }
        }

        internal static string msgNewPasswordCheck {
            get {
                return ResourceManager.GetString("msgNewPasswordCheck", resourceCulture);
            }
        }

        internal static string msgNewPasswordEmptyCheck {
            get {
                return ResourceManager.GetString("msgNewPasswordEmptyCheck", resourceCulture);
            }
        }

        internal static string msgNewTabQuestion {
            get {
                return ResourceManager.GetString("msgNewTabQuestion", resourceCulture);
            }
        }

        internal static string msgNoCacheSave {
            get {
                return ResourceManager.GetString("msgNoCacheSave", resourceCulture);
            }
        }

        internal static string msgNoDataset {
            get {
                return ResourceManager.GetString("msgNoDataset", resourceCulture);
            }
        }

        internal static string msgNoPermission {
            get {
                return ResourceManager.GetString("msgNoPermission", resourceCulture);
            }
        }

        internal static string msgNotfoundDataset {
            get {
                return ResourceManager.GetString("msgNotfoundDataset", resourceCulture);
            }
        }

        internal static string msgNotfoundMetaLayoutDataset {
            get {
                return ResourceManager.GetString("msgNotfoundMetaLayoutDataset", resourceCulture);
            }
        }

        internal static string msgOpenOrSave {
            get {
                return ResourceManager.GetString("msgOpenOrSave", resourceCulture);
            }
        }

        internal static string msgOpenWarring {
            get {
                return ResourceManager.GetString("msgOpenWarring", resourceCulture);
            }
        }

        internal static string msgOptionSettingcompleted {
            get {
                return ResourceManager.GetString("msgOptionSettingcompleted", resourceCulture);
            }
        }

        internal static string msgOverlapLoginQuit {
            get {
                return ResourceManager.GetString("msgOverlapLoginQuit", resourceCulture);
            }
        }

        internal static string msgOverlapServerName {
            get {
                return ResourceManager.GetString("msgOverlapServerName", resourceCulture);
            }
        }

        internal static string msgOverwrite {
            get {
                return ResourceManager.GetString("msgOverwrite", resourceCulture);
            }
        }

        internal static string msgPasswordCheck {
            get {
                return ResourceManager.GetString("msgPasswordCheck", resourceCulture);
            }
        }

        internal static string msgPasswordCheckResult {
            get {
                return ResourceManager.GetString("msgPasswordCheckResult", resourceCulture);
            }
        }

        internal static string msgPopupCountLimit {
            get {
                return ResourceManager.GetString("msgPopupCountLimit", resourceCulture);
            }
        }

        internal static string msgPortalTabLimit {
            get {
                return ResourceManager.GetString("msgPortalTabLimit", resourceCulture);
            }
        }

        internal static string msgPrepareDownload {
            get {
                return ResourceManager.GetString("msgPrepareDownload", resourceCulture);
            }
        }

        internal static string msgPrintOK {
            get {
                return ResourceManager.GetString("msgPrintOK", resourceCulture);
            }
        }

        internal static string msgPrintOut {
            get {
                return ResourceManager.GetString("msgPrintOut", resourceCulture);
            }
        }

        internal static string msgQuerySaveQuestion {
            get {
                return ResourceManager.GetString("msgQuerySaveQuestion", resourceCulture);
            }
        }

        internal static string msgQuerySelectedWarning {
            get {
                return ResourceManager.GetString("msgQuerySelectedWarning", resourceCulture);
            }
        }

        internal static string msgQuitMessage {
            get {
                return ResourceManager.GetString("msgQuitMessage", resourceCulture);
            }
        }

        internal static string msgQuitMessageNoSave {
            get {
                return ResourceManager.GetString("msgQuitMessageNoSave", resourceCulture);
            }
        }

        internal static string msgQuitQueryEditor {
            get {
                return ResourceManager.GetString("msgQuitQueryEditor", resourceCulture);
            }
        }

        internal static string msgRemoveDataset {
            get {
                return ResourceManager.GetString("msgRemoveDataset", resourceCulture);
            }
        }

        internal static string msgReportCloseWarn {
            get {
                return ResourceManager.GetString("msgReportCloseWarn", resourceCulture);
            }
        }

        internal static string msgReportExcuteQuestion {
            get {
                return ResourceManager.GetString("msgReportExcuteQuestion", resourceCulture);
            }
        }

        internal static string msgSaveChanges {
            get {
                return ResourceManager.GetString("msgSaveChanges", resourceCulture);
            }
        }

        internal static string msgSaveQuitMessage {
            get {
                return ResourceManager.GetString("msgSaveQuitMessage", resourceCulture);
            }
        }

        internal static string msgSelectPreviewSheetName {
            get {
                return ResourceManager.GetString("msgSelectPreviewSheetName", resourceCulture);
            }
        }

        internal static string msgSelectRowColumn {
            get {
                return ResourceManager.GetString("msgSelectRowColumn", resourceCulture);
            }
        }

        internal static string msgSelectServer {
            get {
                return ResourceManager.GetString("msgSelectServer", resourceCulture);
            }
        }

        internal static string msgServerConnectError {
            get {
                return ResourceManager.GetString("msgServerConnectError", resourceCulture);
            }
        }

        internal static string msgSessionOut {
            get {
                return ResourceManager.GetString("msgSessionOut", resourceCulture);
            }
        }

        internal static string msgSessionTimeout {
            get {
                return ResourceManager.GetString("msgSessionTimeout", resourceCulture);
            }
        }

        internal static string msgShowHideCondition {
            get {
                return ResourceManager.GetString("msgShowHideCondition", resourceCulture);
            }
        }

        internal static string msgSizeOver {
            get {
                return ResourceManager.GetString("msgSizeOver", resourceCulture);
            }
        }

        internal static string msgSQLError {
            get {
                return ResourceManager.GetString("msgSQLError", resourceCulture);
            }
        }

        internal static string msgStartScreenSettingComplete {
            get {
                return ResourceManager.GetString("msgStartScreenSettingComplete", resourceCulture);
            }
        }

        internal static string msgStartSreenQuestion {
            get {
                return ResourceManager.GetString("msgStartSreenQuestion", resourceCulture);
            }
        }

        internal static string msgTempfolderwarn {
            get {
                return ResourceManager.GetString("msgTempfolderwarn", resourceCulture);
            }
        }

        internal static string msgUninstallConfirm {
            get {
                return ResourceManager.GetString("msgUninstallConfirm", resourceCulture);
            }
        }

        internal static string msgUninstalled {
            get {
                return ResourceManager.GetString("msgUninstalled", resourceCulture);
            }
        }

        internal static string msgUninstalling {
            get {
                return ResourceManager.GetString("msgUninstalling", resourceCulture);
            }
        }

        internal static string msgUpdateDataset {
            get {
                return ResourceManager.GetString("msgUpdateDataset", resourceCulture);
            }
        }

        internal static string msgUsedAppCheck {
            get {
                return ResourceManager.GetString("msgUsedAppCheck", resourceCulture);
            }
        }

        internal static string msgUsedAppQuit {
            get {
                return ResourceManager.GetString("msgUsedAppQuit", resourceCulture);
            }
        }

        internal static string msgValidateNotNull {
            get {
                return ResourceManager.GetString("msgValidateNotNull", resourceCulture);
            }
        }

        internal static string msgValidateNotNull2 {
            get {
                return ResourceManager.GetString("msgValidateNotNull2", resourceCulture);
            }
        }

        internal static string msgVersionCheck {
            get {
                return ResourceManager.GetString("msgVersionCheck", resourceCulture);
            }
        }

        internal static string msgVersionRead {
            get {
                return ResourceManager.GetString("msgVersionRead", resourceCulture);
            }
        }

        internal static string msgWFActiveSheet {
            get {
                return ResourceManager.GetString("msgWFActiveSheet", resourceCulture);
            }
        }

        internal static string msgWFCallMacro {
            get {
                return ResourceManager.GetString("msgWFCallMacro", resourceCulture);
            }
        }

        internal static string msgWFClear {
            get {
                return ResourceManager.GetString("msgWFClear", resourceCulture);
            }
        }

        internal static string msgWFCopyPaste {
            get {
                return ResourceManager.GetString("msgWFCopyPaste", resourceCulture);
            }
        }

        internal static string msgWFHyperLink {
            get {
                return ResourceManager.GetString("msgWFHyperLink", resourceCulture);
            }
        }

        internal static string msgWFIf {
            get {
                return ResourceManager.GetString("msgWFIf", resourceCulture);
            }
        }

        internal static string msgWFMessageBox {
            get {
                return ResourceManager.GetString("msgWFMessageBox", resourceCulture);
            }
        }

        internal static string msgWFRefresh {
            get {
                return ResourceManager.GetString("msgWFRefresh", resourceCulture);
            }
        }

        internal static string msgWFSaveData {
            get {
                return ResourceManager.GetString("msgWFSaveData", resourceCulture);
            }
        }

        internal static string msgWFSelect {
            get {
                return ResourceManager.GetString("msgWFSelect", resourceCulture);
            }
        }

        internal static string msgWFShowCondition {
            get {
                return ResourceManager.GetString("msgWFShowCondition", resourceCulture);
            }
        }

        internal static string msgWFShowControl {
            get {
                return ResourceManager.GetString("msgWFShowControl", resourceCulture);
            }
        }

        internal static string msgWFShowRowCol {
            get {
                return ResourceManager.GetString("msgWFShowRowCol", resourceCulture);
            }
        }

        internal static string msgWorkBookLimit {
            get {
                return ResourceManager.GetString("msgWorkBookLimit", resourceCulture);
            }
        }

        internal static string msgWrongURL {
            get {
                return ResourceManager.GetString("msgWrongURL", resourceCulture);
            }
        }

        internal static string msgXBrowserLimit {
            get {
                return ResourceManager.GetString("msgXBrowserLimit", resourceCulture);
            }
        }

        internal static string NoDataset {
            get {
                return ResourceManager.GetString("NoDataset", resourceCulture);
            }
        }

        internal static string NoError {
            get {
                return ResourceManager.GetString("NoError", resourceCulture);
            }
        }

        internal static string NotSupportActivity {
            get {
                return ResourceManager.GetString("NotSupportActivity", resourceCulture);
            }
        }

        internal static string OnRefreshDatasetChange {
            get {
                return ResourceManager.GetString("OnRefreshDatasetChange", resourceCulture);
            }
        }

        internal static string OpenError {
            get {
                return ResourceManager.GetString("OpenError", resourceCulture);
            }
        }

        internal static string OpenRefresh {
            get {
                return ResourceManager.GetString("OpenRefresh", resourceCulture);
            }
        }

        internal static string OptionIsNotSet {
            get {
                return ResourceManager.GetString("OptionIsNotSet", resourceCulture);
            }
        }

        internal static string ormore {
            get {
                return ResourceManager.GetString("ormore", resourceCulture);
            }
        }

        internal static string PopupSizeSet {
            get {
                return ResourceManager.GetString("PopupSizeSet", resourceCulture);
            }
        }

        internal static string qeAddQueryHistoryMessage {
            get {
                return ResourceManager.GetString("qeAddQueryHistoryMessage", resourceCulture);
            }
        }

        internal static string qealreadyData {
            get {
                return ResourceManager.GetString("qealreadyData", resourceCulture);
            }
        }

        internal static string qealreadyDBConnection {
            get {
                return ResourceManager.GetString("qealreadyDBConnection", resourceCulture);
            }
        }

        internal static string qechkSBigOrSmall {
            get {
                return ResourceManager.GetString("qechkSBigOrSmall", resourceCulture);
            }
        }

        internal static string qechkSFindOnlyWord {
            get {
                return ResourceManager.GetString("qechkSFindOnlyWord", resourceCulture);
            }
        }

        internal static string qeconfirmErrorCheck {
            get {
                return ResourceManager.GetString("qeconfirmErrorCheck", resourceCulture);
            }
        }

        internal static string qeconfirmTabClosing {
            get {
                return ResourceManager.GetString("qeconfirmTabClosing", resourceCulture);
            }
        }

        internal static string qectxQueryMonitor {
            get {
                return ResourceManager.GetString("qectxQueryMonitor", resourceCulture);
            }
        }

        internal static string qefailCaseArgumentOutOfRangeException {
            get {
                return ResourceManager.GetString("qefailCaseArgumentOutOfRangeException", resourceCulture);
            }
        }

        internal static string qefailCaseFormatException {
            get {
                return ResourceManager.GetString("qefailCaseFormatException", resourceCulture);
            }
        }

        internal static string qefailFileLoad {
            get {
                return ResourceManager.GetString("qefailFileLoad", resourceCulture);
            }
        }

        internal static string qefailFileSave {
            get {
                return ResourceManager.GetString("qefailFileSave", resourceCulture);
            }
        }

        internal static string qefailVarSetting {
            get {
                return ResourceManager.GetString("qefailVarSetting", resourceCulture);
            }
        }

        internal static string qegbSTargetArea {
            get {
                return ResourceManager.GetString("qegbSTargetArea", resourceCulture);
            }
        }

        internal static string qeInquiryResult {
            get {
                return ResourceManager.GetString("qeInquiryResult", resourceCulture);
            }
        }

        internal static string qeisNotQuery {
            get {
                return ResourceManager.GetString("qeisNotQuery", resourceCulture);
            }
        }

        internal static string qelimitMaxTabCount {
            get {
                return ResourceManager.GetString("qelimitMaxTabCount", resourceCulture);
            }
        }

        internal static string qelistPlayQueryMessage {
            get {
                return ResourceManager.GetString("qelistPlayQueryMessage", resourceCulture);
            }
        }

        internal static string qemEdit {
            get {
                return ResourceManager.GetString("qemEdit", resourceCulture);
            }
        }

        internal static string qemFile {
            get {
                return ResourceManager.GetString("qemFile", resourceCulture);
            }
        }

        internal static string qemFind {
            get {
                return ResourceManager.GetString("qemFind", resourceCulture);
            }
        }

        internal static string qemiAllSelect {
            get {
                return ResourceManager.GetString("qemiAllSelect", resourceCulture);
            }
        }

        internal static string qemiAttrDetailView {
            get {
                return ResourceManager.GetString("qemiAttrDetailView", resourceCulture);
            }
        }

        internal static string qemiBig {
            get {
                return ResourceManager.GetString("qemiBig", resourceCulture);
            }
        }

        internal static string qemiClose {
            get {
                return ResourceManager.GetString("qemiClose", resourceCulture);
            }
        }

        internal static string qemiCreateInputScreen {
            get {
                return ResourceManager.GetString("qemiCreateInputScreen", resourceCulture);
            }
        }

        internal static string qemiCut {
            get {
                return ResourceManager.GetString("qemiCut", resourceCulture);
            }
        }

        internal static string qemiDataPrev {
            get {
                return ResourceManager.GetString("qemiDataPrev", resourceCulture);
            }
        }

        internal static string qemiDatasetColumnName {
            get {
                return ResourceManager.GetString("qemiDatasetColumnName", resourceCulture);
            }
        }

        internal static string qemiDataView {
            get {
                return ResourceManager.GetString("qemiDataView", resourceCulture);
            }
        }

        internal static string qemiDBConnect {
            get {
                return ResourceManager.GetString("qemiDBConnect", resourceCulture);
            }
        }

        internal static string qemiGenerateData {
            get {
                return ResourceManager.GetString("qemiGenerateData", resourceCulture);
            }
        }

        internal static string qemiIndent {
            get {
                return ResourceManager.GetString("qemiIndent", resourceCulture);
            }
        }

        internal static string qemiListplay {
            get {
                return ResourceManager.GetString("qemiListplay", resourceCulture);
            }
        }

        internal static string qemiNew {
            get {
                return ResourceManager.GetString("qemiNew", resourceCulture);
            }
        }

        internal static string qemiOlapPlay {
            get {
                return ResourceManager.GetString("qemiOlapPlay", resourceCulture);
            }
        }

        internal static string qemiOutdent {
            get {
                return ResourceManager.GetString("qemiOutdent", resourceCulture);
            }
        }

        internal static string qemiPillarsAdd {
            get {
                return ResourceManager.GetString("qemiPillarsAdd", resourceCulture);
            }
        }

        internal static string qemiPillarsDel {
            get {
                return ResourceManager.GetString("qemiPillarsDel", resourceCulture);
            }
        }

        internal static string qemiQueryBuilder {
            get {
                return ResourceManager.GetString("qemiQueryBuilder", resourceCulture);
            }
        }

        internal static string qemiQueryExport {
            get {
                return ResourceManager.GetString("qemiQueryExport", resourceCulture);
            }
        }

        internal static string qemiQueryExportFileType {
            get {
                return ResourceManager.GetString("qemiQueryExportFileType", resourceCulture);
            }
        }

        internal static string qemiQueryExportTip {
            get {
                return ResourceManager.GetString("qemiQueryExportTip", resourceCulture);
            }
        }

        internal static string qemiQueryHistory {
            get {
                return ResourceManager.GetString("qemiQueryHistory", resourceCulture);
            }
        }

        internal static string qemiQueryHistoryTip {
            get {
                return ResourceManager.GetString("qemiQueryHistoryTip", resourceCulture);
            }
        }

        internal static string qemiQueryImport {
            get {
                return ResourceManager.GetString("qemiQueryImport", resourceCulture);
            }
        }

        internal static string qemiRedo {
            get {
                return ResourceManager.GetString("qemiRedo", resourceCulture);
            }
        }

        internal static string qemiRowMovement {
            get {
                return ResourceManager.GetString("qemiRowMovement", resourceCulture);
            }
        }

        internal static string qemiSearch {
            get {
                return ResourceManager.GetString("qemiSearch", resourceCulture);
            }
        }

        internal static string qemiSmall {
            get {
                return ResourceManager.GetString("qemiSmall", resourceCulture);
            }
        }

        internal static string qemiSQLFormatting {
            get {
                return ResourceManager.GetString("qemiSQLFormatting", resourceCulture);
            }
        }

        internal static string qemiStopDataPrev {
            get {
                return ResourceManager.GetString("qemiStopDataPrev", resourceCulture);
            }
        }

        internal static string qemiTableDefine {
            get {
                return ResourceManager.GetString("qemiTableDefine", resourceCulture);
            }
        }

        internal static string qemiTableForm {
            get {
                return ResourceManager.GetString("qemiTableForm", resourceCulture);
            }
        }

        internal static string qemiTreeDiagram {
            get {
                return ResourceManager.GetString("qemiTreeDiagram", resourceCulture);
            }
        }

        internal static string qemiUndo {
            get {
                return ResourceManager.GetString("qemiUndo", resourceCulture);
            }
        }

        internal static string qemQuery {
            get {
                return ResourceManager.GetString("qemQuery", resourceCulture);
            }
        }

        internal static string qenoneErrorMessage {
            get {
                return ResourceManager.GetString("qenoneErrorMessage", resourceCulture);
            }
        }

        internal static string qeNotExistedTable {
            get {
                return ResourceManager.GetString("qeNotExistedTable", resourceCulture);
            }
        }

        internal static string qeNotSelectedTable {
            get {
                return ResourceManager.GetString("qeNotSelectedTable", resourceCulture);
            }
        }

        internal static string qeOutputLocation {
            get {
                return ResourceManager.GetString("qeOutputLocation", resourceCulture);
            }
        }

        internal static string qeOutputType {
            get {
                return ResourceManager.GetString("qeOutputType", resourceCulture);
            }
        }

        internal static string qerbSSelectDocu {
            get {
                return ResourceManager.GetString("qerbSSelectDocu", resourceCulture);
            }
        }

        internal static string qerbSTotalDocu {
            get {
                return ResourceManager.GetString("qerbSTotalDocu", resourceCulture);
            }
        }

        internal static string qeSearchWordEmpty {
            get {
                return ResourceManager.GetString("qeSearchWordEmpty", resourceCulture);
            }
        }

        internal static string qesizeOverQueryErrorMessage {
            get {
                return ResourceManager.GetString("qesizeOverQueryErrorMessage", resourceCulture);
            }
        }

        internal static string qesuccessReplaceWord {
            get {
                return ResourceManager.GetString("qesuccessReplaceWord", resourceCulture);
            }
        }

        internal static string qesuccessSQLImport {
            get {
                return ResourceManager.GetString("qesuccessSQLImport", resourceCulture);
            }
        }

        internal static string qetabMouseOverToolTip {
            get {
                return ResourceManager.GetString("qetabMouseOverToolTip", resourceCulture);
            }
        }

        internal static string qetbDataCount {
            get {
                return ResourceManager.GetString("qetbDataCount", resourceCulture);
            }
        }

        internal static string qetbDataCountTip {
            get {
                return ResourceManager.GetString("qetbDataCountTip", resourceCulture);
            }
        }

        internal static string qetbSPSearchWord {
            get {
                return ResourceManager.GetString("qetbSPSearchWord", resourceCulture);
            }
        }

        internal static string qetiQHMTotalView {
            get {
                return ResourceManager.GetString("qetiQHMTotalView", resourceCulture);
            }
        }

        internal static string qetxtADVColumn1 {
            get {
                return ResourceManager.GetString("qetxtADVColumn1", resourceCulture);
            }
        }

        internal static string qetxtADVColumn2 {
            get {
                return ResourceManager.GetString("qetxtADVColumn2", resourceCulture);
            }
        }

        internal static string qetxtADVColumn3 {
            get {
                return ResourceManager.GetString("qetxtADVColumn3", resourceCulture);
            }
        }

        internal static string qetxtADVColumn4 {
            get {
                return ResourceManager.GetString("qetxtADVColumn4", resourceCulture);
            }
        }

        internal static string qetxtADVColumn5 {
            get {
                return ResourceManager.GetString("qetxtADVColumn5", resourceCulture);
            }
        }

        internal static string qetxtADVColumn6 {
            get {
                return ResourceManager.GetString("qetxtADVColumn6", resourceCulture);
            }
        }

        internal static string qetxtDataOnly {
            get {
                return ResourceManager.GetString("qetxtDataOnly", resourceCulture);
            }
        }

        internal static string qetxtList {
            get {
                return ResourceManager.GetString("qetxtList", resourceCulture);
            }
        }

        internal static string qetxtNone {
            get {
                return ResourceManager.GetString("qetxtNone", resourceCulture);
            }
        }

        internal static string qetxtQHMColumn1 {
            get {
                return ResourceManager.GetString("qetxtQHMColumn1", resourceCulture);
            }
        }

        internal static string qetxtQHMColumn2 {
            get {
                return ResourceManager.GetString("qetxtQHMColumn2", resourceCulture);
            }
        }

        internal static string qetxtQHMColumn3 {
            get {
                return ResourceManager.GetString("qetxtQHMColumn3", resourceCulture);
            }
        }

        internal static string qetxtQHMColumn4 {
            get {
                return ResourceManager.GetString("qetxtQHMColumn4", resourceCulture);
            }
        }

        internal static string qetxtQHMTip {
            get {
                return ResourceManager.GetString("qetxtQHMTip", resourceCulture);
            }
        }

        internal static string qetxtRMCaption {
            get {
                return ResourceManager.GetString("qetxtRMCaption", resourceCulture);
            }
        }

        internal static string qetxtSFindContent {
            get {
                return ResourceManager.GetString("qetxtSFindContent", resourceCulture);
            }
        }

        internal static string qetxtSPColumn1 {
            get {
                return ResourceManager.GetString("qetxtSPColumn1", resourceCulture);
            }
        }

        internal static string qetxtSPLoading {
            get {
                return ResourceManager.GetString("qetxtSPLoading", resourceCulture);
            }
        }

        internal static string qetxtSReplaceContent {
            get {
                return ResourceManager.GetString("qetxtSReplaceContent", resourceCulture);
            }
        }

        internal static string qetxtSTitle {
            get {
                return ResourceManager.GetString("qetxtSTitle", resourceCulture);
            }
        }

        internal static string qetxtVSInitValue {
            get {
                return ResourceManager.GetString("qetxtVSInitValue", resourceCulture);
            }
        }

        internal static string qetxtVSList {
            get {
                return ResourceManager.GetString("qetxtVSList", resourceCulture);
            }
        }

        internal static string qetxtVSSetting {
            get {
                return ResourceManager.GetString("qetxtVSSetting", resourceCulture);
            }
        }

        internal static string qetxtVSType {
            get {
                return ResourceManager.GetString("qetxtVSType", resourceCulture);
            }
        }

        internal static string qewindowClosing {
            get {
                return ResourceManager.GetString("qewindowClosing", resourceCulture);
            }
        }

        internal static string qewindowTitle {
            get {
                return ResourceManager.GetString("qewindowTitle", resourceCulture);
            }
        }

        internal static string QueryEditor {
            get {
                return ResourceManager.GetString("QueryEditor", resourceCulture);
            }
        }

        internal static string ReportListMenu {
            get {
                return ResourceManager.GetString("ReportListMenu", resourceCulture);
            }
        }

        internal static string ReportTitleOption {
            get {
                return ResourceManager.GetString("ReportTitleOption", resourceCulture);
            }
        }

        internal static string SaveComplete {
            get {
                return ResourceManager.GetString("SaveComplete", resourceCulture);
            }
        }

        internal static string SaveError {
            get {
                return ResourceManager.GetString("SaveError", resourceCulture);
            }
        }

        internal static string SaveError0Byte {
            get {
                return ResourceManager.GetString("SaveError0Byte", resourceCulture);
            }
        }

        internal static string SaveErrorDataSet0 {
            get {
                return ResourceManager.GetString("SaveErrorDataSet0", resourceCulture);
            }
        }

        internal static string SelectDataSet {
            get {
                return ResourceManager.GetString("SelectDataSet", resourceCulture);
            }
        }

        internal static string SelectPivotFieldName {
            get {
                return ResourceManager.GetString("SelectPivotFieldName", resourceCulture);
            }
        }

        internal static string SeqConditionElse {
            get {
                return ResourceManager.GetString("SeqConditionElse", resourceCulture);
            }
        }

        internal static string SeqConditionTrue {
            get {
                return ResourceManager.GetString("SeqConditionTrue", resourceCulture);
            }
        }

        internal static string SizePopup {
            get {
                return ResourceManager.GetString("SizePopup", resourceCulture);
            }
        }

        internal static string StatAfterMacro {
            get {
                return ResourceManager.GetString("StatAfterMacro", resourceCulture);
            }
        }

        internal static string StatBeforeMacro {
            get {
                return ResourceManager.GetString("StatBeforeMacro", resourceCulture);
            }
        }

        internal static string StatDataRecieving {
            get {
                return ResourceManager.GetString("StatDataRecieving", resourceCulture);
            }
        }

        internal static string StatDatasetError {
            get {
                return ResourceManager.GetString("StatDatasetError", resourceCulture);
            }
        }

        internal static string StatExecuteData {
            get {
                return ResourceManager.GetString("StatExecuteData", resourceCulture);
            }
        }

        internal static string StatRefreshData {
            get {
                return ResourceManager.GetString("StatRefreshData", resourceCulture);
            }
        }

        internal static string StatWriteData {
            get {
                return ResourceManager.GetString("StatWriteData", resourceCulture);
            }
        }

        internal static string TITLE_BROWSER_01 {
            get {
                return ResourceManager.GetString("TITLE_BROWSER_01", resourceCulture);
            }
        }

        internal static string TITLE_BROWSER_02 {
            get {
                return ResourceManager.GetString("TITLE_BROWSER_02", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_INFO_01 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_INFO_01", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_INFO_01_01 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_INFO_01_01", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_INFO_02 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_INFO_02", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_INFO_03 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_INFO_03", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_INFO_04 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_INFO_04", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_INFO_05 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_INFO_05", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_INFO_06 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_INFO_06", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_INFO_07 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_INFO_07", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_INFO_08 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_INFO_08", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_OP_01 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_OP_01", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_OP_02 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_OP_02", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_OP_03 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_OP_03", resourceCulture);
            }
        }

        internal static string TITLE_CLINET_OP_04 {
            get {
                return ResourceManager.GetString("TITLE_CLINET_OP_04", resourceCulture);
            }
        }

        internal static string TITLE_END_01 {
            get {
                return ResourceManager.GetString("TITLE_END_01", resourceCulture);
            }
        }

        internal static string TITLE_END_01_01 {
            get {
                return ResourceManager.GetString("TITLE_END_01_01", resourceCulture);
            }
        }

        internal static string TITLE_MATRIX_01 {
            get {
                return ResourceManager.GetString("TITLE_MATRIX_01", resourceCulture);
            }
        }

        internal static string TITLE_MATRIX_02 {
            get {
                return ResourceManager.GetString("TITLE_MATRIX_02", resourceCulture);
            }
        }

        internal static string TITLE_MATRIX_03 {
            get {
                return ResourceManager.GetString("TITLE_MATRIX_03", resourceCulture);
            }
        }

        internal static string TITLE_MATRIX_04 {
            get {
                return ResourceManager.GetString("TITLE_MATRIX_04", resourceCulture);
            }
        }

        internal static string TITLE_MATRIX_05 {
            get {
                return ResourceManager.GetString("TITLE_MATRIX_05", resourceCulture);
            }
        }

        internal static string TITLE_MATRIX_05_1 {
            get {
                return ResourceManager.GetString("TITLE_MATRIX_05_1", resourceCulture);
            }
        }

        internal static string TITLE_MATRIX_06 {
            get {
                return ResourceManager.GetString("TITLE_MATRIX_06", resourceCulture);
            }
        }

        internal static string TITLE_MATRIX_07 {
            get {
                return ResourceManager.GetString("TITLE_MATRIX_07", resourceCulture);
            }
        }

        internal static string TITLE_MATRIX_08 {
            get {
                return ResourceManager.GetString("TITLE_MATRIX_08", resourceCulture);
            }
        }

        internal static string TITLE_START_02 {
            get {
                return ResourceManager.GetString("TITLE_START_02", resourceCulture);
            }
        }

        internal static string TitleInputDatasetName {
            get {
                return ResourceManager.GetString("TitleInputDatasetName", resourceCulture);
            }
        }

        internal static string TitleTemplateNew {
            get {
                return ResourceManager.GetString("TitleTemplateNew", resourceCulture);
            }
        }

        internal static string UseProgress {
            get {
                return ResourceManager.GetString("UseProgress", resourceCulture);
            }
        }

        internal static string UseSaveAs {
            get {
                return ResourceManager.GetString("UseSaveAs", resourceCulture);
            }
        }

        internal static string UseSplitter {
            get {
                return ResourceManager.GetString("UseSplitter", resourceCulture);
            }
        }

        internal static string ValidDataSet {
            get {
                return ResourceManager.GetString("ValidDataSet", resourceCulture);
            }
        }

        internal static string ValidXLSaveData {
            get {
                return ResourceManager.GetString("ValidXLSaveData", resourceCulture);
            }
        }

        internal static string VariableName {
            get {
                return ResourceManager.GetString("VariableName", resourceCulture);
            }
        }

        internal static string VariableValue {
            get {
                return ResourceManager.GetString("VariableValue", resourceCulture);
            }
        }

        internal static string ViewMenubtn {
            get {
                return ResourceManager.GetString("ViewMenubtn", resourceCulture);
            }
        }

        internal static string WarnExistFileOpen {
            get {
                return ResourceManager.GetString("WarnExistFileOpen", resourceCulture);
            }
        }
    }
}
