/*
 * Handles data-source traffic with the server over HTTP. ExportFile and SendRepositoryLog build
 * form-encoded posts through the base BeginPost. ResponseReady receives each asynchronous reply,
 * branches on the request type to parse syntax errors or metadata XML, copy a download or read a
 * data stream, and records timings and status on the RequestArgs before raising a completion
 * event. _webClient_OpenReadCompleted does the same for replies from the web-client path by
 * copying or unzipping them. Errors are written into request.Status rather than thrown, and header
 * and repository info from the first response are kept on the instance for later replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.IO;
using System.Xml.Linq;
using System.Collections;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Web;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public class DataSourceMAF : DataSourceBase
    {
        public override void RequestReady(IAsyncResult asyncResult)
        {
            base.RequestReady(asyncResult);
        }

        public override void ResponseReady(IAsyncResult asyncResult)
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, " Response Read Start ");
            RequestArgs request = null;
            try
            {
                request = asyncResult.AsyncState as RequestArgs;

                // progress event handling
                request.Stream.StatusChanged += delegate(object sender, StatusEventArgs e)
                {
                    request.Stream.IsCanceled = this.IsCanceled;
                    e.Tag = request.Tag;
                    OnStatusChanged(this, e);
                };

                HttpWebResponse response = (HttpWebResponse)request.Request.EndGetResponse(asyncResult);
                // A non-OK status is raised as MTXException so the catch below records that error
                // code and the status text on the request.
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new MTXException(enErrorCode.errHttpReceiveResponse, response.StatusCode.ToString());

                // The header is read only while none is stored yet, so it comes from the first
                // response that carries it.
                if (string.IsNullOrEmpty(_mafHeader))
                {
                    _mafHeader = response.Headers["MATRIX"];
                }

                // Repository 정보 가져오기
                if (_repositoryInfo == null)
                {
                    _repositoryInfo = new RepositoryProperty();
                    if (_mafHeader != null)
                        _repositoryInfo.ParseMafHeader(_mafHeader);
                }

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format(" SchemaType : {0} ", _repositoryInfo.SchemaType));

                Stream stream = response.GetResponseStream();
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format(" Response Request {0} ", request.RequestType.ToString()));

                // Only the first receive start time is kept; a value already set is left
                // unchanged.
                if (request.Status.ReceiveStartTime == DateTime.MinValue)
                    request.Status.ReceiveStartTime = DateTime.Now;

                if (request.RequestType == enRequestType.reqSQLSyntaxCheck)
                {
                    ParseSQLSyntaxError(request, stream);
                }
                else if (request.RequestType == enRequestType.reqMETAService)
                {
                    ParseMetaService(request, stream);
                }
                else if (request.RequestType == enRequestType.reqDownloadFile)
                {
                    if (request.DownloadStream != null)
                    {
                        // The body is copied in 8 KB chunks until Read returns 0; with no
                        // DownloadStream the body is not read at all.
                        byte[] buf = new byte[8192];
                        int cnt;
                        while ((cnt = stream.Read(buf, 0, buf.Length)) > 0)
                        {
                            request.DownloadStream.Write(buf, 0, cnt);
                        }
                    }
                }
                else
                {
                    Stream fs = null;
                    // Bit 1 of StreamOption buffers the whole body in a temporary file first, so
                    // the receive time and byte count cover only the network transfer and table
                    // building starts from a complete local copy.
                    if (0 < (StreamOption & 1))
                    {
                        string tempFileName = Path.GetTempFileName();
                        try
                        {
                            fs = new FileStream(tempFileName, FileMode.OpenOrCreate);
                            request.Stream.ReadToEnd(stream, fs);
                            request.Status.ReceiveEndTime = DateTime.Now;

                            request.Status.ReceiveBytes = fs.Length;
                            // The file is rewound after ReadToEnd so Read parses it from the first
                            // byte.
                            fs.Seek(0, SeekOrigin.Begin);
                            request.Status.DataTableCreateStartTime = DateTime.Now;
                            request.Stream.Read(ref fs);
                            request.Status.DataTableCreateEndTime = DateTime.Now;
                        }
                        catch(Exception e)
                        {
                            throw e;
                        }
                        finally
                        {
                            if (fs != null)
                            {
                                fs.Close();
                                fs.Dispose();
                            }
                            // The temporary file is deleted whether reading succeeded or failed.
                            if (File.Exists(tempFileName)) File.Delete(tempFileName);
                        }
                    }
                    else
                    {
                        // A post reply is read whole into ResponseData instead of through the
                        // request stream, and the response is closed.
                        if (request.RequestType == enRequestType.reqPost)
                        {
                            StreamReader resStream = new StreamReader(response.GetResponseStream());
                            request.ResponseData = resStream.ReadToEnd();
                            response.Close();
                        }
                        else
                            request.Status.ReceiveBytes = request.Stream.Read(ref stream);
                        request.Status.ReceiveEndTime = DateTime.Now;
                    }
                }

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("response read end\n"));

                // Both the body stream and the response are closed for every request type once
                // reading is done.
                stream.Close();
                response.Close();

                switch (request.RequestType)
                {
                    case enRequestType.reqOpen:
                        break;
                    case enRequestType.reqExecute:
                        break;
                    case enRequestType.reqExport:
                        // A buffer error turns the export into errExecuteFail with the stream's
                        // result as the message; otherwise the result is wrapped as a resource
                        // number, e.g. a result of 42 gives "resourceno=42&flag=10".
                        if (request.Stream.IsBufferError())
                        {
                            request.Status.Code = enErrorCode.errExecuteFail;
                            request.Status.ErrorMessage = request.Stream.GetResult();
                        }
                        else
                            request.ResponseData = String.Format("resourceno={0}&flag=10", request.Stream.GetResult());
                        break;
                }

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("response start\n"));


            }
            catch (MTXException e)
            {
                request.Status.Code = e.ErrorCode;
                request.Status.ErrorMessage = e.Message;
            }
            catch (WebException e)
            {
                request.Status.Code = enErrorCode.errHttpReadData;
                request.Status.ErrorMessage = "Matrix Server Connection Error !! \n" + e.Message;
            }
            catch (System.Security.SecurityException e)
            {
                request.Status.Code = enErrorCode.errHttpReadData;
                request.Status.ErrorMessage = @"SecurityException !! " + '\n' +
                                              @"Please check the configuration file under the authority of. " + '\n' +
                                              @"   http://yourdomain:port/clientaccesspolicy.xml " + '\n' +
                                              @"   http://yourdomain:port/crossdomain.xml " + '\n' + e.Message;
            }
            catch (Exception e)
            {
                request.Status.Code = enErrorCode.errHttpReadData;
                request.Status.ErrorMessage = e.ToString();
            }

            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, DateTime.Now.ToString("mm:ss:ffff") + " ,Response Read Completed!! ");

            try
            {
                // A login reply raises the session event with a new RequestArgs that carries only
                // the request type, not the received request or its status.
                if (request.RequestType == enRequestType.reqLogin)
                {
                    RequestArgs arg = new RequestArgs();
                    arg.RequestType = enRequestType.reqLogin;

                    RaiseGetSessionComplete(this, arg);
                }
                else
                    OnExecuteCompleted(this, request);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
            }
        }

        public override IAsyncResult Execute(string connID, string sqlText, object tag, long maxRecordCount, enCacheOption cacheOption = enCacheOption.caNone, enDBType dbType = enDBType.DBOracle)
        {
            return base.Execute(connID, sqlText, tag, maxRecordCount, cacheOption, dbType);
        }

        public override IAsyncResult Execute(string connID, string sqlText, object tag, long pageSize, long currentPage, enCacheOption cacheOption = enCacheOption.caNone, enDBType dbType = enDBType.DBOracle)
        {
            return base.Execute(connID, sqlText, tag, pageSize, currentPage, cacheOption, dbType);
        }

        public override IAsyncResult ExportFile(string connID, string sqlText, object tag, string fileName, enCacheOption cacheOption = enCacheOption.caNone, object template =  null)
        {
            // Close runs before the new request is built.
            Close();
            // The export arguments copy this source's current user, session, delimiters, encoding
            // and debug settings at call time.
            ExecuteArg arg = new ExecuteArg(this.ServerURL);
            arg.ConnectionCode = connID;
            arg.SQLText = sqlText;
            arg.UserCode = this.UserCode;
            arg.FileName = fileName;
            arg.SID = this.SID;
            arg.Others = this.Others;
            arg.Template = template;
            arg.RowDelimiter = this.RowDelimiter;
            arg.ColDelimiter = this.ColDelimiter;
            arg.TextEncoding = this.TextEncoding;
            arg.IsDebugMode = this.IsDebugMode;
            arg.NewSqlType = this.NewSqlType;
            
            List<PostParamArg> args = new List<PostParamArg>();
            // attr1 carries the hash of the connection ID and SQL text from GetQueryHashCode.
            PostParamArg pa = new PostParamArg("attr1", DataSourceBase.GetQueryHashCode(connID, sqlText));
            args.Add(pa);
            string postData = arg.MakePostData(args);
            // The reply arrives in ResponseReady as reqExport, where the resource number is placed
            // in ResponseData.
            IAsyncResult result = this.BeginPost(this.ServerURL, postData, enRequestType.reqExport, tag, "application/x-www-form-urlencoded", null);
            return result;
        }

        protected override void _webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            RequestArgs request = null;
            bool completed = false;
            try
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("_webClient_OpenReadCompleted {0}", e.Error));
                request = e.UserState as RequestArgs;

                if (e.Error != null)
                {
                    // A transport error is recorded on the request, and completion is still raised
                    // below.
                    request.Status.Code = enErrorCode.errHttpReadData;
                    request.Status.ErrorMessage = e.Error.Message;
                }
                else
                {
                    // Copy Stream to Memory
                    MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("_webClient_OpenReadCompleted download stream {0}", request.DownloadStream));
                    if (request.DownloadStream != null)
                    {
                        byte[] buf = new byte[8192];
                        int cnt;
                        while ((cnt = e.Result.Read(buf, 0, buf.Length)) > 0)
                        {
                            request.DownloadStream.Write(buf, 0, cnt);
                        }
                    }
                    else
                        request.Stream.UnzipStream(e.Result);
                }
                // The flag is set before the completion call, so an exception from a completion
                // handler is logged without a second completion call for the same request.
                completed = true;
                OnExecuteCompleted(this, request);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                if (!completed && request != null)
                {
                    request.Status.Code = enErrorCode.errHttpReadData;
                    request.Status.ErrorMessage = ex.Message;
                    OnExecuteCompleted(this, request);
                }
            }
        }

        public override IAsyncResult SendRepositoryLog(enModuleType moduleType, enLogType logType, string logAttribute1, string logAttribute2, string logAttribute3)
        {
            IAsyncResult result = null;

            string strModuleCode = "";
            strModuleCode = GetModuleCodeFromModuleType(moduleType);

            // The agent branch posts each value encrypted and then URL-encoded; the other branch
            // defers to the base implementation.
            if (IsAgentMaf)
            {
                string postData = String.Format("UID={0}", HttpUtility.UrlEncode((MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode))));
                postData += String.Format("&module={0}", HttpUtility.UrlEncode((MTXEncoder.Encrypt(enEncodeType.encSEED, strModuleCode))));
                postData += String.Format("&logtype={0}", HttpUtility.UrlEncode((MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)logType).ToString()))));
                postData += String.Format("&clientip={0}", HttpUtility.UrlEncode((MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress))));
                // Null or empty attributes are omitted from the post entirely rather than sent
                // empty.
                if (!String.IsNullOrEmpty(logAttribute1))
                    postData += String.Format("&attr1={0}", HttpUtility.UrlEncode((MTXEncoder.Encrypt(enEncodeType.encSEED, logAttribute1))));
                if (!String.IsNullOrEmpty(logAttribute2))
                    postData += String.Format("&attr2={0}", HttpUtility.UrlEncode((MTXEncoder.Encrypt(enEncodeType.encSEED, logAttribute2))));
                if (!String.IsNullOrEmpty(logAttribute3))
                    postData += String.Format("&attr3={0}", HttpUtility.UrlEncode((MTXEncoder.Encrypt(enEncodeType.encSEED, logAttribute3))));

                // 프로시져 호출이 없는 로깅 처리용
                postData += "&logOnly=true";

                IAsyncResult result1 = this.BeginPost(this.ServerURL, postData, enRequestType.reqSendRepositoryLog, null, "application/x-www-form-urlencoded", null);
            }
            else
            {
                result = base.SendRepositoryLog(moduleType, logType, logAttribute1, logAttribute2, logAttribute3);
            }

            return result;
        }

        private void ParseSQLSyntaxError(RequestArgs request, Stream stream)
        {
            try
            {
                StreamReader sr = new StreamReader(stream);
                string xmlString = sr.ReadToEnd().Trim();

                // SyntaxError is created before parsing, so a reply without the marker, or one
                // that fails to parse, leaves the request with an empty or partly filled
                // SyntaxError.
                request.SyntaxError = new SyntaxErrorArgs();

                // "<@s@>(144,60)ORA-00917: missing comma:  "
                int locStartMarker, locStartRowValue, locEndRowValue;
                locStartMarker = xmlString.IndexOf("<@s@>");
                // A reply without the marker returns with Row, Column and message unset.
                if (0 > locStartMarker) return;

                locStartRowValue = locStartMarker + 5;
                locStartMarker = xmlString.IndexOf("(", locStartRowValue);
                locEndRowValue = xmlString.IndexOf(")", locStartRowValue);

                locStartRowValue = locStartMarker + 1;
                string strRowValue = xmlString.Substring(locStartRowValue, locEndRowValue - locStartRowValue); //"144,60"
                string[] rowValues = strRowValue.Split(',');
                // Numbers outside the Int16 range, or a missing column part, throw and are only
                // logged by the catch below.
                request.SyntaxError.Row = Convert.ToInt16(rowValues[0]);
                request.SyntaxError.Column = Convert.ToInt16(rowValues[1]);
                request.SyntaxError.ErrorMessage = xmlString.Substring(locEndRowValue + 1);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, String.Format("ParseSQLSyntaxError exception {0}", e.ToString()));
            }
        }

        /// <summary>
        /// Parses the XML reply, copies SQLText into SyntaxError and ErrorCode and ErrorMessage
        /// into the request status, and keeps the whole XML as ResponseData.
        /// </summary>
        private void ParseMetaService(RequestArgs request, Stream stream)
        {
            try
            {
                StreamReader sr = new StreamReader(stream);
                string xmlString = sr.ReadToEnd().Trim();
                XDocument xml = XDocument.Parse(xmlString);

                request.SyntaxError = new SyntaxErrorArgs();
                
                XElement node = GetNode(xml, "SQLText");
                if (node != null) request.SyntaxError.SQLText = node.Value.ToString();

                node = GetNode(xml, "ErrorCode");
                // A server ErrorCode replaces whatever status code the request already had.
                if (node != null) request.Status.Code = (enErrorCode)Convert.ToInt32(node.Value.ToString());

                node = GetNode(xml, "ErrorMessage");
                if (node != null) request.Status.ErrorMessage = node.Value.ToString();

                request.ResponseData = xmlString;
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, String.Format("ParseMetaService exception {0}", e.ToString()));
                // Any parse failure is rethrown as a plain Exception, which ResponseReady's
                // general catch turns into errHttpReadData.
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Returns the first descendant of the root with the given local name in the namespace set
        /// below, or null if none matches or the lookup throws.
        /// </summary>
        private XElement GetNode(XDocument doc, string name)
        {
            XElement node = null;
            try
            {
                XNamespace ns = "http://tempuri.org/";
                IEnumerable<XElement> elements = doc.Root.Descendants(ns + name);
                if (0 < elements.Count()) node = elements.First();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
 
            return node;
        }        

        public DataSourceMAF()
            : base()
        {
        }

    }
}
