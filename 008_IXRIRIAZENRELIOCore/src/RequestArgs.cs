/*
 * Event argument object that carries one web request through its life: the HttpWebRequest, post
 * data, request type, streams, response text, status and license state. Data results and the
 * EnableParent flag are not stored here. They are forwarded to the StreamMAF held in Stream, which
 * the constructor creates together with a default status. Dispose closes the streams, and Cancel
 * aborts the live request.
 */
using System;
using System.IO;
using System.Net;
using ADODB;
using System.Data;

namespace IXRIRIA.ZENRELIO.Core
{
    public class RequestArgs : EventArgs, IDisposable
    {
        #region [ Field ]
        #region  EnableParent
        /// <summary>
        /// Forwarded to Stream, like DataTable, DataSet and ADORecordSet below, so all of these
        /// throw NullReferenceException if Stream has been set to null.
        /// </summary>
        public bool EnableParent 
        {
            get { return Stream.EnableParent; }
            set { Stream.EnableParent = value; }
        }
        #endregion

        #region  HttpWebRequest
        public HttpWebRequest Request { get; set; }
        #endregion

        #region  PostData  
        public string PostData { get; set; }
        #endregion

        #region  Type
        public enRequestType RequestType { get; set; }
        #endregion

        #region  Context    
        public DataSourceBase Context { get; set; }
        #endregion

        #region  Status
        public StatusEventArgs Status { get; set; }
        #endregion

        #region  UploadStream
        public Stream UploadStream { get; set; }
        #endregion

        #region  DwonlodStream
        public Stream DownloadStream { get; set; }
        #endregion
                
        #region  RequestStream   
        public Stream RequestStream { get; set; }
        #endregion

        #region  FileStream   
        public Stream FileStream { get; set; }
        #endregion

        #region  ExecuteHashCode
        public string ExecuteHashCode { get; set; }
        #endregion

        #region  Response
        public string ResponseData { get; set; }
        #endregion

        #region  FolderName   
        public string FolerName { get; set; }
        #endregion

        #region  FileName  
        public string FileName { get; set; }
        #endregion

        #region  SyntaxError  
        public SyntaxErrorArgs SyntaxError { get; set; }
        #endregion

        #region  Stream
        public StreamMAF Stream { get; set; }
        #endregion

        #region  RequestBoundary 
        public string RequestBoundary { get; set; }
        #endregion

        #region  DataTable   
        public DataTable DataTable 
        {
            get { return Stream.DataTable; }
            set { Stream.DataTable = value; }
        }
        #endregion

        #region  DataSet
        public DataSet DataSet
        {
            get { return Stream.DataSet; }
            set { Stream.DataSet = value; }
        }
        #endregion

        #region  ADORecordSet   
        /// <summary>
        /// Read-only here, because the recordset is taken from Stream.
        /// </summary>
        public Recordset ADORecordSet
        {
            get { return Stream.ADORecordSet; }
        }
        #endregion

        #region  Tag   
        public object Tag { get; set; }
        #endregion  
        
        #region  License Status
        public LicenseArgs LicenseStatus { get; set; }
        #endregion
        
        #region  SQLText
        public string SQLText { get; set; }
        #endregion

        #endregion

        #region [ Constructor ]
        public RequestArgs()
            : base()
        {
            // Status and Stream are created up front so that the forwarding properties and Cancel
            // can use them without null checks.
            Status = new StatusEventArgs("none", 0);
            Stream = new StreamMAF();
        }
        #endregion
        
        #region [ Method ]
        #region  Dispose  
        /// <summary>
        /// 설명 : 나머지 스트림 처리
        /// </summary>
        public void Dispose()
        {
            // Each close has its own try, and any error is discarded, so a failure on one stream
            // does not stop the others from being closed.
            try
            {
                if (Stream != null)
                    Stream.Close();
            }
            catch { }

            try
            {
                if (UploadStream != null)
                    UploadStream.Close();
            }
            catch { }

            try
            {
                if (DownloadStream != null)
                    DownloadStream.Close();
            }
            catch { }
        }
        #endregion

        #region  Cancel
        public void Cancel()
        {
            try
            {
                // When no Request is set, Cancel does nothing and does not set IsCanceled either.
                if (Request != null)
                {
                    // The cancel flag is set before the connection is torn down, so it is already
                    // true when the aborted request fails.
                    Status.IsCanceled = true;

                    // Closes the service point's "i-MATRIX" connection group and then aborts the
                    // request itself; any exception from either step is logged, not thrown.
                    Request.ServicePoint.CloseConnectionGroup("i-MATRIX");
                    Request.Abort();
                }                
            }
            catch (Exception e)
            {
                Util.MTXTrace.WriteLog("i-MATRIX", Util.MTXTrace.enDebugType.ERR,
                    string.Format("DataSouce Cancel Error\nDetail : {0}", e.ToString()));
            }
        }
        #endregion
        
        #endregion
    }
}
