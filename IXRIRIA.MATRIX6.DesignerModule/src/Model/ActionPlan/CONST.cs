namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// Shared timings, display text and reserved names used by action handling.
    /// </summary>
    public static class CONST
    {
        /// <summary>
        /// 値の変更時に(BookModel.SaveそしてActivateの繰り返し発動を防ぐ)
        /// ここに書いた間隔の間はSaveCompleteからActivateの処理を抑止する
        /// </summary>
        public static double CTL_KEY_INTERVAL = 0.5;

        /// <summary>
        /// ダブルクリック間隔
        /// </summary>
        public static double DBL_CLICK_INTERVAL = 0.3;

        /// <summary>
        /// NULL表示
        /// </summary>
        public static string NULL_TEXT = "(Blanks)";

        /// <summary>
        /// 配置処理用のアドレス
        /// </summary>
        public static string ACT_ROW = "_actionrow_";

        /// <summary>
        /// 配置処理用のアドレス
        /// </summary>
        public static string ACT_COL = "_actioncol_";

        /// <summary>
        /// 配置処理用のアドレス
        /// </summary>
        public static string ACT_VAL = "_actionval_";

        /// <summary>
        /// 配置処理用のアドレス(対象Report)
        /// </summary>
        public static string ACT_TARGETREPORT = "_targetReport_";

        /// <summary>
        /// 配置処理用のアドレス(対象Range)
        /// </summary>
        public static string ACT_TARGETRANGE = "_targetRange_";

        /// <summary>
        /// 更新ボタンの名称末尾
        /// </summary>
        public static string REFRESH_BUTTON = "RefreshButton";
        

    }
}
