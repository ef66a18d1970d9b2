namespace iCANVAS.Localization.Resources {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して ResGen を
    // 再実行するか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource_jp {
        
        /// <summary>
        /// This is created on the first read of ResourceManager and then reused for every lookup in
        /// the AppDomain. It stays null until some property below is read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// This is null by default. While it is null, every getter passes null to GetString, and
        /// ResourceManager then resolves against the calling thread's CurrentUICulture. Two threads
        /// with different UI cultures can therefore read different text from the same property.
        /// Unless a satellite assembly supplies this base name for that culture, the neutral table
        /// embedded in this assembly answers.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so no instance is needed to read a text. The internal
        /// constructor keeps code outside this assembly from creating one.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource_jp() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // Every string property below reads this, so the first text requested anywhere pays
            // the cost of creating the manager.
            get {
                // No lock is taken here. Two threads that arrive together can each build a
                // manager, and the later assignment wins. Both instances use the same base name
                // and assembly, so lookups give the same text either way.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the manifest name of the embedded .resources, which
                    // is the namespace plus the file name without its extension. If the namespace,
                    // folder or file is renamed and this string is not, the first GetString throws
                    // MissingManifestResourceException instead of returning a text.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("iCANVAS.Localization.Resources.Resource_jp", typeof(Resource_jp).Assembly);
                    // The field is assigned only after the constructor has returned, so no reader
                    // sees a reference to a manager still being built.
                    resourceMan = temp;
                }
                // This is never null here: it is either the manager just built or one cached by an
                // earlier call.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource lookup
        ///   操作の現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            // This returns null unless a caller has set a culture, and null means each thread
            // follows its own UI culture.
            get {
                return resourceCulture;
            }
            // The field is static, so setting it changes lookups for every thread and every screen
            // at once, not only for the caller. Assigning null brings back per-thread resolution
            // by CurrentUICulture.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   ログイン ボタン のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string BTN_LOG_IN {
            get {
                // The key string is matched against the resource table, not the property name, so
                // editing one without the other breaks the lookup. GetString compares keys
                // case-sensitively unless IgnoreCase is set on the manager. A key missing from the
                // resolved culture falls back to the parent culture and then the neutral table. If
                // no table has it, the result is null, and string.Format with a null format throws
                // ArgumentNullException.
                return ResourceManager.GetString("BTN_LOG_IN", resourceCulture);
            }
        }
        
        /// <summary>
        ///    事後登録ボタン のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string BTN_MARK_ALL {
            get {
                // Every property in this class repeats this one-line pattern, and each getter does
                // a fresh lookup, so a change to Culture takes effect on the next read.
                return ResourceManager.GetString("BTN_MARK_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次を検索 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string BTN_NEXT_SEARCH {
            get {
                return ResourceManager.GetString("BTN_NEXT_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   置換ボタン のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string BTN_REPLACE {
            get {
                return ResourceManager.GetString("BTN_REPLACE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   全て置換 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string BTN_REPLACE_ALL {
            get {
                return ResourceManager.GetString("BTN_REPLACE_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サーバリスト管理 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string BTN_SERVER_LIST_MGR {
            get {
                return ResourceManager.GetString("BTN_SERVER_LIST_MGR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   取り消し のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   大文字と小文字を区別する のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string CHK_MATCH_CASE {
            get {
                return ResourceManager.GetString("CHK_MATCH_CASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   単語単位で探す のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string CHK_MATCH_WHOLE_WORD {
            get {
                return ResourceManager.GetString("CHK_MATCH_WHOLE_WORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   隠れたテキストを検索する のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string CHK_SEARCH_HIDDEN_TXT {
            get {
                return ResourceManager.GetString("CHK_SEARCH_HIDDEN_TXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択文字列内を探す のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string CHK_SEARCH_IN_SELECTION {
            get {
                return ResourceManager.GetString("CHK_SEARCH_IN_SELECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上へ方向で検索 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string CHK_SEARCH_UP {
            get {
                return ResourceManager.GetString("CHK_SEARCH_UP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索モードを使う のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string CHK_USE_SEARCH_TYPE {
            get {
                return ResourceManager.GetString("CHK_USE_SEARCH_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClientScript のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ClientScriptText {
            get {
                return ResourceManager.GetString("ClientScriptText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   閉じる のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string CLOSE {
            get {
                return ResourceManager.GetString("CLOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データソース のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string DataSourceFolderText {
            get {
                return ResourceManager.GetString("DataSourceFolderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票定義 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string DocumentLayoutFolderText {
            get {
                return ResourceManager.GetString("DocumentLayoutFolderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラーコード のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_CODE {
            get {
                return ResourceManager.GetString("ERROR_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー区分 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_KIND {
            get {
                return ResourceManager.GetString("ERROR_KIND", resourceCulture);
            }
        }
        
        /// <summary>
        ///    (もし) {0} {1}が設定されていない場合は、条件文と式の型は、クエリであるべきの設定された結果に依存していると指定されました。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_MESSAGE_FMT {
            // This format string has two placeholders, {0} and {1}. string.Format must get at
            // least two arguments or it throws FormatException, and extra arguments are ignored.
            get {
                return ResourceManager.GetString("ERROR_MESSAGE_FMT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー発生 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_TITLE {
            get {
                return ResourceManager.GetString("ERROR_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_TITLE1 {
            get {
                return ResourceManager.GetString("ERROR_TITLE1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   不明のエラーが発生しました。
        ///システム管理へ連絡してください のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_UNKNOWN {
            get {
                return ResourceManager.GetString("ERROR_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラーが発生しました のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_UNKNOWN1 {
            get {
                return ResourceManager.GetString("ERROR_UNKNOWN1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最近使用したサーバアドレス のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string LABEL_SELECT_SERVER_ADDRESS {
            get {
                return ResourceManager.GetString("LABEL_SELECT_SERVER_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サーバアドレス のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string LABEL_SERVER_ADDRESS {
            get {
                return ResourceManager.GetString("LABEL_SERVER_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   UserID のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string LABEL_USER_ID {
            get {
                return ResourceManager.GetString("LABEL_USER_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索する文字列: のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string LBL_FIND_WHAT {
            get {
                return ResourceManager.GetString("LBL_FIND_WHAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   行番号: のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string LBL_LINE_NUMBER {
            get {
                return ResourceManager.GetString("LBL_LINE_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   置換後の文字列: のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string LBL_REPLACE_WITH {
            get {
                return ResourceManager.GetString("LBL_REPLACE_WITH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザパスワード のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string LBL_USER_PASSWORD {
            get {
                return ResourceManager.GetString("LBL_USER_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フィルター追加 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_ADD_FILTER {
            get {
                return ResourceManager.GetString("MNU_ADD_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   閉じる のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_CLOSE {
            get {
                // This holds the same text as CLOSE, but under its own key, so the menu wording
                // can be changed or translated separately from the button.
                return ResourceManager.GetString("MNU_CLOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   列名を貼り付け のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_COLUMN_NAME_COPY {
            get {
                return ResourceManager.GetString("MNU_COLUMN_NAME_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コピー のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_COPY {
            get {
                return ResourceManager.GetString("MNU_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SQL作成 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_CREATE_SQL {
            get {
                return ResourceManager.GetString("MNU_CREATE_SQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カット のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_CUT {
            get {
                return ResourceManager.GetString("MNU_CUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変数定義 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_DEFINE_VARIABLES {
            get {
                return ResourceManager.GetString("MNU_DEFINE_VARIABLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_DELETE {
            get {
                return ResourceManager.GetString("MNU_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   編集 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_EDIT {
            get {
                return ResourceManager.GetString("MNU_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   終了 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_EXIT {
            get {
                return ResourceManager.GetString("MNU_EXIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_FILE {
            get {
                return ResourceManager.GetString("MNU_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   iGridヘルパー のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_IGRID_HELPER {
            get {
                return ResourceManager.GetString("MNU_IGRID_HELPER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   インデント のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_INDENT {
            get {
                return ResourceManager.GetString("MNU_INDENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新規作成 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_NEW {
            get {
                return ResourceManager.GetString("MNU_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開く のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_OPEN {
            get {
                return ResourceManager.GetString("MNU_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オプション のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_OPTION {
            get {
                return ResourceManager.GetString("MNU_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アウトデント のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_OUTDENT {
            get {
                return ResourceManager.GetString("MNU_OUTDENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   貼り付け のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_PASTE {
            get {
                return ResourceManager.GetString("MNU_PASTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ピボットグリッドヘルパー のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_PIVOT_GRID {
            get {
                return ResourceManager.GetString("MNU_PIVOT_GRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クエリビルダ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_QUERY_BUILDER {
            get {
                return ResourceManager.GetString("MNU_QUERY_BUILDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   やり直し のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_REDO {
            get {
                return ResourceManager.GetString("MNU_REDO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上書き保存 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_SAVE {
            get {
                return ResourceManager.GetString("MNU_SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名前を付けて保存 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_SAVEAS {
            get {
                return ResourceManager.GetString("MNU_SAVEAS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_SEARCH {
            get {
                return ResourceManager.GetString("MNU_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すべて選択 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_SELECTALL {
            get {
                return ResourceManager.GetString("MNU_SELECTALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テンプレート のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_TEMPLATE {
            get {
                return ResourceManager.GetString("MNU_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   iGrid のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_TEMPLATE_IGRID {
            get {
                return ResourceManager.GetString("MNU_TEMPLATE_IGRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロシージャー のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_TEMPLATE_PROCEDURE {
            get {
                return ResourceManager.GetString("MNU_TEMPLATE_PROCEDURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存・取得 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_TEMPLATE_SAVE_DATA {
            get {
                return ResourceManager.GetString("MNU_TEMPLATE_SAVE_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ステートメント のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_TEMPLATE_STATEMENT {
            get {
                return ResourceManager.GetString("MNU_TEMPLATE_STATEMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   JavaScript抽出 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_TO_JAVASCRIPT {
            get {
                return ResourceManager.GetString("MNU_TO_JAVASCRIPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SQL抽出 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_TO_SQL {
            get {
                return ResourceManager.GetString("MNU_TO_SQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ツール のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_TOOL {
            get {
                return ResourceManager.GetString("MNU_TOOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   元に戻す のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MNU_UNDO {
            get {
                return ResourceManager.GetString("MNU_UNDO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   接続先データベースが選択されていません。
        ///接続先データベースを選択してください。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_DATABASE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("MSG_DATABASE_NOT_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ　{0}： {1}を{2}して宜しいでしょうか? のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_DELETE_CONFIRM {
            // This takes three arguments in order: {0} and {1} follow the user label, and {2}
            // directly precedes して. Fewer than three arguments makes string.Format throw
            // FormatException.
            get {
                return ResourceManager.GetString("MSG_DELETE_CONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   確認 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_DELETE_CONFIRM_TITLE {
            get {
                return ResourceManager.GetString("MSG_DELETE_CONFIRM_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラーが発生しました。
        ///システム管理へ連絡してください のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_ERROR_OCCURRED {
            get {
                return ResourceManager.GetString("MSG_ERROR_OCCURRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   UserIDを入力して下さい。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_ID_NOT_INPUTTED {
            get {
                return ResourceManager.GetString("MSG_ID_NOT_INPUTTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   編集された内容があります。続けてよろしいですか？ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_MODIFIED_SAVE_CONFIRM {
            get {
                return ResourceManager.GetString("MSG_MODIFIED_SAVE_CONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///    変更を破棄しますか？ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_MODIFIED_SAVE_CONFIRM_TITLE {
            get {
                return ResourceManager.GetString("MSG_MODIFIED_SAVE_CONFIRM_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オプションが変更されました のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_OPTION_CHANGED {
            get {
                return ResourceManager.GetString("MSG_OPTION_CHANGED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザパスワードを入力して下さい。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_PWD_NOT_INPUTTED {
            get {
                return ResourceManager.GetString("MSG_PWD_NOT_INPUTTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0}個の置換を行ったコンテンツを保存して閉じますか? のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_REPLACE_ALL {
            // {0} receives the number of replacements. For example, string.Format(MSG_REPLACE_ALL,
            // 3) gives "3個の置換を行ったコンテンツを保存して閉じますか?".
            get {
                return ResourceManager.GetString("MSG_REPLACE_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存するコンテンツが空です。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SAVE_DOCUMENT_EMPTY {
            get {
                return ResourceManager.GetString("MSG_SAVE_DOCUMENT_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存に失敗しました。{0} のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SAVE_FAIL {
            // {0} follows the fixed sentence with no separator, so any spacing or line break must
            // come from the argument itself.
            get {
                return ResourceManager.GetString("MSG_SAVE_FAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存を失敗しました のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SAVE_FAIL_TITLE {
            get {
                return ResourceManager.GetString("MSG_SAVE_FAIL_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存しました のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SAVE_OK {
            get {
                return ResourceManager.GetString("MSG_SAVE_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存完了 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SAVE_OK_TITLE {
            get {
                return ResourceManager.GetString("MSG_SAVE_OK_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索が文章の終わりに達しました。文章の始めに戻ります。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SEARCH_END {
            get {
                return ResourceManager.GetString("MSG_SEARCH_END", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サーバアドレスを入力して下さい。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SERVERURL_NOT_INPUTTED {
            get {
                return ResourceManager.GetString("MSG_SERVERURL_NOT_INPUTTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SQLをクリップボードにcopyしました のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_SQL_CLIPBOARD_COPY {
            get {
                return ResourceManager.GetString("MSG_SQL_CLIPBOARD_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0}が見つかりません。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string MSG_TEXT_NOT_FOUND {
            // {0} receives the searched text, e.g. string.Format(MSG_TEXT_NOT_FOUND, "abc") gives
            // "abcが見つかりません。". Braces inside the searched text do no harm, because only the format
            // string is parsed for placeholders.
            get {
                return ResourceManager.GetString("MSG_TEXT_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   いいえ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string NO {
            get {
                return ResourceManager.GetString("NO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   OK のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Json Editor のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string PRODUCT_TITLE {
            get {
                return ResourceManager.GetString("PRODUCT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クエリ - パラメータ名 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string QUERY_PARAM_NAME {
            get {
                return ResourceManager.GetString("QUERY_PARAM_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クエリ - 値 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string QUERY_PARAM_VALUE {
            get {
                return ResourceManager.GetString("QUERY_PARAM_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更された内容があります。{0}ファイルを保存しますか？ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SAVE_CHANGE_MESSAGE {
            // {0} sits directly before ファイル, so whatever is passed there is shown immediately
            // ahead of that word.
            get {
                return ResourceManager.GetString("SAVE_CHANGE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更ファイルの保存 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SAVE_CHANGE_TITLE {
            get {
                return ResourceManager.GetString("SAVE_CHANGE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \SD_01\  のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SD_01 {
            // The folder texts start with a backslash, so Path.Combine(root, SD_01) treats them as
            // rooted and returns the resource alone, dropping root. Joining them to a base folder
            // needs plain concatenation.
            get {
                return ResourceManager.GetString("SD_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   存在しないパスが設定されています。このパスを作成しますか？ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SD_01_MSG {
            // SD_01_MSG, WD_01_MSG, WD_02_MSG and WD_03_MSG carry identical text under separate
            // keys, so each folder prompt can be reworded on its own.
            get {
                return ResourceManager.GetString("SD_01_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \SD_01\ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SD_0100 {
            get {
                return ResourceManager.GetString("SD_0100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \SD_01\dmp\ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SD_0101 {
            // SD_0101 to SD_0103 are SD_0100 plus one subfolder and a closing backslash, so a file
            // name can be appended directly. For example, SD_0102 + "a.xml" gives
            // "\SD_01\rpt\a.xml".
            get {
                return ResourceManager.GetString("SD_0101", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \SD_01\rpt\ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SD_0102 {
            get {
                return ResourceManager.GetString("SD_0102", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \SD_01\snk\ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SD_0103 {
            get {
                return ResourceManager.GetString("SD_0103", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \MDII\rpt のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SD_0104 {
            // SD_0104 and SD_0105 hold the same text and, unlike SD_0106, end without a backslash.
            // Appending a file name to them needs an explicit separator.
            get {
                return ResourceManager.GetString("SD_0104", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \MDII\rpt のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SD_0105 {
            get {
                return ResourceManager.GetString("SD_0105", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \MDII\rpt\ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SD_0106 {
            get {
                return ResourceManager.GetString("SD_0106", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サーバスクリプト のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string ServerScriptFolderText {
            get {
                return ResourceManager.GetString("ServerScriptFolderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ソーススクリプトエラー報告 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SOURCE_SCRIPT_ERROR {
            get {
                return ResourceManager.GetString("SOURCE_SCRIPT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ソーススクリプトエラー報告が存在しません。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SOURCE_SCRIPT_ERROR_MSG_TITLE {
            get {
                return ResourceManager.GetString("SOURCE_SCRIPT_ERROR_MSG_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   接続先: {0} のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string STATUS_SERVICE_INFO {
            // {0} follows "接続先: ", and the colon and space are already part of the text.
            get {
                return ResourceManager.GetString("STATUS_SERVICE_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バージョン: {0} のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string STATUS_VERSION_INFO {
            // For example, string.Format(STATUS_VERSION_INFO, "1.2") gives "バージョン: 1.2".
            get {
                return ResourceManager.GetString("STATUS_VERSION_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システム変数 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string SystemVariableFolderName {
            get {
                return ResourceManager.GetString("SystemVariableFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開発 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string TAB_TITLE_DESIGN {
            get {
                return ResourceManager.GetString("TAB_TITLE_DESIGN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string tbxBckCycle {
            get {
                return ResourceManager.GetString("tbxBckCycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バックアップ用のパスを設定してください like \opt\MDII_Designer\backupDir のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string tbxBckPath {
            // The part after "like" is an example value inside the hint. The whole string is
            // display text only, and this class neither parses nor applies it.
            get {
                return ResourceManager.GetString("tbxBckPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログ、復号化した帳票定義ファイル、XMLスキーマファイルで使用されます like HGP創英角ﾎﾟｯﾌﾟ体@8 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string tbxCommonFont {
            get {
                return ResourceManager.GetString("tbxCommonFont", resourceCulture);
            }
        }
        
        /// <summary>
        ///   耐久戦Font like ETERNAL48 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string tbxEditorFont {
            get {
                return ResourceManager.GetString("tbxEditorFont", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パネル上で表示するとき、実際に表示するサイズと異なるときがありますので、その時調整する like 12 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string tbxEtcFontSize {
            get {
                return ResourceManager.GetString("tbxEtcFontSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログが大きな場合に、読み込まれるログの件数を制限するときに使用します。-1はすべてのログを読み込む like 1000 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string tbxEtcMaxLogCnt {
            // The hint says -1 reads all log entries and shows 1000 as an example. Nothing in this
            // getter checks or enforces the number a user enters.
            get {
                return ResourceManager.GetString("tbxEtcMaxLogCnt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DBから読み込まれる件数を制限するときに使用します。-1はすべてのデータを読み込む like 1000 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string tbxEtcMaxRecordCnt {
            // As with tbxEtcMaxLogCnt, the -1 rule and the 1000 example are only words in the
            // hint. The getter returns text and applies no limit to any query.
            get {
                return ResourceManager.GetString("tbxEtcMaxRecordCnt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リテラルの検索および置換 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string TIT_FIND_REPLACE {
            get {
                return ResourceManager.GetString("TIT_FIND_REPLACE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   行へ移動 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string TIT_GO_TO_LINE {
            get {
                return ResourceManager.GetString("TIT_GO_TO_LINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   全般 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string titleCommon {
            get {
                return ResourceManager.GetString("titleCommon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   その他 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string titleEtc {
            get {
                return ResourceManager.GetString("titleEtc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票ログ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string titleReportBck {
            get {
                return ResourceManager.GetString("titleReportBck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キャッシュから取得 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string USE_CACHE_LABEL {
            get {
                return ResourceManager.GetString("USE_CACHE_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変数設定 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string VariableFolderName {
            get {
                return ResourceManager.GetString("VariableFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \WD_01\ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string WD_01 {
            get {
                return ResourceManager.GetString("WD_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   存在しないパスが設定されています。このパスを作成しますか？ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string WD_01_MSG {
            get {
                return ResourceManager.GetString("WD_01_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \WD_01\ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string WD_0101 {
            // WD_0101 holds the same text as WD_01. WD_0102, WD_0201 and WD_0301 each add rpt
            // under their parent and end in a backslash, so a file name can follow directly.
            get {
                return ResourceManager.GetString("WD_0101", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \WD_01\rpt\ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string WD_0102 {
            get {
                return ResourceManager.GetString("WD_0102", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \WD_02\  のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string WD_02 {
            get {
                return ResourceManager.GetString("WD_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   存在しないパスが設定されています。このパスを作成しますか？ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string WD_02_MSG {
            get {
                return ResourceManager.GetString("WD_02_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \WD_02\rpt\ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string WD_0201 {
            get {
                return ResourceManager.GetString("WD_0201", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \WD_03\  のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string WD_03 {
            get {
                return ResourceManager.GetString("WD_03", resourceCulture);
            }
        }
        
        /// <summary>
        ///   存在しないパスが設定されています。このパスを作成しますか？ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string WD_03_MSG {
            get {
                return ResourceManager.GetString("WD_03_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   \WD_03\rpt\ のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string WD_0301 {
            get {
                return ResourceManager.GetString("WD_0301", resourceCulture);
            }
        }
        
        /// <summary>
        ///   はい のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string YES {
            get {
                return ResourceManager.GetString("YES", resourceCulture);
            }
        }
    }
}
