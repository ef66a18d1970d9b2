using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using IXRIRIA.ZENRELIO.Core.Util;
using ADOR;
using System.Data;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    /// <summary>
    /// Variable 이벤트 핸들러 시그네쩌
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void RequestHandler(object sender, RequestArgs e);

    // RequestArgs
    public class RequestArgs : EventArgs, IDisposable
    {
        /// <summary>
        /// Forwards to Stream, so Stream must be set before use or it throws.
        /// </summary>
        public bool EnableParent
        {
            get { return Stream.EnableParent; }
            set { Stream.EnableParent = value; }
        }

        /// <summary>
        /// HttpWebRequest
        /// </summary>
        public HttpWebRequest Request { get; set; }
        /// <summary>
        /// PostData
        /// </summary>
        public string PostData { get; set; }
        /// <summary>
        /// 요청타입
        /// </summary>
        public enRequestType RequestType { get; set; }
        /// <summary>
        /// DataSource
        /// </summary>
        public DataSourceBase Context { get; set; }
        /// <summary>
        /// 상태 메세지
        /// </summary>
        public StatusEventArgs Status { get; set; }

        /// <summary>The failure of the request (its status message), null when it succeeded.</summary>
        public Exception Error
        {
            get { return Status == null || Status.Code == enErrorCode.Success ? null : new Exception(Status.ErrorMessage); }
        }
        /// <summary>
        /// 업로드 스트림
        /// </summary>
        public Stream UploadStream { get; set; }
        /// <summary>
        /// 다운로드 스트림
        /// </summary>
        public Stream DownloadStream { get; set; }
        /// <summary>
        /// 요청 스트림
        /// </summary>
        public Stream RequestStream { get; set; }
        /// <summary>
        /// 파일 스트림
        /// </summary>
        public Stream FileStream { get; set; }
        /// <summary>
        /// 실행 해시코드
        /// </summary>
        public String ExecuteHashCode { get; set; }
        /// <summary>
        /// 응답 데이터
        /// </summary>
        public String ResponseData { get; set; }
        /// <summary>
        /// 폴더 명
        /// </summary>
        public String FolerName { get; set; }
        /// <summary>
        /// 파일 명
        /// </summary>
        public String FileName { get; set; }
        /// <summary>
        /// ProtocolError
        /// </summary>
        public SyntaxErrorArgs SyntaxError { get; set; }
        /// <summary>
        /// 라이센스 정보
        /// </summary>
        public LicenseArgs LicenseStatus { get; set; }
        /// <summary>
        /// 데이터테이블
        /// </summary>
        public DataTable DataTable
        {
            // Stored on Stream, not on this object; replacing Stream drops it.
            get { return Stream.DataTable; }
            set { Stream.DataTable = value; }
        }
        /// <summary>
        /// 데이터셋
        /// </summary>
        public DataSet DataSet
        {
            get { return Stream.DataSet; }
            set { Stream.DataSet = value; }
        }
        /// <summary>
        /// ADORecordSet
        /// </summary>
        public Recordset ADORecordSet { get { return Stream.ADORecordSet; } }

        /// <summary>
        /// 임의의 정보를 담을수 있는 오브젝트
        /// </summary>
        public Object Tag { get; set; }

        /// <summary>
        /// 스트림 정보
        /// </summary>
        public StreamMAF Stream { get; set; }
        /// <summary>
        /// preFix
        /// </summary>
        public String RequestBoundary { get; set; }

        /// <summary>
        /// SQL 문장. Indy 에서 응답받기위해 사용
        /// </summary>
        public String SQLText { get; set; }

        /// <summary>
        /// MetaColInfo
        /// </summary>
        /// <param name="MetaColInfo"></param>
        public RequestArgs(Dictionary<String, String> MetaColInfo)
        {
            // Stream is created here so the forwarding properties work right after construction.
            Status = new StatusEventArgs("none", 0);
            Stream = new StreamMAF();
            Stream.MetaColInfo = MetaColInfo;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Each close is guarded on its own so one failure does not stop the others;
            // RequestStream and FileStream are not closed here.
            try { if (this.Stream != null) this.Stream.Close(); }
            catch { }            
           
            try { if (this.UploadStream != null) this.UploadStream.Close(); }
            catch { }
            
            try { if (this.DownloadStream != null) this.DownloadStream.Close(); }
            catch { }
        }

        /// <summary>
        /// Cancel
        /// </summary>
        public void Cancel()
        {
            try
            {
                // With no request yet, cancel does nothing and IsCanceled stays unset.
                if (this.Request != null)
                {
                    // Flag is set before aborting so handlers woken by the abort can see it was a
                    // cancel.
                    Status.IsCanceled = true;
                    // Only this request is aborted. Closing its connection group ("i-MATRIX")
                    // aborted, under Mono, every request of the group too, among them the stop
                    // request (#009) the data source has just sent, whose callback has no guard.
                    this.Request.Abort();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, string.Format("DataSouce Cancel Error\nDetail : {0}", ex.ToString()));
            }
        }
    }
}
