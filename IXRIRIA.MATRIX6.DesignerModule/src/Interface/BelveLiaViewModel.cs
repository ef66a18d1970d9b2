using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.DesignerModule.Common.OLE32;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Interface
{
    /// <summary>
    /// Dual interface: members are callable both early-bound and through IDispatch, so member order
    /// and names are part of the binary contract.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("19ECDCF2-460C-43B8-BAFF-1F3ECBB56BC3")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface BelveLiaViewModel
    {
        /// <summary>
        /// Read-only and typed as object so COM clients can late-bind to the host application.
        /// </summary>
        object AppObject { get; }
        /// <summary>
        /// Settable flag the implementer can use to tell macro-initiated calls from user actions.
        /// </summary>
        bool IsInnerMacroCall { get; set; }

        /// <summary>
        /// 보고서의 이름, 설명, 쿼리 정보가 수정된 뒤 저장할 때 호출됨.
        /// </summary>
        /// <param name="isNew"></param>
        void Save(bool isNew);
        /// <summary>
        /// Parameter order here is folderCode first, unlike BelveLiaAppCtrl.SaveAs, which puts
        /// folderCode last.
        /// </summary>
        void SaveAs(string folderCode, string code, string name, string description);

        /// <summary>
        /// 변수(컨트롤) 및 이벤트에 의하여 데이터셋을 실행함.
        /// </summary>
        /// <param name="args"></param>
        void ExecuteDataset(ExecuteArgs args);

        /// <summary>
        /// 조건창에서 열기 / 데이터 새로고침을 할 때 호출됨
        /// </summary>
        void Calculate();

        /// <summary>
        /// Checks variables of the given datasets against the workbook model; the result is a plain
        /// pass or fail.
        /// </summary>
        bool VarCheck(DatasetCollection dataset, BookModel wb);

        /// <summary>
        /// Stores a cache for a single workbook model.
        /// </summary>
        void SaveReportCache(BookModel wb);

        /// <summary>
        /// SQL 바인드
        /// </summary>
        string BindSQLText(string sqlText, object bookObj, object metalayout, bool checkNotNullValue, bool bCheckVariableNull, bool isNVarchar = false);

        /// <summary>
        /// 메시지 표시 (네이티브 메시지 아님....)
        /// </summary>
        /// <param name="message"></param>
        /// <param name="detail"></param>
        /// <param name="button"></param>
        /// <param name="hParent"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        int ShowMessageBox(string message, string detail = "", int button = 0, int hParent = 0, string title = "");
        /// <summary>
        /// Optional parameters default to true, so AppSetting(false) disables the main switch while
        /// leaving screen updating and interactivity enabled.
        /// </summary>
        void AppSetting(bool enable, bool enableScreenUpdate = true, bool enableInteractive = true);
        /// <summary>
        /// The default value is supplied by the caller, unlike BelveLiaAppCtrl.GetRangeValue, which
        /// takes none.
        /// </summary>
        string GetRangeValue(string rngName, string defaultValue);
        /// <summary>
        /// Format must be one of the ExportFileFormat values.
        /// </summary>
        void ExportFile(ExportFileFormat fileFormat, string fileName);

        /// <summary>
        /// OLE client site wiring for embedding.
        /// </summary>
        void SetClientSite(IOleClientSite site);

        /// <summary>
        /// Raise methods forward to the matching On events of BelveLiaViewModelEvents; args are
        /// untyped object so COM sinks can receive them late-bound.
        /// </summary>
        void RaiseOnLoadFileComplete(object args);
        void RaiseOnOpenDocumentComplete(object args);
        void RaiseOnBeforeRefreshData(object args);
        void RaiseOnRefreshDataComplete(object args);
        void RaiseOnExportFileComplete(object args);
        void RaiseOnWorkbookActivate(object args);
        void RaiseOnSheetActivate(object args);
        void RaiseOnWorkbookBeforeClose(object args);
        void RaiseOnMessage(object args);
        void RaiseOnStatusChange(object args);
        void RaiseOnHookMessage(object args);
        void RaiseOnUpdateUIState(object args);
        /// <summary>
        /// Takes a typed StatusInfoArgs, unlike the object-typed Raise methods.
        /// </summary>
        void UpdateProgress(StatusInfoArgs args);
        /// <summary>
        /// Condition creation gets a before and after pair.
        /// </summary>
        void RaiseOnCreateConditionBefore(object args);
        void RaiseOnCreateConditionComplete(object args);
    }

    /// <summary>
    ///OCX 객체에서 발생시킬 이벤트를 정의
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("FDCB69B5-04A7-495B-8A6E-8ECD5ED43C07")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface BelveLiaViewModelEvents
    {
        /// <summary>
        /// IDispatch-only source interface: event sinks bind by name through late binding.
        /// </summary>
        void OnCreateComplete(object args);

        /// <summary>
        /// 보고서가 로드된 직후 호출됨
        /// </summary>
        /// <param name="args"></param>
        void OnLoadFileComplete(object args);

        /// <summary>
        /// 보고서 열기가 완료된 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnOpenDocumentComplete(object args);

        /// <summary>
        /// 데이터 새로고침 직전 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnBeforeRefreshData(object args);

        /// <summary>
        /// 데이터 새로고침이 완료된 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnRefreshDataComplete(object args);

        /// <summary>
        /// 다른 포맷 내보내기 직전 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnExportFileBefore(object args, ref bool Cancel);

        /// <summary>
        /// 다른 포맷 내보내기 완료 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnExportFileComplete(object args);

        /// <summary>
        /// 통합문서 활성화 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnWorkbookActivate(object args);

        /// <summary>
        /// 시트 활성화 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnSheetActivate(object args);

        /// <summary>
        /// 통합문서 닫기 직전 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnWorkbookBeforeClose(object args);

        /// <summary>
        /// 통합문서를 처음 열 때 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnWorkbookOpen(object args);

        /// <summary>
        /// 내부 상태정보 알림
        /// </summary>
        /// <param name="args"></param>
        void OnStatusChange(object args);

        /// <summary>
        /// 사용자에게 메시지 전달
        /// </summary>
        /// <param name="args"></param>
        void OnMessage(object args);

        /// <summary>
        /// 원본 파일이 다른 이름으로 저장된 직후 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnWorkbookSaved(object args);

        /// <summary>
        /// 내부 윈도우 메시지 연동
        /// </summary>
        /// <param name="args"></param>
        void OnHookMessage(object args);

        /// <summary>
        /// 부모창이 UI 상태 정보를 설정하려 할때 발생됨
        /// </summary>
        /// <param name="args"></param>
        void OnUpdateUIState(object args);

        /// <summary>
        /// 시트가 다시 계산될 때 발생됨
        /// </summary>
        void OnSheetCalculate();

        /// <summary>
        /// Before and after pair around condition creation, matching the view model's raise
        /// methods.
        /// </summary>
        void OnCreateConditionBefore(object args);
        void OnCreateConditionComplete(object args);
    }

}
