using IXRIRIA.MATRIX6.DesignerModule.Common.OLE32;
using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// Dual interface with explicit DispIds so late-bound script callers keep working if members
    /// are reordered.
    /// </summary>
    [ComVisible(true)]
    [Guid("3BEA7E1E-B50A-41EE-9F40-7CFD17A6E173")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface BelveLiaAppCtrl
    {
        #region Public Propertyies

        /// <summary>
        /// Explicit DispIds pin late-bound identity; changing a number breaks script callers.
        /// </summary>
        [DispId(101)]
        MatrixProperty Property { get; }
        [DispId(102)]
        bool IsNew { get; }
        [DispId(103)]
        bool DisplayHeadings { get; set; }
        [DispId(104)]
        bool FreezePanes { get; set; }
        [DispId(105)]
        bool CaptureScreen { get; set; }
        /// <summary>
        /// Members without a DispId get automatically assigned ids, so script callers should bind
        /// to them by name.
        /// </summary>
        bool DisplayStatusBar { get; set; }
        object ViewerObject { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// 응용프로그램을 생성하고 Matrix 환경 설정을 한다.
        /// Open, New, Save 등의 함수 호출 전에 1회 호출하여야 한다.
        /// </summary>
        /// <param name="appType"></param>
        /// <param name="async"></param>
        [DispId(1)]
        void CreateApp(enAppType appType, bool async);

        /// <summary>
        /// 새로운 문서를 생성한다.
        /// </summary>
        /// <param name="templateURL"></param>
        [DispId(2)]
        void New(string templateURL);

        /// <summary>
        /// Open, Save and the other calls here need CreateApp to have been called once beforehand.
        /// </summary>
        [DispId(3)]
        void Open(string code, string name, string description, string folderCode);

        [DispId(4)]
        void Close(string code);

        [DispId(5)]
        void Save();

        /// <summary>
        /// Parameter order is code, name, description, folderCode, unlike BelveLiaViewModel.SaveAs.
        /// </summary>
        [DispId(6)]
        void SaveAs(string code, string name, string description, string folderCode);

        /// <summary>
        /// Refresh is addressed by report code and sheet name.
        /// </summary>
        [DispId(7)]
        void RefreshData(string code, string sheetName);

        [DispId(8)]
        void PrintPreview();

        [DispId(9)]
        void PrintOut();

        [DispId(10)]
        void SetEditMode(bool isEdit);

        [DispId(11)]
        void ShowRefreshProperty();

        /// <summary>
        /// Datasets go in and out as XML text.
        /// </summary>
        [DispId(12)]
        void SetDataSets(string xmlText);

        [DispId(13)]
        string GetDataSets();

        [DispId(14)]
        void SetFocus();
        
        /// <summary>
        /// Capture of a window given by its handle as int.
        /// </summary>
        [DispId(15)]
        string CaptureWindow(int hwnd);

        [DispId(16)]
        string GetRangeValue(string rngName);

        [DispId(17)]
        void SetRangeValue(string rngName, object value);

        /// <summary>
        /// isEncrypt chooses whether the query text is returned encrypted.
        /// </summary>
        [DispId(18)]
        string GetQuery(string dsCode, bool isEncrypt);

        [DispId(19)]
        string GetConnectionCode(string dsCode);

        [DispId(20)]
        void ActivateSheet(string sheetName);

        [DispId(21)]
        string GetActivateSheetName();

        [DispId(22)]
        string GetConditionInfo();

        /// <summary>
        /// Fixed 30 optional-style object slots so VBA and script callers can pass up to 30
        /// arguments through IDispatch.
        /// </summary>
        [DispId(23)]
        
        object MacroCall(string macroName,
            object param1, object param2,
            object param3, object param4,
            object param5, object param6,
            object param7, object param8,
            object param9, object param10,
            object param11, object param12,
            object param13, object param14,
            object param15, object param16,
            object param17, object param18,
            object param19, object param20,
            object param21, object param22,
            object param23, object param24,
            object param25, object param26,
            object param27, object param28,
            object param29, object param30
            );

        ///<summary>
        /// 해당이름의 객체가 있는지 판단 (표준 VBA Macro에서 호환을 위해서)
        /// objectType -> 1 : Range
        /// </summary>
        [DispId(24)]
        bool IsExistObject(string name, int objectType);

        /// <summary>
        /// Width and height are plain ints with no unit stated.
        /// </summary>
        [DispId(25)]
        void SetSize(int width, int height);

        [DispId(26)]
        void ExportFile(ExportFileFormat fileFormat, string fileName);

        /// <summary>
        /// Mirrors the shell execute parameter order, with showCommand as an int.
        /// </summary>
        [DispId(27)]
        void ShellExecute(string operation, string file, string parameters, string directory, int showCommand);

        /// <summary>
        /// outputType is an untyped int chosen by the caller.
        /// </summary>
        [DispId(28)]
        void WriteData(string connectionCode, string sqlText, string targetAddress, int outputType);

        /// <summary>
        /// The callback is an object so script functions can be passed in.
        /// </summary>
        [DispId(29)]
        void AddEventHandler(string eventName, object callbackFunction);

        /// <summary>
        /// Called by the host once the condition UI has finished loading.
        /// </summary>
        [DispId(30)]
        void ConditionLoadComplete();

        [DispId(31)]
        string GetQueryHashCode(string connectionCode, string sqlText);

        /// <summary>
        /// Cancel and Dispose; Dispose is pinned at DispId 40.
        /// </summary>
        [DispId(32)]
        void Cancel();
        [DispId(40)]
        void Dispose();
        /// <summary>
        /// These members carry no DispId, so their dispatch ids are assigned automatically.
        /// </summary>
        void AttachAppWindow(int hwndApp);
        void WriteLog(string moduleName, int type, string msg);
        void ActivateApp();
        void RefreshCondition();
        void WorkbookActivate(string code);
        /// <summary>
        /// String command channel; command and param are interpreted by the receiver.
        /// </summary>
        string ExecuteCommand(string command, string param);
        #endregion
    }

    /// <summary>
    ///Excel OCX 객체에서 발생시킬 이벤트를 정의
    /// </summary>
    [ComVisible(true)]
    [Guid("3963A950-E08C-48E9-8876-99E32E3989BB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]

    public interface BelveLiaAppCtrlEvents
    {
        /// <summary>
        /// Typed event arguments, unlike BelveLiaViewModelEvents, which uses object throughout.
        /// </summary>
        [DispId(1)]
        void OnCreateComplete(ResultArgs args);

        /// <summary>
        /// 보고서가 로드된 직후 호출됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(2)]
        void OnLoadFileComplete(MatrixFileArgs args);

        /// <summary>
        /// 보고서 열기가 완료된 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(3)]
        void OnOpenDocumentComplete(MatrixFileArgs args);

        /// <summary>
        /// 데이터 새로고침 직전 발생됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(4)]
        void OnBeforeRefreshData(MatrixFileArgs args);

        /// <summary>
        /// 데이터 새로고침이 완료된 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(5)]
        void OnRefreshDataComplete(MatrixFileArgs args);

        /// <summary>
        /// 다른 포맷 내보내기 직전 발생됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(6)]
        void OnExportFileBefore(MatrixFileArgs args, ref bool Cancel);

        /// <summary>
        /// 다른 포맷 내보내기 완료 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(7)]
        void OnExportFileComplete(MatrixFileArgs args);

        /// <summary>
        /// 통합문서 활성화 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(8)]
        void OnWorkbookActivate(MatrixFileArgs args);

        /// <summary>
        /// 시트 활성화 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(9)]
        void OnSheetActivate(MatrixFileArgs args);

        /// <summary>
        /// 통합문서 닫기 직전 발생됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(10)]
        void OnWorkbookBeforeClose(MatrixFileArgs args);

        /// <summary>
        /// 내부 상태정보 알림
        /// </summary>
        /// <param name="args"></param>
        [DispId(11)]
        void OnStatusChange(StatusInfoArgs args);

        /// <summary>
        /// 사용자에게 메시지 전달
        /// </summary>
        /// <param name="args"></param>
        [DispId(12)]
        void OnMessage(MessageEventArgs args);

        /// <summary>
        /// 원본 파일이 다른 이름으로 저장된 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(13)]
        void OnWorkbookSaved(MatrixFileArgs args);

        /// <summary>
        /// 부모창이 UI 상태 정보를 설정하려 할때 발생됨
        /// </summary>
        /// <param name="args"></param>
        [DispId(14)]
        void OnUpdateUIState(CommandArgs args);
    }
}
