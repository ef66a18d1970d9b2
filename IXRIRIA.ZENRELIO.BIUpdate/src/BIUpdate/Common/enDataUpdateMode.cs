namespace IXRIRIA.ZENRELIO.BIUpdate.Common
{
    /// <summary>
    /// EXE更新保存モード
    /// </summary>
    public enum enInstallFlag
    {
        /// <summary>常に保存</summary>
        Always = 0,
        /// <summary>バージョンが新しい場合</summary>
        NewVersion = 1,
        /// <summary>日付が新しい場合</summary>
        NewDate = 2,
        /// <summary>バージョン、日付共に新しい場合</summary>
        NewVersionDate = 3,
        /// <summary>ハッシュが新しい場合</summary>
        NewHash = 4,
    }
    /// <summary>
    /// 表示モード
    /// </summary>
    public enum enShowMode
    {
        /// <summary>通常なウィンドウで表示</summary>
        Show = 0,
        /// <summary>バージョンチェックは非表示で表示</summary>
        HideVersionCheck = 1,
        /// <summary>画面非表示</summary>
        Hide = 2,
        // The spellings BIUpdate's App and MainWindow use.
        Verbose = Show,
        Background = HideVersionCheck,
        Silent = Hide
    }
}
