/*
 * Enumerations for application type, error codes, SDK tool kinds, condition pane position, browser
 * features and control-sheet write state.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// 애플리케이션 타입
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum enAppType
    {
        enAppExcel,
        enAppHancell,
        enAppSpread
    }

    /// <summary>
    /// 명령 처리 식별자
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum enAppErrorCode
    {
        errNone = 0,
        errCreateApp = -1,

        /// <summary>
        /// Error values are zero or negative: -1 for app creation, -101 for data refresh.
        /// </summary>
        errRefreshData = -101

    }

    public enum enASDKType
    {
        sdkNone = 0,
        sdkFixReport = 1,
        sdkMerge = 2,
        sdkStyleEdit = 3,
        sdkTableForm = 4,
        sdkDataGen = 5,
        ConvertMap = 6,
        JSONEditor = 7,
        RibbonEditor = 8,
        VBAEditor = 9,
        /// <summary>
        /// Alias of sdkFixReport; both are 1.
        /// </summary>
        FixedReport = sdkFixReport,
    }

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.Serialization.DataContract]
    public enum enConditionPosition
    {
        Hide = 0,
        Top = 1,
        Left = 2,
        /// <summary>
        /// Values 3 and 4 are unused; Popup jumps to 5.
        /// </summary>
        Popup = 5
    }

    
    public enum enBrowserDisableFeature
    {
        None = 0
        , BroswerPopupButton = 1
    }

    /// <summary>
    /// 컨트롤 시트에 셀 값을 쓸 때 동기인지 비동기인지 
    /// </summary>
    public enum enControlSheetState
    {
        none = 0,
        sync = 1,
        async = 2,
        Hide = 3,
        Show = 4,
        /// <summary>
        /// Default is an alias of none (0).
        /// </summary>
        Default = none,
    }

}
