namespace QueryBuilder.Diagram.Core {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource_kr {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource_kr() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QueryBuilder.Diagram.Core.Resource_kr", typeof(Resource_kr).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   すべてのリソース参照に対する、現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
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
        
        internal static string Aggregate {
            get {
                return ResourceManager.GetString("Aggregate", resourceCulture);
            }
        }

        internal static string ALIAS_MAX_LENGTH {
            get {
                return ResourceManager.GetString("ALIAS_MAX_LENGTH", resourceCulture);
            }
        }

        internal static string AUTO_CREATE_LINK {
            get {
                return ResourceManager.GetString("AUTO_CREATE_LINK", resourceCulture);
            }
        }

        internal static string AutoGrouping {
            get {
                return ResourceManager.GetString("AutoGrouping", resourceCulture);
            }
        }

        internal static string AvailableList {
            get {
                return ResourceManager.GetString("AvailableList", resourceCulture);
            }
        }

        internal static string BTN_CLEAR {
            get {
                return ResourceManager.GetString("BTN_CLEAR", resourceCulture);
            }
        }

        internal static string CalcField {
            get {
                return ResourceManager.GetString("CalcField", resourceCulture);
            }
        }

        internal static string CalcFieldList {
            get {
                return ResourceManager.GetString("CalcFieldList", resourceCulture);
            }
        }

        internal static string CalcFieldName {
            get {
                return ResourceManager.GetString("CalcFieldName", resourceCulture);
            }
        }

        internal static string Calculation {
            get {
                return ResourceManager.GetString("Calculation", resourceCulture);
            }
        }

        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }

        internal static string CNG_TBL {
            get {
                return ResourceManager.GetString("CNG_TBL", resourceCulture);
            }
        }

        internal static string CODE_LBL {
            get {
                return ResourceManager.GetString("CODE_LBL", resourceCulture);
            }
        }

        internal static string ColumnAlias {
            get {
                return ResourceManager.GetString("ColumnAlias", resourceCulture);
            }
        }

        internal static string COM_LABEL_DESC {
            get {
                return ResourceManager.GetString("COM_LABEL_DESC", resourceCulture);
            }
        }

        internal static string COM_LABEL_NAME {
            get {
                return ResourceManager.GetString("COM_LABEL_NAME", resourceCulture);
            }
        }

        internal static string Contraint {
            get {
                return ResourceManager.GetString("Contraint", resourceCulture);
            }
        }

        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        internal static string DrivingWeight {
            get {
                return ResourceManager.GetString("DrivingWeight", resourceCulture);
            }
        }

        internal static string EnableGroupFunction {
            get {
                return ResourceManager.GetString("EnableGroupFunction", resourceCulture);
            }
        }

        internal static string ErrorMessageBoxTitle {
            get {
                return ResourceManager.GetString("ErrorMessageBoxTitle", resourceCulture);
            }
        }

        internal static string Etc {
            get {
                return ResourceManager.GetString("Etc", resourceCulture);
            }
        }

        internal static string GroupPanelText {
            get {
                return ResourceManager.GetString("GroupPanelText", resourceCulture);
            }
        }

        internal static string ImmeReg {
            get {
                return ResourceManager.GetString("ImmeReg", resourceCulture);
            }
        }

        internal static string InfoDataZero {
            get {
                return ResourceManager.GetString("InfoDataZero", resourceCulture);
            }
        }

        internal static string Input {
            get {
                return ResourceManager.GetString("Input", resourceCulture);
            }
        }

        internal static string LANG_001 {
            get {
                return ResourceManager.GetString("LANG_001", resourceCulture);
            }
        }

        internal static string LANG_002 {
            get {
                return ResourceManager.GetString("LANG_002", resourceCulture);
            }
        }

        internal static string LANG_003 {
            get {
                return ResourceManager.GetString("LANG_003", resourceCulture);
            }
        }

        internal static string LANG_004 {
            get {
                return ResourceManager.GetString("LANG_004", resourceCulture);
            }
        }

        internal static string LANG_005 {
            get {
                return ResourceManager.GetString("LANG_005", resourceCulture);
            }
        }

        internal static string LANG_006 {
            get {
                return ResourceManager.GetString("LANG_006", resourceCulture);
            }
        }

        internal static string LANG_007 {
            get {
                return ResourceManager.GetString("LANG_007", resourceCulture);
            }
        }

        internal static string LANG_008 {
            get {
                return ResourceManager.GetString("LANG_008", resourceCulture);
            }
        }

        internal static string LANG_009 {
            get {
                return ResourceManager.GetString("LANG_009", resourceCulture);
            }
        }

        internal static string LANG_010 {
            get {
                return ResourceManager.GetString("LANG_010", resourceCulture);
            }
        }

        internal static string LANG_011 {
            get {
                return ResourceManager.GetString("LANG_011", resourceCulture);
            }
        }

        internal static string LANG_012 {
            get {
                return ResourceManager.GetString("LANG_012", resourceCulture);
            }
        }

        internal static string LANG_013 {
            get {
                return ResourceManager.GetString("LANG_013", resourceCulture);
            }
        }

        internal static string LANG_014 {
            get {
                return ResourceManager.GetString("LANG_014", resourceCulture);
            }
        }

        internal static string LANG_015 {
            get {
                return ResourceManager.GetString("LANG_015", resourceCulture);
            }
        }

        internal static string LANG_016 {
            get {
                return ResourceManager.GetString("LANG_016", resourceCulture);
            }
        }

        internal static string LANG_017 {
            get {
                return ResourceManager.GetString("LANG_017", resourceCulture);
            }
        }

        internal static string LANG_018 {
            get {
                return ResourceManager.GetString("LANG_018", resourceCulture);
            }
        }

        internal static string LANG_019 {
            get {
                return ResourceManager.GetString("LANG_019", resourceCulture);
            }
        }

        internal static string LANG_020 {
            get {
                return ResourceManager.GetString("LANG_020", resourceCulture);
            }
        }

        internal static string LANG_021 {
            get {
                return ResourceManager.GetString("LANG_021", resourceCulture);
            }
        }

        internal static string LANG_022 {
            get {
                return ResourceManager.GetString("LANG_022", resourceCulture);
            }
        }

        internal static string LANG_023 {
            get {
                return ResourceManager.GetString("LANG_023", resourceCulture);
            }
        }

        internal static string LANG_024 {
            get {
                return ResourceManager.GetString("LANG_024", resourceCulture);
            }
        }

        internal static string LANG_025 {
            get {
                return ResourceManager.GetString("LANG_025", resourceCulture);
            }
        }

        internal static string LANG_026 {
            get {
                return ResourceManager.GetString("LANG_026", resourceCulture);
            }
        }

        internal static string LANG_027 {
            get {
                return ResourceManager.GetString("LANG_027", resourceCulture);
            }
        }

        internal static string LANG_028 {
            get {
                return ResourceManager.GetString("LANG_028", resourceCulture);
            }
        }

        internal static string LANG_029 {
            get {
                return ResourceManager.GetString("LANG_029", resourceCulture);
            }
        }

        internal static string LANG_030 {
            get {
                return ResourceManager.GetString("LANG_030", resourceCulture);
            }
        }

        internal static string LANG_031 {
            get {
                return ResourceManager.GetString("LANG_031", resourceCulture);
            }
        }

        internal static string LANG_032 {
            get {
                return ResourceManager.GetString("LANG_032", resourceCulture);
            }
        }

        internal static string LANG_033 {
            get {
                return ResourceManager.GetString("LANG_033", resourceCulture);
            }
        }

        internal static string LOADING_TITLE {
            get {
                return ResourceManager.GetString("LOADING_TITLE", resourceCulture);
            }
        }

        internal static string Modify {
            get {
                return ResourceManager.GetString("Modify", resourceCulture);
            }
        }

        internal static string MSG_001 {
            get {
                return ResourceManager.GetString("MSG_001", resourceCulture);
            }
        }

        internal static string MSG_002 {
            get {
                return ResourceManager.GetString("MSG_002", resourceCulture);
            }
        }

        internal static string MSG_003 {
            get {
                return ResourceManager.GetString("MSG_003", resourceCulture);
            }
        }

        internal static string MSG_SERVICE_CALL_FAIL {
            get {
                return ResourceManager.GetString("MSG_SERVICE_CALL_FAIL", resourceCulture);
            }
        }

        internal static string NoneTableCopy {
            get {
                return ResourceManager.GetString("NoneTableCopy", resourceCulture);
            }
        }

        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        internal static string OrderBy {
            get {
                return ResourceManager.GetString("OrderBy", resourceCulture);
            }
        }

        internal static string OrderColumn {
            get {
                return ResourceManager.GetString("OrderColumn", resourceCulture);
            }
        }

        internal static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }

        internal static string QueryBuilder {
            get {
                return ResourceManager.GetString("QueryBuilder", resourceCulture);
            }
        }

        internal static string Registry {
            get {
                return ResourceManager.GetString("Registry", resourceCulture);
            }
        }

        internal static string SamLinkInfo {
            get {
                return ResourceManager.GetString("SamLinkInfo", resourceCulture);
            }
        }

        internal static string SamTableAlias {
            get {
                return ResourceManager.GetString("SamTableAlias", resourceCulture);
            }
        }

        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        internal static string SelectedList {
            get {
                return ResourceManager.GetString("SelectedList", resourceCulture);
            }
        }

        internal static string SettingWhere {
            get {
                return ResourceManager.GetString("SettingWhere", resourceCulture);
            }
        }

        internal static string SortType {
            get {
                return ResourceManager.GetString("SortType", resourceCulture);
            }
        }

        internal static string SQLSyntax {
            get {
                return ResourceManager.GetString("SQLSyntax", resourceCulture);
            }
        }

        internal static string STATUS_USER_INFO {
            get {
                return ResourceManager.GetString("STATUS_USER_INFO", resourceCulture);
            }
        }

        internal static string STATUS_VERSION {
            get {
                return ResourceManager.GetString("STATUS_VERSION", resourceCulture);
            }
        }

        internal static string TabConstraintList {
            get {
                return ResourceManager.GetString("TabConstraintList", resourceCulture);
            }
        }

        internal static string TabContraint {
            get {
                return ResourceManager.GetString("TabContraint", resourceCulture);
            }
        }

        internal static string TabData {
            get {
                return ResourceManager.GetString("TabData", resourceCulture);
            }
        }

        internal static string TabDiagram {
            get {
                return ResourceManager.GetString("TabDiagram", resourceCulture);
            }
        }

        internal static string TabGrouping {
            get {
                return ResourceManager.GetString("TabGrouping", resourceCulture);
            }
        }

        internal static string TableCopy {
            get {
                return ResourceManager.GetString("TableCopy", resourceCulture);
            }
        }

        internal static string TableFieldRefresh {
            get {
                return ResourceManager.GetString("TableFieldRefresh", resourceCulture);
            }
        }

        internal static string TableWhere {
            get {
                return ResourceManager.GetString("TableWhere", resourceCulture);
            }
        }

        internal static string TabOption {
            get {
                return ResourceManager.GetString("TabOption", resourceCulture);
            }
        }

        internal static string TabSelection {
            get {
                return ResourceManager.GetString("TabSelection", resourceCulture);
            }
        }

        internal static string TabSorting {
            get {
                return ResourceManager.GetString("TabSorting", resourceCulture);
            }
        }

        internal static string TabSQL {
            get {
                return ResourceManager.GetString("TabSQL", resourceCulture);
            }
        }

        internal static string UseDoubleQuotation {
            get {
                return ResourceManager.GetString("UseDoubleQuotation", resourceCulture);
            }
        }

        internal static string UseSchemaName {
            get {
                return ResourceManager.GetString("UseSchemaName", resourceCulture);
            }
        }
    }
}
