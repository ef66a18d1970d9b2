namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// Prepare is 0, and each later state counts up by one from there.
    /// </summary>
    public enum DownloadFileState
    {
        Prepare = 0, //파일 준비중
        Preparing, //파일 준비중
        PrepareCompleted, //파일 준비 완료
        Downloading, //파일 다운로드 중
        DownloadCompleted,//다운로드 완료
        DownloadCancel,//다운로드 취소
    }
    /// <summary>
    /// Values start at 1, so a default of 0 matches neither type.
    /// </summary>
    public enum DownloadType
    {
        /// <summary>
        /// Excel, PDF 등으로 export 할 때.
        /// </summary>
        Export = 1,
        /// <summary>
        /// Matrix -> local save as... 할 때.
        /// </summary>
        LocalSaveAs = 2,

    }
}
