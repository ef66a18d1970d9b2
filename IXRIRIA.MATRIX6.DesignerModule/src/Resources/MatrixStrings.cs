/*
 * Holds the designer module's user-interface text as process-wide static string properties,
 * grouped loosely by the screen or feature that uses them. Every text property is a plain
 * auto-property: it reads back null until some code assigns it, and reading it does no lookup or
 * loading. The current language is held in two separate values. LanguageID is only stored, while
 * assigning LanguageCode stores the code and then calls LanguageManager.SetLanguage with it. No
 * event is raised when a text changes, so a screen that copied a text earlier keeps showing it
 * until it reads the property again.
 */
using System.Collections.Generic;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.Resources
{
    public partial class MatrixStrings
    {
        /// <summary>
        /// Shared by every caller in the process and null until assigned. Concatenating a null
        /// string gives just the other operand, for example "A" + NoError gives "A", but calling a
        /// method such as Length on it throws NullReferenceException.
        /// </summary>
        public static string NoError { get; set; }

        /// <summary>
        /// Private compile-time constants, so each use inside this class is replaced by its literal
        /// when the code is compiled. Changing one therefore takes effect only after a rebuild.
        /// </summary>
        const string FontFamilyJapan = "Meiryo UI";
        const string FontFamilyKorea = "Malgun Gothic";

        /// <summary>
        /// Starts at 0 until LanguageID is assigned. No range check is made, so any int, including
        /// negatives, is kept as given.
        /// </summary>
        static int _languageID;
        public static int LanguageID
        {
            get { return _languageID; }
            // Writing the ID has no side effect: it does not change LanguageCode or call
            // LanguageManager. The ID and the code can therefore disagree unless the caller sets
            // both.
            set { _languageID = value; }
        }

        /// <summary>
        /// Unlike every other property here, assigning this one has a side effect. The getter only
        /// returns the stored field.
        /// </summary>
        public static string LanguageCode
        {
            get { return _languageCode; }
            // The field is written before the call below. Any code reached from SetLanguage that
            // reads LanguageCode therefore already sees the new value, and if that call throws,
            // the field keeps the new code anyway.
            set { _languageCode = value;

            // Runs on every assignment, with no comparison to the previous value. Assigning the
            // same code twice calls SetLanguage twice, and assigning null passes null through.
            LanguageManager.SetLanguage(_languageCode);
            }
        }

        /// <summary>
        /// The getter returns null until the setter runs at least once. Nothing in this class
        /// assigns the field when the type is first used, so the initial language comes entirely
        /// from outside callers.
        /// </summary>
        static string _languageCode;

        static List<string> _msgs = new List<string>();
        static List<string> _lables = new List<string>();




        /// <summary>
        /// From here on each text is a plain static auto-property with a public setter. Any code in
        /// the process can overwrite a text, and the last write wins; assigning one text never
        /// changes another.
        /// </summary>
        public static string MessageTitile { get; set; }
        public static string lblOutputTypeSet { get; set; }
        public static string lblOutputStartCell { get; set; }

        /// <summary>
        /// These message texts are read and written without locking. Each single reference read or
        /// write is atomic in .NET. If a language switch assigns them one by one, another thread
        /// reading in between may see a mix of old and new texts.
        /// </summary>
        public static string InsufficientPrivilege { get; set; }
        public static string SaveComplete { get; set; }
        public static string SaveError { get; set; }
        public static string UseSaveAs { get; set; }
        public static string NoDataset { get; set; }
        public static string WarnExistFileOpen { get; set; }
        public static string WarnClose { get; set; }
        public static string ErrRefreshData { get; set; }
        public static string ErrNoRefreshData { get; set; }
        public static string ErrFileInUse { get; set; }
        public static string InvalidFileName { get; set; }
        public static string ExportFileFilter { get; set; }
        public static string AppLocked { get; set; }
        public static string LicenseExpired { get; set; }
        /// <summary>
        /// A property stores whatever string it is given, without inspecting or formatting it. Any
        /// placeholder expected by a caller that formats this text must already be present in the
        /// assigned value.
        /// </summary>
        public static string LicenseRemainDays { get; set; }
        public static string LicenseNone { get; set; }
        public static string LicenseInvalid { get; set; }
        public static string LicenseOverCount { get; set; }
        public static string LicenseIllegal { get; set; }
        public static string StatRefreshData { get; set; }
        public static string StatBeforeMacro { get; set; }
        public static string StatAfterMacro { get; set; }
        public static string StatWriteData { get; set; }
        public static string StatExecuteData { get; set; }
        public static string StatDataRecieving { get; set; }
        public static string StatDatasetError { get; set; }
        /// <summary>
        /// Strings are immutable. A caller that saved the text read from here keeps that exact text
        /// after a later assignment, because assigning only replaces the reference stored in the
        /// property.
        /// </summary>
        public static string Canceled { get; set; }
        public static string BeforeMacroCanceled { get; set; }
        public static string OnRefreshDatasetChange { get; set; }
        public static string OptionIsNotSet { get; set; }
        public static string CancelPressESCKey { get; set; }

        /// <summary>
        /// Null and empty string are different values here. A caller that checks only for null will
        /// still show an empty caption if an empty string was assigned.
        /// </summary>
        public static string QueryEditor { get; set; }




        //Tool_Nav
        public static string lblAbout { get; set; }
        /// <summary>
        /// Navigation labels in this group behave like all the others: they start as null. A
        /// control bound to one before any assignment receives null, not a default caption.
        /// </summary>
        public static string lblPortalInfo { get; set; }
        public static string lblSheetProperty { get; set; }
        public static string lblLogin { get; set; }
        public static string lblLogout { get; set; }
        public static string lblDataset { get; set; }
        public static string lblDatasetManager { get; set; }
        public static string lblRefreshSheet { get; set; }
        public static string lblRefreshAllSheet { get; set; }
        public static string lblRefreshCurrentSheet { get; set; }
        public static string lblRefreshSet { get; set; }
        public static string lblServerURL { get; set; }
        public static string lblEASELInfo { get; set; }
        public static string lblVersion { get; set; }
        public static string lblContact { get; set; }
        public static string lblHomepage { get; set; }
        public static string lblSupport { get; set; }
        public static string lblCopyright { get; set; }



        //Login Window
        public static string lblUser { get; set; }
        /// <summary>
        /// Login-window captions. The properties hold only display text; nothing here stores or
        /// checks user credentials.
        /// </summary>
        public static string lblPassword { get; set; }
        public static string lblAutoLogin { get; set; }

        //LoadDataFromDataset
        public static string lblRefreshDataSet { get; set; }
        /// <summary>
        /// The texts in this large group are independent values. Keeping a label and its matching
        /// message consistent is left to the code that assigns them.
        /// </summary>
        public static string lblRefreshMacro { get; set; }
        public static string lblBefore { get; set; }
        public static string lblAfter { get; set; }
        public static string lblInputMacroName { get; set; }
        public static string lblFormatLayout { get; set; }
        public static string lblDataHeader { get; set; }
        public static string lblClearSheet { get; set; }
        public static string lblKeepFormat { get; set; }
        public static string lblSetWriteType { get; set; }
        public static string lblList { get; set; }
        public static string lblPivot { get; set; }
        public static string lblDatasetOnly { get; set; }
        public static string lblWriteProperty { get; set; }
        public static string lblSetWritePosition { get; set; }
        public static string lblAddDataset { get; set; }
        public static string lblDatasetList { get; set; }
        public static string lblWriteDataInfo { get; set; }
        public static string lblDatasetName { get; set; }
        public static string lblLastUpdateDate { get; set; }
        public static string lblDataCount { get; set; }
        public static string lblRefreshData { get; set; }
        public static string lblRefreshDataTip { get; set; }
        public static string lblSheetName { get; set; }
        public static string lblWriteType { get; set; }
        public static string lblWritePosition { get; set; }
        public static string lblRow { get; set; }
        public static string lblColumn { get; set; }
        public static string lblNext { get; set; }
        public static string lblPrev { get; set; }
        public static string lblFinish { get; set; }
        /// <summary>
        /// Properties starting with msg are declared the same way as those starting with lbl. The
        /// class enforces no difference between messages and labels beyond the name.
        /// </summary>
        public static string msgNoDataset { get; set; }
        public static string msgAddDataset { get; set; }
        public static string msgDisconnectDataset { get; set; }

        public static string lblModifyDataset { get; set; }
        public static string lblRemoveDataset { get; set; }
        public static string msgRemoveDataset { get; set; }
        public static string lblAddWriteDataset { get; set; }
        public static string lblAddWriteDatasetTip { get; set; }
        public static string lblDisconnectDataset { get; set; }
        public static string lblDisconnectDatasetTip { get; set; }
        public static string lblModify { get; set; }
        /// <summary>
        /// Common button captions such as these are single shared values. Changing one changes what
        /// every later reader gets, across all screens that read it.
        /// </summary>
        public static string lblOK { get; set; }
        public static string lblCancel { get; set; }
        public static string lblApply { get; set; }

        public static string msgInputServerURL { get; set; }

        public static string lblDatasetType { get; set; }

        /// <summary>
        /// Nothing in this class links these three texts to any dataset-type value. The code that
        /// reads them decides which text goes with which type.
        /// </summary>
        public static string dsTypeQueryEditor { get; set; }
        public static string dsTypeQueryBuilder { get; set; }
        public static string dsTypeiMETA { get; set; }

        public static string lblClearData { get; set; }
        public static string lblClearDataTip { get; set; }

        public static string lblDatasetWindow { get; set; }

        public static string lblEmptyDatasetName { get; set; }

        public static string lblGotoData { get; set; }
        public static string lblGotoDataTip { get; set; }

        /// <summary>
        /// Each setter accepts any string, including very long ones, with no length limit. Layout
        /// limits must be handled by the controls that show the text.
        /// </summary>
        public static string msgUpdateDataset { get; set; }
        public static string lblDatasetRename { get; set; }

        public static string lblInputDatasetName { get; set; }
        public static string TitleInputDatasetName { get; set; }

        public static string TitleTemplateNew { get; set; }
        public static string msgDataIntersectWarn { get; set; }
        public static string msgReportCloseWarn { get; set; }
       
        public static string msgInvalidMacroname { get; set; }
        public static string lblNewBookName { get; set; }
        public static string lblRun { get; set; }
        public static string lblName { get; set; }
        public static string lblCopy { get; set; }
        public static string lblPropertyDataset { get; set; }
        public static string lblUploadDataset { get; set; }
        public static string lblSetOutput { get; set; }
        public static string lbliMETA { get; set; }
        public static string msgExistDataset { get; set; }
        public static string msgNotfoundDataset { get; set; }
        public static string msgQuitQueryEditor { get; set; }
        public static string msgInitialize { get; set; }
        public static string lblLoadRefresh { get; set; }
        public static string msgExportComplete { get; set; }
        public static string msgCreateTableInfo { get; set; }
        public static string msgCreateCRUDSheet { get; set; }
        public static string msgErrorPrimaryKey { get; set; }
        /// <summary>
        /// Static properties live for the life of the application domain, so assigned texts persist
        /// across windows being opened and closed until they are overwritten.
        /// </summary>
        public static string lblUseIBIG { get; set; }
        // Parmanent menu
        public static string lblOpen { get; set; }
        /// <summary>
        /// Menu captions are fetched each time a caller reads the property. A menu built once at
        /// startup will not follow a later language change unless it is rebuilt or refreshed.
        /// </summary>
        public static string lblSave { get; set; }
        public static string lblSaveAs { get; set; }
        public static string lblFile { get; set; }
        public static string lblTool { get; set; }
        public static string lblInfo { get; set; }
        public static string lblData { get; set; }



        //Save as & Open file
        public static string lblFileFilter { get; set; }
        /// <summary>
        /// The filter texts are stored verbatim. Whatever syntax a file dialog expects has to be
        /// present in the assigned string, because nothing here builds or validates it.
        /// </summary>
        public static string lblSaveFileFilter { get; set; }

        //Common
        public static string msgSaveChanges { get; set; }
        public static string lblAutoRefreshDesc { get; set; }
        public static string lblDataOnly { get; set; }
        public static string lblDataOnlyDesc { get; set; }

        public static string lblAddress { get; set; }
        public static string lblNewiMETA { get; set; }
        public static string lblNewQueryEditor { get; set; }

        public static string lblStatOpen { get; set; }
        public static string lblStatSave { get; set; }
        public static string lblStatUnzip { get; set; }
        public static string lblStatZip { get; set; }
        public static string lblStatDownload { get; set; }
        public static string lblStatUpnload { get; set; }

        public static string lblWait { get; set; }
        /// <summary>
        /// Status and error texts have the same null default as the labels. Message boxes shown
        /// before the texts are loaded would receive null for their content.
        /// </summary>
        public static string msgServerConnectError { get; set; }

        //CellA1Box
        public static string lblGotoOutput { get; set; }

        //Form open
        public static string OpenError { get; set; }

        //lfFixReport
        public static string lblFixReport { get; set; }
        /// <summary>
        /// Adding a new text means declaring a new static property. Until some code assigns it,
        /// readers get null, so the loader that fills the others also has to be extended for the
        /// new one.
        /// </summary>
        public static string lblNew { get; set; }
        public static string lblDSNew { get; set; }

        public static string msgClearDataWarn { get; set; }
        public static string msgEmptyBook { get; set; }
        public static string msgExecute { get; set; }
        public static string msgExistName { get; set; }
        public static string msgOverwrite { get; set; }
        public static string msgSizeOver { get; set; }
        public static string msgKeepFormatOutput { get; set; }

        public static string lblSelectSheet { get; set; }
        public static string lblExecuteGroup { get; set; }

        //CreateTable
        public static string msgCreateTableForm { get; set; }

        //QEMap
        public static string msgSearchText { get; set; }


        //Query Editor Window
        public static string qewindowClosing { get; set; }
        /// <summary>
        /// Query-window texts. The numbered variant is simply a separate property, with no link to
        /// the unnumbered one in this class.
        /// </summary>
        public static string lblQueryMonitor { get; set; }
        public static string msgValidateNotNull { get; set; }
        public static string msgValidateNotNull2 { get; set; }

        //SheetMCopy
        public static string msgFileNameOpened { get; set; }
        public static string lblMoveOrCopy { get; set; }
        public static string lblToBook { get; set; }
        public static string lblBeforeSheet { get; set; }
        public static string lblMoveToEnd { get; set; }
        public static string lblNewBook { get; set; }
        public static string lblCreateCopy { get; set; }

        //DataSheet
        public static string lblCreateCondition { get; set; }
        /// <summary>
        /// Getters here never throw and never allocate. Reading a text is a plain field load, so it
        /// is cheap to read in loops or repeated UI refreshes.
        /// </summary>
        public static string msgNotfoundMetaLayoutDataset { get; set; }
        public static string lblSheetMoveCopy { get; set; }
        public static string msgInlistLimitError { get; set; }

        public static string msgQuitApp { get; set; }
        public static string msgOpenOrSave { get; set; }
        public static string msgExcelPrint { get; set; }
        public static string msgTempfolderwarn { get; set; }
        public static string lblPublicFolder { get; set; }

        public static string msgDrillToDetail { get; set; }

        // 팝업 Preview/공유보기 시트명 선택
        public static string msgSelectPreviewSheetName { get; set; }


        public static string msgAuthoritySettings { get; set; }
        /// <summary>
        /// This property's name is as short as shown. It is a separate value like all the others
        /// and is not a fallback for any other text here.
        /// </summary>
        public static string msg { get; set; }
        public static string msgDPIWarning { get; set; }
        public static string msgFileLoading { get; set; }
        public static string msgMatrixRestart { get; set; }
        public static string msgMatrixRestart2 { get; set; }


        public static string msgLoginNoUser { get; set; }

       /// <summary>
       /// Both login validation messages are independent. Setting one does not set the other, so a
       /// partial load can leave one null while the other has text.
       /// </summary>
       public static string msgLoginNoPassword { get; set; }

        // 파일 열기 시 EXCEL 편집중인 상태 메세지
        public static string msgExcelEditing { get; set; }

        public static string lblConditionDesign { get; set; }
        public static string lblAdd { get; set; }
        public static string lblPaste { get; set; }
        public static string lblDescription { get; set; }
        public static string lblActDataSet { get; set; }
        public static string lblTableName { get; set; }
        public static string lblExecuteType { get; set; }
        public static string lblCondition { get; set; }
        public static string lblValue { get; set; }
        public static string lblTable { get; set; }
        public static string msgQueryEditorExit { get; set; }


        // CRUD Unit 인쇄 완료
        public static string msgPrintOK { get; set; }

        /// <summary>
        /// Group of labels for designer features. As with all texts here, the property name is the
        /// only link between caller and text, and renaming one is a compile-time change for every
        /// caller that names it.
        /// </summary>
        public static string lblCRUD { get; set; }
        public static string lblActionPlan { get; set; }
        public static string lblCellSelected { get; set; }
        public static string lblRight { get; set; }
        public static string lblBottom { get; set; }
        public static string lblTableSearch { get; set; }
        public static string lblRunSequentially { get; set; }
        public static string msgDataRefresh { get; set; }
        public static string msgCallFuntion { get; set; }
        public static string msgHyperLink { get; set; }
        public static string lblCurrentReport { get; set; }
        public static string lblAnotherReport { get; set; }
        public static string lblFunctionName { get; set; }
        public static string msgSelectRowColumn { get; set; }
        public static string msgDeleteReportCache { get; set; }
        public static string lblFavorites { get; set; }
        public static string lblMyFolder { get; set; }
        public static string lblDisplayFormulaBar { get; set; }
        public static string lblDisplayFreezePaness { get; set; }
        public static string lblDisplayHeader { get; set; }
        public static string lblDisplayStatusBar { get; set; }
        public static string lblDisplayWorkbookTab { get; set; }
        public static string lblUseReportCache { get; set; }
        public static string lblElapsedTime { get; set; }
        public static string lblOrderofExecute { get; set; }
        public static string lblFormat { get; set; }
        public static string lblLinkedCell { get; set; }
        public static string lblCellType { get; set; }
        public static string msgExcelOpening { get; set; }
        public static string msgPopupCountLimit { get; set; }
        public static string msgShowHideCondition { get; set; }
        public static string lblNotice { get; set; }
        public static string lblFAQ { get; set; }
        public static string lblQandA { get; set; }
        public static string lblSettings { get; set; }
        public static string lblEditReport { get; set; }
        public static string lblExcelDwonload { get; set; }
        public static string lblOutput { get; set; }
        /// <summary>
        /// The password-related entries hold only prompt and caption text. No password value is
        /// kept in this class.
        /// </summary>
        public static string lblCurrentPassword { get; set; }
        public static string lblNewPassword { get; set; }
        public static string lblConfirmPassword { get; set; }
        public static string lblSortReportsby { get; set; }
        public static string lblLanguage { get; set; }
        public static string lblDefault { get; set; }
        public static string lblSortReportDesc { get; set; }
        public static string lblSortReportAsc { get; set; }
        public static string lblSortCreateDateDesc { get; set; }
        public static string lblSortCreateDateAsc { get; set; }
        public static string lblSortModifiyDateDesc { get; set; }
        public static string lblSortModifiyDateAsc { get; set; }
        public static string msgOptionSettingcompleted { get; set; }
        /// <summary>
        /// Session messages are shared process-wide like the rest. Two windows showing the same
        /// message read the same stored string.
        /// </summary>
        public static string msgSessionOut { get; set; }
        public static string lblManagement { get; set; }
        public static string lblCacheManagement { get; set; }
        public static string lblServerName { get; set; }
        public static string lblServerURL2 { get; set; }
        public static string lblServerConfiguration { get; set; }
        public static string msgWrongURL { get; set; }
        public static string msgEmptyServerURL { get; set; }
        public static string msgOverlapServerName { get; set; }
        public static string msgSelectServer { get; set; }
        public static string msgDeleteCacheItem { get; set; }
        public static string msgPortalTabLimit { get; set; }
        public static string lblAddTab { get; set; }
        public static string lblSaveReport { get; set; }
        public static string lblStartScreen { get; set; }
        public static string lblDefaultSetting { get; set; }
        public static string msgStartSreenQuestion { get; set; }
        public static string lblStartScreenSetting { get; set; }
        public static string msgStartScreenSettingComplete { get; set; }
        public static string lblCacheList { get; set; }
        public static string lblReportName { get; set; }
        public static string lblReportCode { get; set; }
        public static string lblReportList { get; set; }
        public static string lblCategory { get; set; }
        public static string lblPersonal { get; set; }
        public static string lblCache { get; set; }
        public static string lblEdit { get; set; }
        public static string lblDownload { get; set; }
        public static string lblPrint { get; set; }
        public static string lblHeader { get; set; }
        public static string lblSheetTab { get; set; }
        public static string lblFormulaBar { get; set; }
        public static string lblStatusBar { get; set; }
        public static string lblCellLocation { get; set; }
        public static string msgPrintOut { get; set; }
        public static string lblClose { get; set; }
        public static string lblPotalExcuteOption { get; set; }
        public static string lblPotalCount { get; set; }
        public static string lblPopupCount { get; set; }
        public static string lblDesignerExcuteOption { get; set; }
        public static string lblWorkBookCount { get; set; }
        public static string msgXBrowserLimit { get; set; }
        public static string msgWorkBookLimit { get; set; }
        public static string msgMaxLimitInfo { get; set; }
        public static string msgDataRefreshSheet { get; set; }
        public static string msgOpenWarring { get; set; }
        public static string msgExitQuestion { get; set; }
        public static string lblDisconnect { get; set; }
        /// <summary>
        /// Setting a text to null afterwards is allowed. It puts the property back into its initial
        /// unassigned state.
        /// </summary>
        public static string msgSessionTimeout { get; set; }
        public static string lblStartScreenCancel { get; set; }
        public static string lblPopup { get; set; }
        public static string lblQuerySave { get; set; }
        public static string msgQuerySaveQuestion { get; set; }
        public static string msgCurrentPasswordEmptyCheck { get; set; }
        public static string msgNewPasswordEmptyCheck { get; set; }
        public static string msgConfirmPasswordEmptyCheck { get; set; }
        public static string msgNewPasswordCheck { get; set; }
        public static string msgConfirmPasswordCheck { get; set; }
        public static string msgQuitMessage { get; set; }
        public static string msgAlreadyRegistered { get; set; }
        public static string msgIDCheck { get; set; }
        public static string msgPasswordCheck { get; set; }
        public static string msgIDCheckResult { get; set; }
        public static string msgPasswordCheckResult { get; set; }
        public static string msgNoPermission { get; set; }
        public static string msgInitMessage { get; set; }
        public static string lblCustom { get; set; }
        public static string msgCalculating { get; set; }
        /// <summary>
        /// Separate save-error texts exist for distinct conditions. Choosing which one to show is
        /// done by the caller, not by this class.
        /// </summary>
        public static string SaveError0Byte { get; set; }
        public static string SaveErrorDataSet0 { get; set; }
        public static string InsertActivity { get; set; }
        public static string CategoryFlow { get; set; }
        public static string CategoryExcel { get; set; }
        public static string CategoryActivity { get; set; }
        public static string CategoryStat { get; set; }
        public static string CategoryMining { get; set; }
        public static string CategoryControl { get; set; }
        /// <summary>
        /// The activity display names are plain texts. Nothing here maps them to activity objects,
        /// so a list built from them depends on the order in which the caller reads them.
        /// </summary>
        public static string ActAssign { get; set; }
        public static string ActClear { get; set; }
        public static string ActSaveData { get; set; }
        public static string ActIf { get; set; }
        public static string ActCopyPaste { get; set; }
        public static string ActHideRowCol { get; set; }
        public static string ActSheetActivate { get; set; }
        public static string ActMessageBox { get; set; }
        public static string ActRefreshData { get; set; }
        public static string ActCallMacro { get; set; }
        public static string ActReportOpen { get; set; }
        public static string ActShowHideCondition { get; set; }
        public static string ActInvokeXAPI { get; set; }
        public static string ActPivotFieldValue { get; set; }
        public static string ActRange { get; set; }
        public static string ActControlProperty { get; set; }
        public static string ActInvokeWebService { get; set; }
        public static string ActiSequence { get; set; }
        public static string lblSelectPivotField { get; set; }
        public static string CreateVariable { get; set; }
        public static string VariableName { get; set; }
        public static string VariableValue { get; set; }
        public static string PopupSizeSet { get; set; }
        public static string InputCelAddress { get; set; }
        public static string UseSplitter { get; set; }
        public static string SelectDataSet { get; set; }
        public static string InputExpression { get; set; }
        public static string DropActivityHere { get; set; }
        public static string SelectPivotFieldName { get; set; }
        public static string lblBaseCell { get; set; }
        public static string InputMacroName { get; set; }
        public static string InputMessage { get; set; }
        public static string SizePopup { get; set; }
        public static string FullScreen { get; set; }
        public static string UserSetting { get; set; }
        public static string InputVariableValue { get; set; }
        public static string UseProgress { get; set; }
        public static string ValidDataSet { get; set; }
        public static string ValidXLSaveData { get; set; }
        public static string OpenRefresh { get; set; }
        public static string InputURL { get; set; }
        public static string ConvertToTable { get; set; }
        public static string lblExpandCurrentRegion { get; set; }
        public static string SeqConditionTrue { get; set; }
        public static string SeqConditionElse { get; set; }
        public static string lblInputFormula { get; set; }
        public static string ConditionTipText { get; set; }
        public static string ConditionResult { get; set; }
        public static string InvalidDropActivity { get; set; }
        public static string lblConditionTrue { get; set; }
        public static string lblConditionFalse { get; set; }
        /// <summary>
        /// The copy-option captions are independent properties. Any grouping shown to the user
        /// comes from the screen that reads them.
        /// </summary>
        public static string CopyFormula { get; set; }
        public static string CopyValue { get; set; }
        public static string CopyFormat { get; set; }
        public static string CopyOnlyContent { get; set; }
        public static string CopyNote { get; set; }
        public static string CopyValidation { get; set; }
        public static string CopyColumWidth { get; set; }
        public static string CopyShiftRC { get; set; }
        public static string NotSupportActivity { get; set; }
        /// <summary>
        /// Question and completion messages come in separate properties, so each can be localized
        /// independently.
        /// </summary>
        public static string msgDefineNameRegisterComplete { get; set; }
        public static string msgDefineNameRegisterQuestion { get; set; }
        public static string lblLimitWorkbook { get; set; }
        public static string lblBackupCreate { get; set; }
        public static string lblNameDefineTitle { get; set; }
        public static string msgNameDefineAddQuestionMessage { get; set; }
        public static string lblFlow { get; set; }
        public static string ormore { get; set; }
        public static string lblEPA { get; set; }
        public static string lblSaveTemplate { get; set; }
        public static string lblOpenTemplate { get; set; }
        public static string lblMin { get; set; }
        public static string lblMax { get; set; }
        public static string lblRestore { get; set; }
        public static string msgKeyWordLimit { get; set; }
        public static string msgDatasetNameEditMode { get; set; }
        public static string lblAutoBackPath { get; set; }
        public static string msgReportExcuteQuestion { get; set; }
        /// <summary>
        /// The last text in the class has the same rules as every earlier one: static, publicly
        /// settable, null until assigned, and unaffected by LanguageID or LanguageCode unless
        /// external code reassigns it.
        /// </summary>
        public static string lblDate { get; set; }

    }
}
