/*
 * Declares the managed view of a COM type library: three creatable classes, three dispatch-only
 * event interfaces, the enumerations passed through their members, and three structs laid out for
 * native marshaling. The classes hold no managed code. The runtime activates the COM object named
 * by each class Guid and forwards every extern member to it, converting strings to BSTRs and
 * object arguments to VARIANTs. Serialize and DeSerialize use dispatch ids 110 and 111 on all
 * three classes, so the same XML round trip applies to a property collection, a single property
 * and a sheet property. The enums and structs fix the binary values both sides exchange, so their
 * numbers and field order must match the native library.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Constructing this class with new activates the COM object whose CLSID is the Guid above.
    /// ClassInterface None means calls go only through the implemented interfaces. A failing
    /// HRESULT from any member is raised as a COMException instead of returning a value. Because it
    /// implements IEnumerable, a foreach over it walks the native collection.
    /// </summary>
    [ComImport, Guid("53B8B898-1BEE-4F35-A166-9EE066686584"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class VariablePropertiesClass : IVariableProperties, VariableProperties, IEnumerable
    {
        /// <summary>
        /// Dispatch id -4 is the standard new-enum id. The custom marshaler wraps the IEnumVARIANT
        /// returned by the native object in a managed IEnumerator, so each item arrives as the
        /// object its VARIANT converts to.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// Key and Item both cross as VARIANTs, so the managed side does not check their types. A
        /// value the native object rejects surfaces only as an exception from this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Struct)] object Key, [In, MarshalAs(UnmanagedType.Struct)] object Item);
        /// <summary>
        /// index is a VARIANT too, so nothing here limits it to a key or a position; whatever the
        /// native object refuses comes back as a COMException.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Remove([In, MarshalAs(UnmanagedType.Struct)] object index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void Clear();
        /// <summary>
        /// Unlike Add and Remove, this key must be a string, marshaled as a BSTR. The bool result
        /// is the native VARIANT_BOOL converted by the default COM marshaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern bool ContainKeys([In, MarshalAs(UnmanagedType.BStr)] string Key);
        /// <summary>
        /// The native object builds the XML; the returned BSTR is copied into a managed string and
        /// freed by the marshaler.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(110), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string Serialize();
        /// <summary>
        /// Expects XML in the form Serialize produces. The int result is passed through unchanged
        /// from the native method.
        /// </summary>
        [DispId(0x6f), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
    }

    /// <summary>
    /// A single property that exposes only the XML round trip, under the same dispatch ids as the
    /// collection class, and is activated through its own CLSID.
    /// </summary>
    [ComImport, Guid("381B4E99-01F2-4C11-8F0C-624772A8B1CA"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class VariablePropertyClass : IVariableProperty, VariableProperty
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(110), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string Serialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6f)]
        public virtual extern int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
    }

    /// <summary>
    /// Dispatch-only event interface. A managed sink implementing it receives calls through
    /// IDispatch::Invoke, matched by dispatch id rather than by method name or vtable order.
    /// </summary>
    [ComImport, Guid("C39EE8EF-822B-4E58-BEF3-2F80638AAEF0"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IDataLoaderEvents
    {
        /// <summary>
        /// enLoadType members are separate bits, so a value such as loadFolder | loadFile = 3 has
        /// no member of its own. A handler that switches only on single members would miss it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OnLoadComplete([In] enLoadType loadType, [In] int wParam, [In, MarshalAs(UnmanagedType.Interface)] NodeItem pNode);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("77283F66-9A05-4619-968F-7C75EA73D6A6")]
    public interface _IInterfaceBrokerEvents
    {
        /// <summary>
        /// lParam arrives as a VARIANT converted to object, so its managed type depends on what the
        /// sender packed. Test the type before casting.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OnEvent([In] int eventID, [In] int wParam, [In, MarshalAs(UnmanagedType.Struct)] object lParam);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0DF7E9A8-6607-45EF-A638-E4F528FD1FFF")]
    public interface _ILicenseComponentEvents
    {
        /// <summary>
        /// tag and lParam are VARIANT-converted objects like lParam above, while code is read as
        /// the int value of an enLicenseServiceType.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OnExecuteComplete([In] enLicenseServiceType code, [In, MarshalAs(UnmanagedType.Struct)] object tag, [In] int wParam, [In, MarshalAs(UnmanagedType.Struct)] object lParam);
    }

    /// <summary>
    /// modeASync is 0, so a field of this type that was never set means asynchronous mode.
    /// </summary>
    [Guid("32EF9E09-3DFC-48CF-A563-2B457CDD772B")]
    public enum enAsyncMode
    {
        modeASync = 0,
        modeSync = 1
    }

    /// <summary>
    /// The values are separate bits, but the type lacks the Flags attribute. authRead | authWrite
    /// gives 3, which ToString prints as "3" rather than as member names, so testing a single right
    /// needs masking or HasFlag.
    /// </summary>
    public enum enAuthorityType
    {
        authNone = 0,
        authRead = 1,
        authWrite = 2,
        authCreate = 4
    }

    [Guid("AFB0AA9D-AF43-4FC6-9547-2B14733F0A8B")]
    public enum enCellEventActionType
    {
        evtNone = 0,
        evtShowHide = 1,
        evtCellToCell = 2,
        evtCellToPivotPageField = 3
    }

    /// <summary>
    /// Members are not in numeric order, and many share a value with another member. Enum.GetName
    /// or ToString on such a value may return any of its names, and a switch cannot list two names
    /// of one value because the case labels would duplicate. A new member needs a value not used
    /// here, or it silently becomes an alias.
    /// </summary>
    [Guid("4D444835-DE2D-4158-81BD-7AC468EC7E47")]
    public enum enDBType
    {
        /// <summary>
        /// enNone aliases DBNONE, so both name the default value 0.
        /// </summary>
        DBNONE = 0, enNone = DBNONE,
        DBOracle = 1,
        DBSQLServer = 2,
        /// <summary>
        /// The hex values sit apart from the small decimal codes: 0x15 to 0x17 are 21 to 23, and
        /// 0x5b to 0x5d further down are 91 to 93.
        /// </summary>
        DBSQLServer2005 = 0x15,
        DBAnalysisService = 0x16,
        DBSQLServer2008 = 0x17,
        DBODBC = 3,
        DBDB2 = 4,
        DBConnection = 5,
        DBMSAS = 6,
        DBTeradata = 7,
        DBUniSQL = 8,
        DBSybaseIQ = 9,
        DBSybaseASE = 0x5b,
        DBSoha = 10,
        DBTibero = 11,
        DBAltibase = 13,
        DBMySQL = 14,
        DBMaria = 15,
        DBPostgreSQL = 0x1f,
        DBVertica = 0x20,
        DBNetezza = 40,
        DBInformix = 0x29,
        DBAS400 = 0x2a,
        DBISAS = 0x2b,
        DBHive = 50,
        DBVectorwise = 0x34,
        DBHANA = 0x5c,
        DBSAPBW = 0x5d
        ,
        // The spellings the callers use (003, 013, 014); products 037 does not list get values of their own.
        DBSERVER_ORACLE = DBOracle, Oracle = DBOracle, DBTYPE_ORACLE = DBOracle, DB_ORACLE11 = 101,
        MSSQL = DBSQLServer, DBTYPE_MSSQLSERVER = DBSQLServer, MSSQL2005 = DBSQLServer2005, MSSQL2008 = DBSQLServer2008,
        /// <summary>
        /// DBTYPE_DB2Z takes 102 of its own, so it never compares equal to DB2 or DBTYPE_DB2 (4).
        /// </summary>
        DB2 = DBDB2, DBTYPE_DB2 = DBDB2, DBTYPE_DB2Z = 102, AS400 = DBAS400, DBTYPE_DB2AS = DBAS400,
        SybaseIQ85 = DBSybaseIQ, Sybaseaseiqlinux = DBSybaseASE, DBTYPE_SYBASE = DBSybaseASE,
        UniSQLNet = DBUniSQL, Teradata = DBTeradata, DBTYPE_TERADATA = DBTeradata,
        DA_EXINFORMIX = DBInformix, DBTYPE_IDS = DBInformix,
        MY_SQL = DBMySQL, DBTYPE_MySQL = DBMySQL, dbMySQL = DBMySQL, MY_MARIA = DBMaria,
        /// <summary>
        /// dbTibero4 aliases DBTibero (11), but dbTibero5 is 110, so the two names are unequal.
        /// </summary>
        DB_TIBERO = DBTibero, dbTibero4 = DBTibero, dbTibero5 = 110,
        POSTGRESQL = DBPostgreSQL, DBTYPE_POSTGRESQL = DBPostgreSQL, dbPostgreSQL = DBPostgreSQL,
        dbSAPHana = DBHANA, DBTYPE_HIVE = DBHive, DBTYPE_GREENPLUM = 34,
        DBTYPE_GBase = 103, DBTYPE_OCEANBASE = 104, DBTYPE_DM = 105, DBTYPE_WEBS = 106, DBTYPE_CACHE = 107,
        DBTYPE_CLICKHOUSE = 108, DBTYPE_KYLIN = 109, dbQubeDB = 111, dbEAPDB = 112
    }

    [Guid("C1558780-3A2E-4582-B3BA-D682C534C6C7")]
    public enum enDataArrangeType
    {
        mtxArrangeData = 1,
        mtxArrangeHeader = 2,
        mtxArrangeNO = 3
    }

    [Guid("BD54E4F3-5326-47CD-9F1A-F8B794FF62AF")]
    public enum enDataSourceType
    {
        srcNone = 0,
        srcMeta = 1,
        srcQueryBuilder = 2,
        srcQueryEditor = 3
    }

    /// <summary>
    /// These are bits without the Flags attribute as well: encHEX | encZIP is 5. tepSHA256 at 0x80
    /// (128) is the highest bit, so every combination of members fits in one byte.
    /// </summary>
    [Guid("3D548507-E678-439E-8460-CCBADED61609")]
    public enum enEncodeType
    {
        encNone = 0,
        encHEX = 1,
        encSEED = 2,
        encZIP = 4,
        encUTF8 = 8,
        encANSI = 0x10,
        encADTG = 0x20,
        encXML = 0x40,
        tepSHA256 = 0x80
    }

    /// <summary>
    /// Apart from errNone and errServerNotOpened (-1), the codes run one by one from 0x100 to 0x124
    /// (256 to 292). The two decimal members, 280 and 290, are 0x118 and 0x122, so the run has no
    /// gaps.
    /// </summary>
    [Guid("CC566C96-ABF6-4D75-B70D-D42E1A570181")]
    public enum enErrorCode
    {
        errNone = 0,
        errServerNotOpened = -1,
        errHttpInvalidServerURL = 0x100,
        errHttpSessionInitFail = 0x101,
        errHttpConnectionInitFail = 0x102,
        errHttpOpenRequestFail = 0x103,
        errHttpGetConfigurationFail = 0x104,
        errHttpSetStatusCallbackFail = 0x105,
        errHttpSendRequestFail = 0x106,
        errHttpQueryHeaders = 0x107,
        errHttpStatus = 0x108,
        errHttpReadData = 0x109,
        errHttpReceiveResponse = 0x10a,
        errHttpCallback = 0x10b,
        errCreateRecordset = 0x10c,
        errParseMAFHeader = 0x10d,
        errInvalidServiceArgument = 0x10e,
        errUserNotFound = 0x10f,
        errInvalidPassword = 0x110,
        errAuthorityFail = 0x111,
        errNotFoundDatabase = 0x112,
        errExecuteFail = 0x113,
        errNotFoundSheetProperty = 0x114,
        errNotFountSheet = 0x115,
        errNoRefreshSheet = 0x116,
        errNotFoundMatrixPivotTable = 0x117,
        errIsBusy = 280,
        errCopyFromRecordset = 0x119,
        errWriteSheet = 0x11a,
        errInitDataSheet = 0x11b,
        errSerialize = 0x11c,
        errDeSerialize = 0x11d,
        errNullptr = 0x11e,
        errFileCreate = 0x11f,
        errFileOpen = 0x120,
        errComError = 0x121,
        errUnknown = 290,
        errLimitSize = 0x123,
        errUserLock = 0x124,
        /// <summary>
        /// enNOERROR aliases errNone, so formatting 0 may print either name.
        /// </summary>
        enNOERROR = errNone
    }

    /// <summary>
    /// Values start at 100 (0x64), so 0 names no member and default(enEventType) prints as "0".
    /// </summary>
    [Guid("D4063B5C-9D2F-4B4F-A9F4-DFC005D3219F")]
    public enum enEventType
    {
        evtClick = 100,
        evtDblClick = 0x65,
        evtRButtonClick = 0x66
    }

    [Guid("83660588-78AE-46C9-95EF-18367F85C394")]
    public enum enFolderType
    {
        Folder = 1,
        Category = 2
    }

    [Guid("0A9276F2-F106-4071-BEFA-FF92166918B0")]
    public enum enLicenseServiceType
    {
        svcGetTime = 0,
        svcRegister = 1,
        svcValidate = 2,
        svcGetLicense = 3
    }

    [Guid("0096747E-79A2-4993-BEF0-7F24E66E7D38")]
    public enum enLicenseStatus
    {
        licNone = 0,
        licTrial = 1,
        licExpired = 2,
        licRegistered = 3,
        licUnRegistered = 4
    }

    /// <summary>
    /// loadNone is 0, and the six other members are bits whose union is 0x3F (63).
    /// </summary>
    [Guid("21C5B4DC-AC83-450B-B9B1-31A82FDE00A9")]
    public enum enLoadType
    {
        loadNone = 0,
        loadFolder = 1,
        loadFile = 2,
        loadDepartment = 4,
        loadDepartmentUser = 8,
        loadGroup = 0x10,
        loadGroupUser = 0x20
    }

    /// <summary>
    /// Base codes step by ten. The End and Error members of report open and data refresh take the
    /// next two values, 41 and 42 after 40 and 81 and 82 after 80, so an action and its outcomes
    /// sort together.
    /// </summary>
    [Guid("44483AE2-3F26-4AE5-B7B7-1CCD8791C473")]
    public enum enLogType
    {
        logLogin = 10,
        logLogOut = 20,
        logWindowClose = 30,
        logReportOpen = 40,
        logReportOpenEnd = 0x29,
        logReportOpenError = 0x2a,
        logReportClose = 50,
        logPrintPreview = 60,
        logPrintOut = 70,
        logDataRefresh = 80,
        logDataRefreshEnd = 0x51,
        logDataRefreshError = 0x52,
        logSaveAs = 90,
        logCreate = 100,
        logModify = 110,
        logDelete = 120,
        logAuthoritySet = 130,
        logPublishFail = 150,
        logPublished = 160,
        logDBConnectFail = 170,
        logDBConnected = 180,
        logSQLExecuteStart = 190,
        logSQLExecuteFail = 200,
        logSQLExecuteEnd = 210,
        // The callers' spellings: work and SQL logs are execute starts, errors are execute failures.
        EXEC_START = logSQLExecuteStart, EXEC_OK = logSQLExecuteEnd, EXEC_NG = logSQLExecuteFail,
        loggingWorkLog = logSQLExecuteStart, elProcessSQL = logSQLExecuteStart, Query = logSQLExecuteStart, SQLTEXT = logSQLExecuteStart,
        loggingError = logSQLExecuteFail, elErrorTrace = logSQLExecuteFail, Error = logSQLExecuteFail, SQLERROR = logSQLExecuteFail
    }

    [Guid("09ACA322-2D64-4E71-A98F-447F8F925112")]
    public enum enLoginType
    {
        RDS = 0,
        OLEDB = 1,
        HTTP = 2,
        ODBC = 3
    }

    /// <summary>
    /// modCustom is 0, so an unset module type reads as custom.
    /// </summary>
    [Guid("54378AAF-FA2A-400F-950D-3D298E971BC9")]
    public enum enModuleType
    {
        modCustom = 0,
        modReportDesigner = 1,
        modReportViewer = 2,
        modRepositoryAdmin = 3,
        modMetaDesigner = 4,
        modMetaViewer = 5,
        modMatrixExplorer = 6,
        modSchemaAdmin = 7,
        modControlSheet = 8,
        modWebDesigner = 9,
        modRefreshComponent = 10,
        /// <summary>
        /// This is not a separate module: it equals modMetaDesigner (4), so a test for either name
        /// matches both.
        /// </summary>
        enModuleTypeDictionary = modMetaDesigner
    }

    [Guid("5D8B429D-785A-4C4B-ACC8-9949BF20CC90")]
    public enum enOleProvider
    {
        None = 0,
        MSORA = 1,
        ORAOLE = 2
    }

    /// <summary>
    /// Bit values again: outList | outPivot is 3, which has no name of its own.
    /// </summary>
    [Guid("EBEFDDCF-1A59-411B-BD96-4C0AC1CEE42C")]
    public enum enOutputDataType
    {
        outList = 1,
        outPivot = 2,
        outControlSheet = 4,
        outFlashChart = 8
    }

    [Guid("53D56211-FA7C-475B-887E-A5ECDBA0D3D9")]
    public enum enPosition
    {
        posTop = 0,
        posLeft = 1,
        posRight = 2,
        posBottom = 3
    }

    /// <summary>
    /// Only codes 0 to 12 are distinct requests. Every later name aliases one of them, mostly
    /// reqExecute (1), so a request typed with any of those aliases cannot be told apart from
    /// reqExecute.
    /// </summary>
    [Guid("6496C0F5-D942-47C9-A7D7-A30CA45894DE")]
    public enum enRequestType
    {
        reqOpen = 0,
        reqExecute = 1,
        reqExecuteDML = 2,
        reqExecuteService = 3,
        reqSendRepositoryLog = 4,
        reqStop = 5,
        reqLogin = 6,
        reqConnect = 7,
        reqDownloadFile = 8,
        reqUploadFile = 9,
        reqRefresh = 10,
        reqPost = 11,
        reqQueryDBInfo = 12,
        /// <summary>
        /// repExecuteNonQuery maps to reqExecuteDML (2) and repCommandService maps to
        /// reqExecuteService (3), not to reqExecute.
        /// </summary>
        repRequestValue = reqExecute, Select = reqExecute, ExecuteRecordSet = reqExecute, DBMS_EXECUTE = reqExecute, enRequestDirect = reqExecute,
        repCommandService = reqExecuteService, repExecuteNonQuery = reqExecuteDML,
        // The spellings 018 (IxriRia.Meta.UserControl) uses for the replies to Execute.
        COM = reqExecute, DataLoader = reqExecute, RT_COM_058_SEARCH = reqExecute
    }

    public enum enResourceType
    {
        resNone = 0,
        resFolder = 1,
        resCategory = 2,
        resMTX = 3,
        resMTC = 4,
        resMTM = 5,
        resMTQ = 6,
        resDept = 7,
        resGroup = 8,
        resUser = 9,
        resMTMV = 10,
        resConnection = 11,
        resMTW = 12
    }

    [Guid("19EFC434-11A7-48AE-B642-9F30A43CCBE5")]
    public enum enResponseType
    {
        resNumber = 0,
        resRecordset = 1,
        resString = 2,
        resFile = 3,
        /// <summary>
        /// repResponseValue aliases resNumber (0), but repResponseNone takes the otherwise unused
        /// value 4.
        /// </summary>
        repResponseValue = resNumber, repResponseNone = 4
    }

    [Guid("723653CB-68B3-4D1B-9F92-B50A2FD521A0")]
    public enum enSchemaMethod
    {
        loadPhysical = 0,
        loadLogical = 1,
        loadComposit = 2,
        // The schema explorers load the physical catalogue through the server's services.
        ESCHEMEMETHOD_WEBSERVICE = loadPhysical, enSchemaWithRolePrefix = loadPhysical,
        /// <summary>
        /// These equal loadLogical (1) and loadComposit (2), so the type still has only three
        /// distinct values.
        /// </summary>
        ESCHEMEMETHOD_DIRECTIONCONNECTION = loadLogical, ESCHEMEMETHOD_DIRECTDBCONNECTION = loadComposit
    }

    /// <summary>
    /// There are two bands, 0 to 9 and 20 to 34 (0x22). In the second band the values rise in the
    /// listed order, so each End sits just after its Start, for example statExecuteStart 24 and
    /// statExecuteEnd 25.
    /// </summary>
    [Guid("94C815E7-E388-41B1-9501-FD0C42FAA9C5")]
    public enum enStatusCode
    {
        statReady = 0,
        statRequest = 1,
        statSending = 2,
        statReceiving = 3,
        statCreate = 4,
        statAdding = 5,
        statComplete = 6,
        statCanceling = 7,
        statConnected = 8,
        statConnectError = 9,
        statRefreshStart = 20,
        statRefreshSheetStart = 0x15,
        statBeforeMacroCallStart = 0x16,
        statBeforeMacroCallEnd = 0x17,
        statExecuteStart = 0x18,
        statExecuteEnd = 0x19,
        statExecuteError = 0x1a,
        statWriteSheetStart = 0x1b,
        statWriteSheetEnd = 0x1c,
        statAfterMacroCallStart = 0x1d,
        statAfterMacroCallEnd = 30,
        statRefreshSheetEnd = 0x1f,
        statRefreshSheetError = 0x20,
        statRefreshEnd = 0x21,
        statRefreshError = 0x22
    }

    /// <summary>
    /// varString is 0, so an unset variable type reads as string.
    /// </summary>
    [Guid("4BD02FE3-700E-49B2-9811-AD083EEDD4F1")]
    public enum enVariableType
    {
        varString = 0,
        varNumber = 1,
        varDate = 2
    }

    /// <summary>
    /// Adds Read and Write to the XML round trip, activated through its own CLSID like the other
    /// classes.
    /// </summary>
    [ComImport, Guid("62A80CD5-22D0-46AA-BA06-D4636C0F45BC"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class sheetPropertyClass : ISheetProperty, sheetProperty
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
        public virtual extern string Serialize();
        [DispId(0x6f), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
        /// <summary>
        /// Both Read and Write marshal sh as IDispatch, so the argument must be a COM object
        /// exposing that interface. Each returns the native int unchanged.
        /// </summary>
        [DispId(0x70), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Read([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x71)]
        public virtual extern int Write([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
    }

    /// <summary>
    /// Sequential layout with Pack=4 keeps any field from aligning past 4 bytes. In a 32-bit
    /// process the enum and the three BSTR pointers sit at offsets 0, 4, 8 and 12 (16 bytes); in a
    /// 64-bit process they sit at 0, 4, 12 and 20 (28 bytes). Fields must keep this order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4), Guid("C8E12970-EA96-4EBC-8B05-AF856648576C")]
    public struct stErrorInfo
    {
        /// <summary>
        /// The enum marshals as its underlying four-byte int.
        /// </summary>
        public MatrixCoreLib.enErrorCode ErrorCode;
        [MarshalAs(UnmanagedType.BStr)]
        public string ErrorMessage;
        [MarshalAs(UnmanagedType.BStr)]
        public string InfoMessage;
        [MarshalAs(UnmanagedType.BStr)]
        public string Source;
    }

    /// <summary>
    /// Three BSTR pointers in a row: 12 bytes in a 32-bit process, 24 in a 64-bit one.
    /// </summary>
    [Guid("B9DE965B-6E8B-401B-9024-52AAF2B1F088"), StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct stUnitItem
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string code;
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string Description;
    }

    /// <summary>
    /// The two stUnitItem values are embedded inline, not as pointers. In a 64-bit process User
    /// sits at 0, password at 24 and Department at 32, for 56 bytes; in a 32-bit process 12 + 4 +
    /// 12 gives 28.
    /// </summary>
    [Guid("164BF31A-577B-4B13-8566-1128CFB9395F"), StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct stUserInfo
    {
        public MatrixCoreLib.stUnitItem User;
        [MarshalAs(UnmanagedType.BStr)]
        public string password;
        public MatrixCoreLib.stUnitItem Department;
    }
}
