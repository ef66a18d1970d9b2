/*
 * Defines the shared Model enums for execution and running status, data source, arrange and output
 * kinds, pivot ranges, feature masks, and window, service, popup and open options. DataContract
 * enums serialize only EnumMember members, by name; their unmarked aliases share a marked member's
 * value and go out under that name. enDisableFeature and enEnableFeature give each member one bit,
 * so members combine with | and are tested with &. Several enums take implicit values from
 * position, so inserting a member shifts every later value.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// exeNone is 0 and the other members run from 100 to 106, so a field left at its default reads
    /// as exeNone.
    /// </summary>
    [DataContract]
    public enum enExecuteType
    {
        [EnumMember]
        exeNone = 0,
        [EnumMember]
        exeRefresh = 100,
        [EnumMember]
        exeList = 101,
        [EnumMember]
        exeOlap = 102,
        [EnumMember]
        exeFile = 103,
        [EnumMember]
        exeStop = 104,
        [EnumMember]
        exeDataset = 105,
        [EnumMember]
        SelectQuery = 106,
    }

    /// <summary>
    /// There are seven distinct values, 0 to 6, and every later name is an alias of one of them.
    /// </summary>
    [DataContract]
    public enum enRunningStatus
    {
        /// <summary>
        /// Each member carries an EnumMember attribute, so its values are serialized by member
        /// name.
        /// </summary>
        [EnumMember]
        statNone = 0,
        [EnumMember]
        statExecuting = 1,
        [EnumMember]
        statRecieving = 2,
        [EnumMember]
        statWriting = 3,
        [EnumMember]
        statError = 4,
        [EnumMember]
        statFinish = 5,
        [EnumMember]
        statCanceled = 6,
        // Spellings the Excel add-in (011) uses.
        Ready = statNone, Running = statExecuting, ExecuteQuery = statExecuting, ConnectResponse = statRecieving,
        /// <summary>
        /// None of these aliases has EnumMember, so Done or Complete (5) is serialized as
        /// statFinish.
        /// </summary>
        Loading = statRecieving, Writing = statWriting, WriteReport = statWriting, Error = statError,
        Done = statFinish, Complete = statFinish, Cancel = statCanceled, Canceled = statCanceled,
    }
    
    /// <summary>
    /// Values 0 to 17 are distinct; META, Meta, MetaLayout and QueryEditor reuse the values of
    /// iMETA, iMETALayout and Query.
    /// </summary>
    [DataContract]
    public enum enDataSourceType
    {
        [EnumMember]
        dsNone = 0,
        [EnumMember]
        iMETA = 1,
        [EnumMember]
        QueryBuilder = 2,
        [EnumMember]
        Query = 3,
        [EnumMember]
        iMETALayout = 4,
        [EnumMember]
        iMETALayoutTemp = 5,
        // The data sets of a report (022's condition view).
        [EnumMember]
        MatrixReport = 6,
        [EnumMember]
        BookModel = 7,
        [EnumMember]
        DB = 8,
        [EnumMember]
        EXCEL = 9,
        [EnumMember]
        EuroLogik = 10,
        [EnumMember]
        File = 11,
        [EnumMember]
        Multiple = 12,
        [EnumMember]
        SERVICE = 13,
        [EnumMember]
        Sqlite = 14,
        [EnumMember]
        eInternal = 15,
        META = iMETA,
        Meta = iMETA,
        MetaLayout = iMETALayout,
        QueryEditor = Query,
        /// <summary>
        /// SP needs its explicit 16, because an unnumbered member after QueryEditor (3) would get 4
        /// and repeat iMETALayout.
        /// </summary>
        [EnumMember]
        SP = 16,
        [EnumMember]
        Advanced = 17,
    }

    /// <summary>
    /// ComVisible exposes this enum to COM clients, which see the numbers 0 to 2.
    /// </summary>
    [DataContract]
    [ComVisible(true)]
    public enum enDataArrangeType
    {
        [EnumMember]
        mtxArrangeNone = 0,
        [EnumMember]
        mtxArrangeData = 1,
        [EnumMember]
        mtxArrangeHeader = 2,
    }

    /// <summary>
    /// Model, Model.CRUD and Model.iMETA each declare an enDataType with different members, so code
    /// that imports more than one of these namespaces must qualify the name.
    /// </summary>
    public enum enDataType
    {
        typeString = 0,
        typeNumber = 1,
        typeDate = 2,
    }

    /// <summary>
    /// Each member except None is a distinct power of two from 1 to 268435456, so switches combine,
    /// for example QueryEditor | StyleCopy = 5, and (mask &amp; StyleCopy) != 0 tests one of them.
    /// Without a Flags attribute, ToString prints such a combination as its number.
    /// </summary>
    public enum enDisableFeature
    {
        None = 0,
        QueryEditor = 1,
        StyleModule = 2,
        StyleCopy = 4,
        /// <summary>
        /// This has the same value, 8, as the member of that name in enEnableFeature.
        /// </summary>
        MetaDataCaptionAddGroupName = 8,
        ReportCache = 16,
        MetaFormat = 32,
        QueryEditorSchema = 64,
        DeleteMissingItem = 128,
        TableForm = 256,
        GenerateData = 512,
        ConditionImageRowInsert = 1024,
        ViewerTitle = 2048,
        PortalMenu = 4096,
        UseComboBoxRecycleRefresh = 8192,
        RemoveExcelShadow = 16384,
        InProcessPopup = 32768,
        AutoAppSetting = 65536,
        EnableEvent = 131072,
        AbilityToEditCommonUtility = 262144,
        BACKUP = 524288,
        Condition_Add = 1048576,
        DEFAULTFORMAT = 2097152,
        DISABLE_EXCEL_COMMAND_ADD_SHEET = 4194304,
        Exit = 8388608,
        FASSO = 16777216,
        MSO_XL_UTIL_PARTICLE_IEVENT = 33554432,
        PIVOT_EMPTY_RECORD = 67108864,
        Settings = 134217728,
        StyleSheetImportation = 268435456,
    }

    /// <summary>
    /// Each member except None and the aliases is a distinct power of two from 1 to SyncStatus =
    /// 536870912, combined and tested like enDisableFeature.
    /// </summary>
    public enum enEnableFeature
    {
        None = 0,
        iBIGBaseHashing = 1,
        MultiWriteSheet = 2,
        ButtonAuthorityCheck = 4,
        MetaDataCaptionAddGroupName = 8,
        CelleventFunction = 16,
        ReportTaskPane = 32,
        ConditionTaskPane = 64,
        FavoriteDB = 128,
        ReportBackup = 256,
        ActiveSheetExport = 512,
        CurrentRegionHeader = 1024,
        QueryBuilder = 2048,
        KeepCalculationMode = 4096,
        SupportHTML5 = 8192,
        BindParameter = 16384,
        SkiReport = 32768,
        SupportFasooDRM = 65536,
        ActionPlan = 131072,
        CRUD = 262144,
        ConditionalSearch = 524288,
        ENABLE_ADD_DATASET_SHEET = 1048576,
        ENABLE_DATASET_MANAGER = 2097152,
        ENABLE_DATA_REFRESH = 4194304,
        ENABLE_DESIGNER_MODE = 8388608,
        ExcelViewWork = 16777216,
        GeneralEvent = 33554432,
        ReportCache = 67108864,
        RightMenu = 134217728,
        SaveMessageReceiverWindow = 268435456,
        SyncStatus = 536870912,
        /// <summary>Other spellings of the bits above.</summary>
        ADH = ConditionTaskPane,
        HyperLink = CelleventFunction,
        EditorMode = ReportBackup,
        /// <summary>
        /// An alias tests the same bit as its target, so (mask &amp; EnableUnDo) != 0 is true
        /// exactly when ActionPlan (131072) is set.
        /// </summary>
        EnableUnDo = ActionPlan,
    }


    /// <summary>
    /// Values 0 to 10 are distinct, and every unmarked name aliases outNone, outList or outPivot.
    /// </summary>
    [DataContract]
    [ComVisible(true)]
    public enum enOutputType
    {
        [EnumMember]
        outNone     = 0,
        [EnumMember]
        outList     = 1,
        [EnumMember]
        outPivot    = 2,
        [EnumMember]
        outPivotLayout = 3
        // Spellings the Excel add-in (011) uses.
        , None = outNone, List = outList, LIST = outList, Pivot = outPivot, PIVOT = outPivot, PivotTable = outPivot,
        /// <summary>
        /// eReport needs its explicit 4, because an unnumbered member after PivotTable (2) would
        /// get 3 and repeat outPivotLayout.
        /// </summary>
        [EnumMember]
        eReport = 4,
        [EnumMember]
        Area = 5,
        [EnumMember]
        Batch = 6,
        [EnumMember]
        Cell = 7,
        [EnumMember]
        Data = 8,
        [EnumMember]
        i_META = 9,
        ePivot = outPivot,
        Table = outList,
        Empty = outNone,
        [EnumMember]
        Chart = 10,
    }

    /// <summary>
    /// Values start at 1 and no member is 0, so a field of this type left at its default matches no
    /// name.
    /// </summary>
    public enum enPivotRange
    {
        enPageRange     = 1,
        enColumnRange   = 2,
        enRowRange      = 3,
        enDataBodyRange = 4,
        enDataLableRange= 5,
        enPivotTableRange =6
        
       
        // Spellings the Excel add-in (011) uses.
        , PAGE = enPageRange, COL = enColumnRange, ROW = enRowRange, DATA = enDataBodyRange, WHOLE = enPivotTableRange,
    }

    

    /// <summary>
    /// Sheet aliases objSheet (1); Grid and Pivot continue at 5 and 6 after objDataSet.
    /// </summary>
    public enum enObjectType
    {
        objNone = 0,
        objSheet = 1,
        objName = 2,
        objBook = 3,
        objDataSet = 4,

        // Spellings the Excel add-in (011) uses.
        Sheet = objSheet,
        Grid = 5,
        Pivot = 6,
    }

    public enum enExportDialogMethod
    {
        enDefault = 0,
        enWindowsDialog = 1,
        enExcelDialog = 2
    }


    public enum enTreeStyle
    {
        DefaultTree = 0,
        SlideTree = 1
    }

    public enum enSaveAsMethod
    {
        enSaveAs = 0,
        enSaveCopyAs = 1,
    }

    public enum enWindowState
    {
        none        = 0,
        minimize    = 1,
        maxmize     = 2,
        normal      = 3,
        padding     = 4
        // Spellings the Excel add-in (011) uses.
        , Maximized = maxmize,
    }

    /// <summary>
    /// TreeMenuAndReportTItle has its own value 4, not TreeMenu | ReportTitle, which would be 3.
    /// </summary>
    public enum eniPortalPopupOption
    {
        None        = 0,
        TreeMenu    = 1,
        ReportTitle = 2,
        TreeMenuAndReportTItle = 4
    }

    public enum enCreateTabOpt
    {
        NoCreate = 0,
        AutoFirstTabClose = 1,
        ConfirmFirstTabClose = 2
    }

    public enum enTemplate
    {
        tmpEmpty        = 0,
        tmpOLAP         = 1,
        tmpReport       = 2,
        tmpCRUD         = 3,
        tmpCustom       = 4
    }


    /// <summary>
    /// Implicit values run 0 to 2, so None is the default.
    /// </summary>
    public enum enReportCacheOption
    {
        None,
        ReportTemplate,
        ReportIncludeData,
    }

    /// <summary>
    /// URL takes 1 implicitly from its position after Report = 0.
    /// </summary>
    [ComVisible(true)]
    [DataContract]
    public enum enOpenMethod
    {
        [EnumMember]
        Report = 0,
        [EnumMember]
        URL,
    }

    /// <summary>
    /// No member is 0, so the default value of this type matches neither POST nor GET.
    /// </summary>
    public enum enWebRequestType
    {
        POST = 1,
        GET = 2
    }

    /// <summary>
    /// Members take 0 to 18 by position, and COM clients see these numbers, so inserting one shifts
    /// every later value; for example, eWebApp is 18. PORTAL equals Portal (8), not UPORTAL (7).
    /// </summary>
    [ComVisible(true)]
    public enum enServiceType
    {
        enServiceEmbedded,
        enServiceWebSpread,
        enServicePopup,
        enServiceWidgetPopup,
        // A report shown in a browser (022).
        BROWSER,
        UseIntranetInfo,
        X_PROPERTY,
        UPORTAL,
        Portal,
        Viewer,
        Eform,
        MULTIEXCEL,
        DIRECT,
        SERVICE_T,
        Desiger,
        Mobile,
        NonExcel,
        Service,
        eWebApp,
        /// <summary>Other spellings of the members above.</summary>
        PORTAL = Portal,
        EXCEL = enServiceEmbedded,
        POPEXCEL = enServicePopup,
        Web = enServiceWebSpread
    }

    /// <summary>
    /// Values start at 1, so the default value 0 matches no member.
    /// </summary>
    [ComVisible(true)]
    [DataContract]
    public enum enOpenType
    {
        [EnumMember]
        Popup = 1,
        [EnumMember]
        New = 2,
    }

    /// <summary>
    /// PopupSize, FullScreen and UserSetting take 0 to 2 by position.
    /// </summary>
    [ComVisible(true)]
    [DataContract]
    public enum enPopupPosition
    {
        [EnumMember]
        PopupSize,
        [EnumMember]
        FullScreen,
        [EnumMember]
        UserSetting
    }
}
