namespace IXRIRIA.ZENRELIO.MatrixAgentService.Common
{
    /// <summary>
    /// レスポンスの種類
    /// </summary>
    public enum enResponseType
    {
        /// <summary>無動作</summary>
        None=0,
        /// <summary>通知情報</summary>
        Command,
        /// <summary>テキスト情報</summary>
        Text,

        /// <summary>JPEG</summary>
        JPG,
        /// <summary>MTZ</summary>
        MTZ,
        /// <summary>HTML</summary>
        HTML,
        /// <summary>MHT</summary>
        MHT,
        /// <summary>Excel</summary>
        XLSX,
        /// <summary>PDF</summary>
        PDF,

    }
}
