/*
 * Defines COM-visible enumerations shared with script and native callers: command identifiers,
 * designer modes, export formats and the desktop viewer's operating mode. Their numeric values
 * form the contract, so inserting a member into an implicitly numbered run shifts every later
 * value.
 */
using IXRIRIA.MATRIX6.DesignerModule.Common.OLE32;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum enCommand
    {
        cmdNone,
        cmdNew,
        cmdOpen,
        cmdTemplateNew,
        cmdSave,
        cmdLoadComplete,
        cmdVisibleMenubar,
        cmdHideMenubar,
        cmdSetDataset,
        cmdClose,
        cmdCapture,
        cmdLoadControl,
        cmdClosePopupControl,
        cmdUpdateSession,
        cmdGetLanguage,
        cmdMetaLoadCompleted,
        cmdPrivacy,
        cmdiPortalEnabled,

        /// <summary>
        /// Explicit restart: cmdCallPopUp is 30, so 18 through 29 are unused, and the next two
        /// members follow as 31 and 32.
        /// </summary>
        cmdCallPopUp = 30,
        cmdCallParentSettingParam,
        cmdUpdateConditionControl,
        /// <summary>
        /// cmdCanvasSize is 43 and the members after it count on from there, so
        /// cmdInvokeConditionMethod is 44 and PreviewCondition ends at 67.
        /// </summary>
        cmdCanvasSize = 43,
        cmdInvokeConditionMethod,
        cmdInvokeMethod,
        cmdSetValue,
        cmdGetValue,
        cmdSkin,
        cmdMemoryClear,
        cmdWindowState,
        cmdWorkFlowCommand,
        cmdExportReport,
        cmdWebWindowOpen,
        cmdSaveAsReport,
        cmdAutoUpdateTimeOut,
        cmdUpdateTimeOut,
        cmdModule,
        // The commands 022's report service reads from the spreadsheet module.
        cmdExcelWindowUpdateUI,
        cmdExportCondition,
        cmdSetControlVisable,
        cmdExportSkinOption,
        cmdSetSkinOption,
        ShowMainWindow,
        AddressRange,
        AllowCloseApp,
        CloseDocument,
        PreviewCondition,
        /// <summary>Other spellings of the commands above (added last so no implicit value moves).</summary>
        None = cmdNone,
        ClosePage = cmdClose,
        /// <summary>
        /// These four aliases all equal 44, so a switch cannot give them separate cases, and
        /// Enum.ToString for 44 returns only one of the names.
        /// </summary>
        InvokeControl = cmdInvokeConditionMethod,
        ControlAction = cmdInvokeConditionMethod,
        AfterApplicationEvent = cmdInvokeConditionMethod,
        DoActionOnUI = cmdInvokeConditionMethod,
        ExecuteCommand = cmdInvokeMethod,
        WorkFlowEvent = cmdWorkFlowCommand,
        WindowSwitch = cmdWindowState,
        SkinAction = cmdSkin,
        RobotControlEvent = cmdSkin,
        ResizeViewer = cmdCanvasSize,
        OnSheetResize = cmdCanvasSize
    };

    [System.Runtime.InteropServices.ComVisible(true)]
    public enum enDesignerMode
    {
        dsPortalViewer,
        dsLiveDesigner,
        dsPopup,
        dsDashboardViewer,
        dsOLAPViewer,
        dsStandaloneViewer
    }

    /// <summary>
    /// VBA CONST OBJECT에 정의된 명령을 처리하기 위한 상수 정의
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum ExportFileFormat
    {
        enSheet,
        enWorkBook,
        enHwp,
        enMht,
        enHtml,
        enJpg,
        enCSV,
        // The formats 022's condition view and 053 export to.
        Excel,
        MultiExcel,
        PDF,
        /// <summary>
        /// XLSX equals enWorkBook (1), so a switch cannot tell the two apart.
        /// </summary>
        XLSX = enWorkBook,
    }
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum enAUDDesignerType
    {
        /// <summary>
        /// Used as the type of BelveLiaProperty.AUDDesignerType; 0 is the default mode.
        /// </summary>
        enDefaultMode = 0,
        enAudMode = 1
    }



}
