using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Interface
{
    /// <summary>
    /// OCX 속성 전달 Interface 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("4E318584-AED9-4CEF-A28A-C9C640EAF9EB")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface BelveLiaProperty
    {
        #region Internal Property

        /// <summary>
        /// 언어 사용 여부 (4.11 이상)
        /// </summary>
        int LanguageID { get; set; }

        /// <summary>
        /// Paired with LanguageID; the interface does not tie the code string to the numeric id, so
        /// callers setting one should keep the other consistent.
        /// </summary>
        string LanguageCode { get; set; }

        /// <summary>
        /// 서버 URL
        /// </summary>
        string BaseURL { get; set; }

        /// <summary>
        /// WCF Server URL
        /// </summary>
        string ServerURL { get; set; }

        /// <summary>
        /// 파일 다운로드 경로
        /// </summary>
        string DownloadURL { get; set; }

        /// <summary>
        /// 파일 업로드 경로
        /// </summary>
        string UploadURL { get; set; }

        /// <summary>
        /// 디자이너 경로
        /// </summary>
        string DesignerMainURL { get; set; }

        /// <summary>
        /// 디자이너 모드
        /// </summary>
        bool IsDesignerMode { get; set; }

        /// <summary>
        /// 데이터셋 경로
        /// </summary>
        string DataSourceURL { get; set; }

        /// <summary>
        /// 쉘 다운로드 경로
        /// </summary>
        string ShellURL { get; set; }

        /// <summary>
        /// SQL 체크 서비스 경로
        /// </summary>
        string SQLErrorCheckURL { get; set; }

        /// <summary>
        /// 내보내기 서비스 경로 
        /// </summary>
        string ExportURL { get; set; }

        /// <summary>
        /// 메타 서비스 경로
        /// </summary>
        string METAServiceURL { get; set; }

        /// <summary>
        /// iBIG Report 서비스 경로
        /// </summary>
        string iBIGServiceURL { get; set; }

        /// <summary>
        /// 템플릿 경로
        /// </summary>
        string TemplateURL { get; set; }

        /// <summary>
        /// 다언어 서비스 경로
        /// </summary>
        string LanguageServiceURL { get; set; }

        /// <summary>
        /// 에러를 대비하여 백업파일을 남겨둘 경로 (파일명이 자동으로 추가됨)
        /// </summary>
        string BackupPath { get; set; }

        /// <summary>
        /// 사용자 아이디 ( 환경변수에서 받을 수 있어서 추가 )
        /// </summary>
        string EncryptedUserCode { get; set; }

        /// <summary>
        /// 사용자 아이디
        /// </summary>
        string UserCode { get; set; }

        /// <summary>
        /// 사용자 이름 (DesignerModuleAgent 에서 설정)
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// 사용자 조직코드 (DesignerModuleAgent 에서 설정, 설정이 없을경우 할) 
        /// </summary>
        string OrgCode { get; set; }

        /// <summary>
        /// 저장소 DB Type(Oracle=0,Mssql=1)
        /// </summary>
        int RepositoryDBType { get; set; }

        #region Property for OCX & Designer Module

        /// <summary>
        /// 에디트 모드 (DesignerModelAgent 에서 설정)
        /// </summary>
        bool IsEditMode { get; set; }

        /// <summary>
        /// 팝업 창임 (DesignerModelAgent 에서 설정)
        /// </summary>
        bool IsFloating { get; set; }

        /// <summary>
        /// 인쇄미리보기 (DesignerModelAgent 에서 설정)
        /// </summary>
        bool IsPrintPreview { get; set; }

        /// <summary>
        /// 새로운 엑셀 메뉴 사용 여부 (2016형식)
        /// </summary>
        bool IsShowExcelMenu { get; set; }

        /// <summary>
        /// 피벗테이블 필드 리스트 표시 여부
        /// </summary>
        bool IsShowPivotFieldList { get; set; }

        /// <summary>
        /// 작업 폴더
        /// </summary>
        string WorkPath { get; set; }

        /// <summary>
        /// 다운로드 URL을 리턴
        /// </summary>
        /// <param name="reportCode"></param>
        /// <returns></returns>
        string GetDownoadURL(string reportCode);
        /// <summary>
        /// Both the base name and the extension are passed separately, so fileExt is expected
        /// without being already appended to filename.
        /// </summary>
        string GetTempFilename(string filename, string fileExt);

        /// <summary>
        /// 매개변수 암호화 여부
        /// </summary>
        bool IsParamEnc { get; set; }
        /// <summary>
        /// The flags from here on are plain switches on the shared property bag; each is read by
        /// the host and nothing in the interface orders or links them.
        /// </summary>
        bool SkipFocus { get; set; }
        bool EnableWorkbook { get; set; }
        bool EnableDatasetContext { get; set; }
        bool EnableMemoryStream { get; set; }
        bool EnableAgent { get; set; }
        bool IsAgentLoaded { get; set; }
        bool EnableShareApplication { get; set; }
        bool EnableEvents { get; set; }
        /// <summary>
        /// Exposed as a readable string property on a COM-visible dual interface, so any COM client
        /// holding this object can read it back.
        /// </summary>
        string Password { get; set; }
        bool IsAutoLogin { get; set; }
        bool UseAddin { get; set; }

        /// <summary>
        /// FIX시 설정된 다운로드 파일 포맷
        /// </summary>
        string FileExt { get; set; }

        /// <summary>
        /// Kept separate from FileExt, which is the download format set when a report is fixed;
        /// this one is the format used when saving.
        /// </summary>
        string SaveFileExt { get; set; }
        /// <summary>
        /// 초기화 인자값 1 ssid=0000001337;IsPublic=true; 세미 콜론 구분자로 세션아이디(SSID)와 퍼블릭 값 설정 가능
        /// </summary>
        string FixParam { get; set; }

        /// <summary>
        /// 모듈명
        /// </summary>
        string ModuleName { get; set; }

        /// <summary>
        /// 조건창 높이
        /// </summary>
        int ConditionHeight { get; set; }
        /// <summary>
        /// Print title text and its height travel as separate values; the height is an int with no
        /// unit fixed by this interface.
        /// </summary>
        string PrintTitle { get; set; }
        int PrintTitleHeight { get; set; }
        string PrintDetail { get; set; }

        /// <summary>
        /// Cookie and IsRunning are settable by any caller; the interface enforces no state
        /// transitions between them.
        /// </summary>
        int Cookie { get; set; }
        bool IsRunning { get; set; }

        /// <summary>
        /// 엑셀 Register Alert 표시 여부
        /// </summary>
        bool DisplayAlert { get; set; }

        /// <summary>
        /// 엑셀 Headings 표시 여부
        /// </summary>
        bool DisplayHeadings { get; set; }

        /// <summary>
        /// 엑셀 Worksheet 탭 표시 여부
        /// </summary>
        bool DisplayWorkbookTabs { get; set; }

        /// <summary>
        /// 엑셀 수식입력줄 표시 여부
        /// </summary>
        bool DisplayFormulaBar { get; set; }

        /// <summary>
        /// 엑셀 상태 표시줄 표시 여부
        /// </summary>
        bool DisplayStatusBar { get; set; }

        /// <summary>
        /// 엑셀 틀 고정 표시 여부
        /// </summary>
        bool DisplayFreezePane { get; set; }

        /// <summary>
        /// 응용 프로그램 정보
        /// </summary>
        IApplicationInfo AppInfo { get; set; }
        /// <summary>
        /// Same name as IPluginModel.FolderNameSpace; the two are independent properties and are
        /// not synchronised by these interfaces.
        /// </summary>
        int FolderNameSpace { get; set; }
        string Token { get; set; }

        /// <summary>
        /// Disable flags read inversely: true turns the feature off.
        /// </summary>
        bool DisableLoginMAF { get; set; }
        bool DisableASDK { get; set; }

        /// <summary>
        /// 버튼 이미지 처리
        /// </summary>
        bool DisableControlImage { get; set; }

        /// <summary>
        /// 일부 스트림 제한 바이트
        /// </summary>
        long LimitBytes { get; set; }

        /// <summary>
        /// 스케줄러모드 파라미터
        /// </summary>
        bool IsSchedulerMode { get; set; }
        /// <summary>
        /// ReportAgent 관련 사용가능기능 설정
        /// </summary>
        int DisableFeature { get; set; }
        /// <summary>
        /// ReportAgent 관련 사용가능기능 설정
        /// </summary>
        int EnableFeature { get; set; }
        /// <summary>
        /// Font is carried as a plain string name; no validation happens at the interface.
        /// </summary>
        string DefaultFont { get; set; }
        /// <summary>
        /// 스트림 관리 정책 설정
        /// 0=스트림 변경 시 그대로 유지, 기본값
        /// 1=스트림 변경 시 이전 스트림 종료,미리보기 등에서 이전 스트림 종료
        /// 2=스트림 변경 시 스택에 담아 둠
        /// </summary>
        int StreamOption { get; set; }
        /// <summary>
        /// InListLimitCount is an int, so zero and negative values are accepted here and their
        /// meaning is left to the implementer.
        /// </summary>
        bool UseSecurityReqeust { get; set; }
        int InListLimitCount { get; set; }
        bool IsVirtualized { get; set; }
        /// <summary>
        /// Window handles are carried as int across COM, which fits a 32-bit handle value;
        /// IBookModel.hWnd uses IntPtr instead.
        /// </summary>
        int HwndHost { get; set; }
        bool IsCommonModuleLoad { get; set; }
        bool IsStyleModuleLoad { get; set; }
        /// <summary>
        /// Stored as a URL string; the interface does not say when it is requested relative to a
        /// refresh beyond its name.
        /// </summary>
        string RefreshBeforeURL { get; set; }

        /// <summary>
        /// Numeric option with no enum attached; values are interpreted by the implementer.
        /// </summary>
        int ReportCacheOption { get; set; }
        /// <summary>
        /// 프록시 서버 IP와 포트 설정 (10.0.0.1:8080)
        /// </summary>
        bool EnableProxy { get; set; }




        /// <summary>
        /// 차트가 그리드 컨트롤의 왼쪽에 배치될 경우를 대비하여 아래 두개의 속도로 조정할 수 있다.
        /// </summary>
        string ControlMargin { get; set; }
        /// <summary>
        /// Companion to ControlMargin; both are strings, so their format is parsed by the
        /// implementer, not by this interface.
        /// </summary>
        string ControlSize { get; set; }



        /// <summary>
        /// Name kept as declared; it is the COM-visible member name, so renaming it would break
        /// late-bound callers.
        /// </summary>
        string ConditionPoupURL { get; set; }

        bool UseAddinDesigner { get; set; }

        /// <summary>
        /// Out-of-process execution switch; only stored here.
        /// </summary>
        bool UseOutOfProcessExecute { get; set; }

        /// <summary>
        /// ReadOnly and EnableCloseRecordset are independent; setting one does not change the
        /// other.
        /// </summary>
        bool ReadOnly { get; set; }
        bool EnableCloseRecordset { get; set; }

        /// <summary>
        /// Raw cookie text, unrelated to the int Cookie property above.
        /// </summary>
        string CookieString { get; set; }
        int SchemaType { get; set; }

        /// <summary>
        /// 피벗 드릴다운 허용
        /// </summary>
        bool PivotDrillToDetail { get; set; }

        /// <summary>
        /// 디자이너 설정에 관계없이 강제 변수 타입 설정
        /// 0 - 문자열
        /// 1 - 숫자
        /// 2 - 날짜
        /// </summary>
        int DefaultVariableType { get; set; }

        /// <summary>
        /// 다중 변수 값 허용 조건에서 모두 할 생략 하는 값 허용
        /// </summary>
        bool SupportBlankValue { get; set; }

        /// <summary>
        /// 엑셀 다른 이름으로 저장 방식
        /// </summary>
        int SaveAsMethod { get; set; }

        /// <summary>
        /// 파라미터 (예약용)
        /// </summary>
        string ParamEx { get; set; }
        /// <summary>
        /// Dialog and click flags are settable state shared with the host; nothing here resets
        /// them.
        /// </summary>
        bool IsDialogPopup { get; set; }
        bool IsClicked { get; set; }

        /// <summary>
        /// 원본 실행파일 폴더 완전경로.
        /// </summary>
        string OrgPath { get; set; }

        /// <summary>
        /// Stand-alone mode flag; compare enDesignerMode.dsStandaloneViewer, which the interface
        /// does not link to it.
        /// </summary>
        bool IsStandAloneMode { get; set; }

        /// <summary>
        /// 실제 폴더 버전을 사용하며, Properties.AssemblyVersion 과 다를 경우 UI 에 다른 값 표시할때 설정.
        /// </summary>
        int MAFVersion { get; set; }

        /// <summary>
        /// APP 버전을 사용하며, Properties.AssemblyVersion 과 다를 경우 UI 에 다른 값 표시할때 설정.
        /// </summary>
        string AppName { get; set; }

        /// <summary>
        /// 서비스 포트
        /// </summary>
        int ServicePort { get; set; }

        /// <summary>
        /// 엑셀 Quit 강제종료 사용
        /// </summary>
        bool UseDirectExcelKill { get; set; }

        /// <summary>
        /// 보안설정 원클릭 프로그램 실행후 실행 첫번째 리포트 포지셔닝 지연 옵션
        /// </summary>
        bool DisableXLOpenFirstMove { get; set; }
        /// <summary>
        /// 보안설정 일반 프로그램 실행 분신문제 전체 사용자 해당 비정상 분신되어도
        /// </summary>
        bool UseGeneralXLAddin { get; set; }

        /// <summary>
        /// Window rectangle stored as a string; its layout is parsed by the implementer.
        /// </summary>
        string DefaultExcelRect { get; set; }

        /// <summary>
        ///  iPortal 적용시에 타이틀바 사용여부
        /// </summary>
        bool UsePortalMenu { get; set; }

        /// <summary>
        /// 공용 엑셀 사용으로 인해 열리기 시작 했는지 여부
        /// </summary>
        bool IsOpening { get; set; }

        /// <summary>
        /// Skin and initial URL strings; InitUrl here is separate from IPortalProperty.InitUrl.
        /// </summary>
        bool UseHTMLFileDialog { get; set; }
        string SkinUrl { get; set; }
        string InitUrl { get; set; }
        #endregion Property for OCX & Designer Module
        #endregion Internal Property

        /// <summary>
        /// 변수 목록을 XML 형태로 반환
        /// </summary>
        /// <returns></returns>
        string GetVariablesXML();

        /// <summary>
        /// XML 형태로 된 변수 목록을 해당 컬렉션에 설정
        /// </summary>
        /// <param name="xml"></param>
        void SetVariables(string xml);

        /// <summary>
        /// 지정된 매개변수를 현재 응용프로그램에 설정
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        void SetVariable(string name, string value);

        /// <summary>
        /// 다언어 처리 목록을 XML 형태로 반환
        /// </summary>
        /// <returns></returns>
        string GetLanguageTableXML();

        /// <summary>
        /// XML 형태로 된 다언어 처리 목록을 해당 컬렉션에 설정
        /// </summary>
        /// <param name="xml"></param>
        void SetLanguageTable(string xml);

        /// <summary>
        /// 해당 응용프로그램의 쿼리컨트롤에서 접속된 연결 정보를 반환한다.
        /// 반환 형태는 별도로 표준하지 않으며 각 응용프로그램에서 넘겨준 객체를 개발자가 알고 있는 경우에만 활용한다.
        /// </summary>
        /// <returns></returns>
        object GetMatrixConnection();

        /// <summary>
        /// Portal 설정 속성
        /// </summary>
        IPortalProperty PortalProperty { get; set; }

        #region Metaview Viewer Properties
        /// <summary>
        /// Viewer properties below are plain storage; the upper-case names are the COM member names
        /// and must keep their spelling.
        /// </summary>
        string VariableStrings { get; set; }
        int ViewerSessionTimeOut { get; set; }
        string TITLE_BACK_COLOR { get; set; }
        int TITLE_HEIGHT { get; set; }
        int TITLE_FONT_SIZE { get; set; }
        string TITLE_FONT_COLOR { get; set; }
        string TITLE_ICON_PATH { get; set; }
        int TITLE_BTN_SIZE { get; set; }
        string TITLE_BTN_COLOR { get; set; }

        /// <summary>
        /// Name kept as declared, since it is part of the COM-visible member set.
        /// </summary>
        string UserRoll { get; set; }
        string LanguageList { get; set; }
        bool IsPopUpMode { get; set; }
        /// <summary>
        /// Process id carried as int.
        /// </summary>
        int ParentPID { get; set; }
        bool UseEPA { get; set; }
        bool UseUibot { get; set; }
        bool UseDBUploadPlan { get; set; }
        bool UseWorkFlow { get; set; }
        /// <summary>
        /// Index into the language list; pairing with LanguageList is left to the implementer.
        /// </summary>
        int LanguageIndex { get; set; }
        bool BeforehandLoad { get; set; }
        bool ReUseMetaLayout { get; set; }
        /// <summary>
        /// Placement is carried as a string rather than an enum, so any text is accepted here.
        /// </summary>
        string PortalTabStripPlacement { get; set; }
        int PortalTabCount { get; set; }
        bool UseAutoAddTab { get; set; }
        string ExportFileExt { get; set; }
        bool META_VIEW_USED { get; set; }
        bool NEW_META_OPEN { get; set; }
        bool CanvasReportReUse { get; set; }
        /// <summary>
        /// Command arguments travel as an XML string.
        /// </summary>
        string CommandArgXML { get; set; }
        bool HideMenuPortalPopup { get; set; }
        bool HideLeftMenu { get; set; }
        bool DisableMetaServer { get; set; }
        string InitReportCode { get; set; }
        string InitReportName { get; set; }
        #endregion

        #region Scheduler
        /// <summary>
        /// Name kept as declared for COM compatibility.
        /// </summary>
        bool EnableDesignerExcute { get; set; }
        bool ExcelModuleRunningCheck { get; set; }
        #endregion


        /// <summary>
        /// Report lookup and cache switches; UseReportCache is separate from the numeric
        /// ReportCacheOption.
        /// </summary>
        string DetailSearchURL { get; set; }
        bool UsePrintPreview { get; set; }
        bool UseReportCache { get; set; }

        /// <summary>
        /// iPortal 에서 URL 브라우저 팝업으로 보여질지 여부
        /// </summary>
        bool UseUrlOpenIEPopup { get; set; }

        /// <summary>
        /// 시작 계정 화면을 설정 및 조회 할수 있는지 여부
        /// </summary>
        bool UseStartScreenSetting { get; set; }

        /// <summary>
        /// 설치되어있는 엑셀 애드인 중에 제거 해야 하는 애드인목록
        /// </summary>
        string RemoveAddinList { get; set; }

        /// <summary>
        /// 다른이름으로 저장 버튼 숨김
        /// </summary>
        bool HideSaveAsButton { get; set; }
        /// <summary>
        /// Three related grid settings; member spelling, including the lower-case initial, is part
        /// of the COM surface.
        /// </summary>
        bool IsIGridMode { get; set; }
        bool isNewIGridReport { get; set; }
        string iGridCode { get; set; }

        /// <summary>
        /// 사용자보고서 변수 가시성 설정 차단
        /// </summary>
        bool DisableVisibleSetting { get; set; }
        /// <summary>
        /// Refresh switches: AfterOpenRefresh and DisableAutoRefresh are stored independently, so
        /// both can be true at once.
        /// </summary>
        bool AfterOpenRefresh { get; set; }
        bool UseBdn { get; set; }
        /// <summary>
        /// Privacy window options; width and height are ints with no unit fixed by this interface.
        /// </summary>
        int PRIVACY_OPTION { get; set; }
        string PRIVACY_URL { get; set; }
        int PRIVACY_WINDOW_WIDTH { get; set; }
        int PRIVACY_WINDOW_HEIGHT { get; set; }
        bool IsRibbonMenuStringEng { get; set; }
        bool ShowConditionViewerScrollBar { get; set; }

        /// <summary>
        /// SSO and refresh overrides are plain flags.
        /// </summary>
        string MetaViewUrl { get; set; }
        bool ForceSimpleSSO { get; set; }
        bool DisableAutoRefresh { get; set; }

        /// <summary>
        /// Icon path string for the portal.
        /// </summary>
        string iPortalIconPath { get; set; }

        /// <summary>
        /// 보고서별 자동화 타임아웃 시간 (초단위)
        /// </summary>
        int CalculatorTimeout { get; set; }
        /// <summary>
        /// Numeric option with no enum attached; values are interpreted by the implementer.
        /// </summary>
        int ExportDialogMethod { get; set; }

        /// <summary>
        /// 보고서 화면캡쳐 저장여부 확인 창 숨김여부
        /// </summary>
        bool CaptureScreen { get; set; }

        /// <summary>
        /// 상태바 메시지 출력 여부
        /// </summary>
        bool DisplayStatusMessageBar { get; set; }

        /// <summary>
        /// 데스크탑뷰어모듈의 운영모드타입 ( 기본모드/분석모드 )
        /// </summary>
        enAUDDesignerType AUDDesignerType { get; set; }

        /// <summary>
        /// 포탈설정의 최대포탈탭수 제한 무시여부
        /// </summary>
        bool PortalMaxCountCheckByPass { get; set; }
        /// <summary>
        /// Portal UI and hook flags stored with no cross-checks.
        /// </summary>
        bool DisableReportTitleMenu { get; set; }
        bool HidePrevSheetConditionControl { get; set; }
        bool UsePortalTab { get; set; }
        bool UseExcelHook {
            get;
            set;
        }

        /// <summary>
        /// 스케쥴러워커모드
        /// </summary>
        bool IsSchedulerWorker { get; set; }
        /// <summary>
        /// Day number as int; the range is not constrained here.
        /// </summary>
        int CalendarWeeklyDefineDay { get; set; }
        bool UseMTXService { get; set; }
        string DataSetURL { get; set; }
        /// <summary>
        /// Authority is an int level; values are interpreted by the implementer.
        /// </summary>
        int ReportAuthority { get; set; }
        string ModuleViewerURL { get; set; }

        /// <summary>
        /// 팝업 메뉴 옵션 캔버스는 popup:false;   // popup true; width=100; height=100; left=120; top=120; 
        /// 리포트용 옵션은    { "popup" : false, "width" : 100, "height" : 100, "left" : 120, "top" : 120  }
        /// </summary>
        string iPortalPopupOption { get; set; }
        /// <summary>
        /// Sheet protection password is exposed as a readable string property on this COM
        /// interface.
        /// </summary>
        string GlobalParamPath { get; set; }
        string SheetProtectPassword { get; set; }
        string ExportFileFilter { get; set; }
    }



}
