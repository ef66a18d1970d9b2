/*
 * Handles the server replies for a MAF data source and sends its export and log requests.
 * ExportFile and SendRepositoryLog post form data through BeginPost, and ResponseReady later
 * receives the reply. ResponseReady reads the HTTP response and picks a parser by request type. It
 * records timings, sizes and errors on the request's Status, then raises either the
 * session-complete or the execute-completed event. The MAF header and repository properties are
 * cached in fields on the first reply and reused afterwards, while _webClient_OpenReadCompleted is
 * a separate completion path for WebClient reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Web;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Xml.Linq;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public class DataSourceMAF : DataSourceBase
    {
        /// <summary>
        /// Static, so one setting covers every instance; when null or empty, temporary data files
        /// go to the system temp folder instead.
        /// </summary>
        public static string WorkPath = null;
        
        public override void RequestReady(IAsyncResult asyncResult)
        {
            base.RequestReady(asyncResult);
        }

        public override void ResponseReady(IAsyncResult asyncResult)
        {
            // Errors in the main try are not rethrown: each catch turns them into a Status code
            // and message, and the completion events below still run so callers learn of the
            // failure.
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, " Response Read Start ");

            RequestArgs request = null;

            HttpWebResponse webResponse = null;
            try
            {
                request = asyncResult.AsyncState as RequestArgs;
                // Each status event the stream raises is forwarded with the data source's current
                // cancel flag pushed into the stream and the request's Tag attached, so listeners
                // can tell requests apart.
                request.Stream.StatusChanged += (sender, e) =>
                    {
                        request.Stream.IsCanceled = IsCanceled;
                        e.Tag = request.Tag;
                        OnStatusChanged(this, e);
                    };
                webResponse = (HttpWebResponse)request.Request.EndGetResponse(asyncResult);
                // A non-OK status becomes an MTXException, which the first catch maps to
                // errHttpReceiveResponse with the status name as the message.
                if (webResponse.StatusCode != HttpStatusCode.OK)
                {
                    throw new MTXException(enErrorCode.errHttpReceiveResponse, webResponse.StatusCode.ToString());
                }


                // The "MATRIX" header is read from the first reply that carries one; after that
                // the cached value is kept.
                if (string.IsNullOrEmpty(_mafHeader))
                {
                    _mafHeader = webResponse.Headers["MATRIX"];
                }

                // Repository properties are built once. If no header arrived, they stay at their
                // defaults rather than being parsed.
                if (_repositoryInfo == null)
                {
                    _repositoryInfo = new RepositoryProperty();
                    if (_mafHeader != null) _repositoryInfo.ParseMafHeader(_mafHeader);
                }

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format(" SchemaType : {0} ", _repositoryInfo.SchemaType));

                Stream responseStream = webResponse.GetResponseStream();
                // ContentLength is -1 when the server sends no length, so this first value is only
                // an estimate; the file branch below replaces it with the real size.
                request.Status.ReceiveBytes = webResponse.ContentLength;
                request.Status.Status = "PrepareCompleted";
                OnStatusChanged(this, request.Status);

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format(" Response Request {0} ", request.RequestType.ToString()));
                // The start time is set only when still unset, so a time stamped earlier for the
                // same request is kept.
                if (request.Status.ReceiveStartTime == DateTime.MinValue) request.Status.ReceiveStartTime = DateTime.Now;

                if (request.RequestType == enRequestType.reqSQLSyntaxCheck)
                {
                    ParseSQLSyntaxError(request, responseStream);
                }
                else if (request.RequestType == enRequestType.reqMETAService)
                {
                    ParseMetaService(request, responseStream);
                }
                else if (request.RequestType == enRequestType.reqDownloadFile)
                {
                    request.Status.Status = "Downloading";
                    if (request.DownloadStream != null)
                    {
                        byte[] buffer = new byte[1024 * 8];

                        int count;
                        long receivedBytes = 0;
                        long totalBytes = request.Status.ReceiveBytes;

                        // Progress is a whole percentage of ContentLength, and an event fires only
                        // when it rises. For example, 4096 of 16384 bytes gives 25, and further
                        // chunks that stay at 25 raise nothing.
                        while ((count = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            request.DownloadStream.Write(buffer, 0, count);
                            receivedBytes += count;
                            int progress = (int)((receivedBytes / (double)totalBytes) * 100);
                            if (request.Status.Progress < progress)
                            {
                                request.Status.Progress = progress;
                                OnStatusChanged(this,request.Status);
                            }
                        }
                    }
                }
                else
                {
                    Stream dataStream = null;
                    // Only the lowest bit of StreamOption is tested; any other bits leave the
                    // reply to be read straight from the network stream.
                    if (0 < (StreamOption & 1))
                    {
                        //서버에서 데이터를 받아 파일로 저장한다(StreamToFile = 1)
                        string fileName = string.Empty;
                        // A unique key per reply keeps concurrent responses from sharing one temp
                        // file.
                        if ( !string.IsNullOrEmpty(WorkPath) ) fileName = Path.Combine(WorkPath, string.Format("{0}.tmp",MTXEncoder.GetUniqueKey("MTX")));
                        else fileName = Path.Combine(Path.GetTempPath(), string.Format("{0}.tmp", MTXEncoder.GetUniqueKey("MTX")));

                        try
                        {
                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, string.Format("datafile create {0}", fileName));
                            dataStream = new FileStream(fileName, FileMode.OpenOrCreate);

                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, string.Format("ReadToEnd start {0}", fileName));
                            // The whole reply is copied into the file first, so the receive time
                            // and size below measure the transfer alone, apart from table
                            // building.
                            request.Stream.ReadToEnd(responseStream, dataStream);

                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, string.Format("ReadToEnd end {0}", fileName));
                            request.Status.ReceiveEndTime     = DateTime.Now;
                            request.Status.ReceiveBytes       = dataStream.Length;

                            // The write left the position at the end; without rewinding, Read
                            // would find no data.
                            dataStream.Seek(0, SeekOrigin.Begin);
                            request.Status.DataTableCreateStartTime = DateTime.Now;

                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, string.Format("Stream.Read Start {0}", fileName));
                            request.Stream.Read(ref dataStream);

                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, string.Format("Stream.Read end {0}", fileName));
                            request.Status.DataTableCreateEndTime = DateTime.Now;
                        }
                        catch (Exception e)
                        {
                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString() + "\n" + e.StackTrace);
                            // The error is logged here and rethrown to the outer catches, which
                            // set the Status. The finally block still closes and deletes the temp
                            // file.
                            throw e;
                        }
                        finally
                        {
                            if (dataStream != null)
                            {
                                dataStream.Close();
                                dataStream.Dispose();
                            }
                            if (File.Exists(fileName)) File.Delete(fileName);
                        }
                    }
                    else
                    {
                        // A plain post is read as text into ResponseData, so ReceiveBytes holds a
                        // character count here rather than a byte count.
                        if (request.RequestType == enRequestType.reqPost)
                        {
                            StreamReader sr = new StreamReader(webResponse.GetResponseStream());
                            request.ResponseData = sr.ReadToEnd();
                            webResponse.Close();
                            request.Status.ReceiveBytes = request.ResponseData.Length;
                        }
                        else
                            request.Status.ReceiveBytes = request.Stream.Read(ref responseStream);
                        request.Status.ReceiveEndTime = DateTime.Now;
                    }
                }
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("response read end\n"));
                responseStream.Close();
                webResponse.Close();

                // Only exports are post-processed. A buffer error turns the stream result into the
                // error text; otherwise the result becomes a resource number, e.g. result 42
                // yields "resourceno=42&flag=10".
                switch (request.RequestType)
                {
                    case enRequestType.reqOpen: break;
                    case enRequestType.reqExecute: break;
                    case enRequestType.reqExport: 
                        if (request.Stream.IsBufferError()) {
                            request.Status.Code = enErrorCode.errExecuteFail;
                            request.Status.ErrorMessage = request.Stream.GetResult();
                        }
                        else
                            request.ResponseData = string.Format("resourceno={0}&flag=10", request.Stream.GetResult());
                        break;
                }
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("response start\n"));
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
                // Security exceptions get a message pointing at the cross-domain policy files the
                // client checks before a cross-site call.
                request.Status.ErrorMessage = "SecurityException !! \nPlease check the configuration file under the authority of. \n   http://yourdomain:port/clientaccesspolicy.xml \n   http://yourdomain:port/crossdomain.xml \n" + e.Message;
            }
            catch (Exception e)
            {
                request.Status.Code = enErrorCode.errHttpReadData;
                request.Status.ErrorMessage = e.ToString();
            }
            finally
            {
                // A reply that fails to parse still gives its connection back.
                if (webResponse != null) webResponse.Close();
            }

            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, DateTime.Now.ToString("mm:ss:ffff") + " ,Response Read Completed!! ");
            try
            {
                // Login replies raise the session event with a fresh RequestArgs built from
                // MetaColInfo, not the request that was sent.
                if (request.RequestType == enRequestType.reqLogin)
                {
                    RequestArgs tmp = new RequestArgs(MetaColInfo);
                    tmp.RequestType = enRequestType.reqLogin;
                    RaiseGetSessionComplete(this, tmp);
                }
                else
                {
                    if (request.RequestType == enRequestType.reqDownloadFile)
                    {
                        // Completed downloads are marked before the event, so handlers see the
                        // final state.
                        request.Status.Status = "DownloadCompleted";
                    }
                    OnExecuteCompleted(this, request);
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown by event handlers are only logged, so a failing listener
                // cannot escape this callback.
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
            }
        }

        /// <summary>
        /// Both Execute overloads pass straight through to the base class; the reply still comes
        /// back through ResponseReady above.
        /// </summary>
        public override IAsyncResult Execute(string connID, string sqlText, object tag, long maxRecordCount, enCacheOption cacheOption = enCacheOption.caNone, enDBType dbType = enDBType.DBOracle)
        {
            return base.Execute(connID, sqlText, tag, maxRecordCount, cacheOption, dbType);
        }

        public override IAsyncResult Execute(string connID, string sqlText, object tag, long pageSize, long currentPage, enCacheOption cacheOption = enCacheOption.caNone, enDBType dbType = enDBType.DBOracle)
        {
            return base.Execute(connID, sqlText, tag, pageSize, currentPage, cacheOption, dbType);
        }

        public override IAsyncResult ExportFile(string connID, string sqlText, object tag, string fileName, enCacheOption cacheOption = enCacheOption.caNone, object template = null)
        {
            // Close runs first, before the export request is built and sent.
            Close();
            // The export request carries the current session, user, delimiter, encoding and debug
            // settings, plus the caller's template.
            ExecuteArg eArg = new ExecuteArg(ServerURL);
            eArg.ConnectionCode = connID;
            eArg.SQLText = sqlText;
            eArg.UserCode = UserCode;
            eArg.FileName = fileName;
            eArg.SID = SID;
            eArg.Others = Others;
            eArg.Template = template;
            eArg.RowDelimiter = RowDelimiter;
            eArg.ColDelimiter = ColDelimiter;
            eArg.TextEncoding = TextEncoding;
            eArg.IsDebugMode = IsDebugMode;
            eArg.NewSqlType = NewSqlType;
            List<PostParamArg> prmData = new List<PostParamArg>();
            // attr1 carries a hash of the connection ID and SQL text, computed by
            // DataSourceBase.GetQueryHashCode.
            prmData.Add(new PostParamArg("attr1", DataSourceBase.GetQueryHashCode(connID, sqlText)));

            string parameterContent = eArg.MakePostData(prmData);
            // The reply is handled by the reqExport case in ResponseReady, which turns the stream
            // result into ResponseData.
            return this.BeginPost(ServerURL, parameterContent, enRequestType.reqExport, tag, "application/x-www-form-urlencoded");
        }

        protected override void _webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            RequestArgs request = null;
            // This flag marks that OnExecuteCompleted has already been reached, so an exception
            // thrown from inside that call does not report the same request a second time.
            bool completed = false;
            try
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("_webClient_OpenReadCompleted {0}", e.Error));
                request = e.UserState as RequestArgs;
                // A transport error is recorded on the Status, and the request is still completed
                // below.
                if (e.Error != null)
                {
                    request.Status.Code = enErrorCode.errHttpReadData;
                    request.Status.ErrorMessage = e.Error.Message;
                }
                else
                {
                    MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("_webClient_OpenReadCompleted download stream {0}", request.DownloadStream));
                    // With a download stream, the body is copied through unchanged; otherwise it
                    // goes to the request's stream for unzipping.
                    if (request.DownloadStream != null)
                    {
                        byte[] buffer = new byte[1024 * 8];
                        int count;
                        while ((count = e.Result.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            request.DownloadStream.Write(buffer, 0, count);
                        }
                    }
                    else
                        request.Stream.UnzipStream(e.Result);
                }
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
            IAsyncResult retIasync = null;
            string module = "";
            module = GetModuleCodeFromModuleType(moduleType);
             
            // Only the agent path builds the post itself; otherwise the base class handles logging
            // and its result is returned.
            if (IsAgentMaf)
            {
                string postdata;
                // Each value is SEED-encrypted by MTXEncoder and then URL-encoded, because the
                // encrypted text can hold characters that are not allowed in form data.
                postdata = string.Format("UID={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));
                postdata += string.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, module)));
                postdata += string.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)logType).ToString())));
                postdata += string.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));
                // The optional attributes are sent only when non-empty, so the server may receive
                // none, some or all of attr1 to attr3.
                if (!string.IsNullOrEmpty(logAttribute1)) postdata += string.Format("&attr1={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, logAttribute1)));
                if (!string.IsNullOrEmpty(logAttribute2)) postdata += string.Format("&attr2={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, logAttribute2)));
                if (!string.IsNullOrEmpty(logAttribute3)) postdata += string.Format("&attr3={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, logAttribute3)));
                postdata += "&logOnly=true";

                // The post goes out with a null tag, and in this branch the method returns null.
                IAsyncResult result = this.BeginPost(ServerURL, postdata, enRequestType.reqSendRepositoryLog, null, "application/x-www-form-urlencoded");
            }
            else
            {
                retIasync = base.SendRepositoryLog(moduleType, logType, logAttribute1, logAttribute2, logAttribute3);    
            }
            

            return retIasync;
        }

        /// <summary>
        /// 바이너리 스트림으로 SQL SYNTAX 체크 결과를 수신했을 때 처리
        /// </summary>
        private void ParseSQLSyntaxError(RequestArgs request, Stream stream)
        {
            try
            {
                // The whole body is read as text; a reply without the "<@s@>" marker leaves an
                // empty SyntaxErrorArgs on the request.
                StreamReader sr = new StreamReader(stream);
                string resultData = sr.ReadToEnd().Trim();
                request.SyntaxError = new SyntaxErrorArgs();
                int index = resultData.IndexOf("<@s@>");
                if (0 <= index)
                {
                    // For example, "<@s@>(3,12) ORA-x" gives the marker at 0, "(" at 5 and ")" at
                    // 10. The text between them is "3,12", so Row is 3, Column is 12, and the
                    // message is " ORA-x".
                    int tmpindex = index + 5;
                    index = resultData.IndexOf("(", tmpindex);
                    // The ")" search starts right after the marker, not after "(", so the first
                    // ")" following the marker closes the pair.
                    int endindex = resultData.IndexOf(")", tmpindex);
                    tmpindex = index + 1;
                    string tmpData = resultData.Substring(tmpindex, endindex - tmpindex);
                    string[] tmpSplitData = tmpData.Split(',');
                    // Numbers outside the Int16 range or a missing comma throw; the catch only
                    // logs, so the fields set before the failure remain.
                    request.SyntaxError.Row = Convert.ToInt16(tmpSplitData[0]);
                    request.SyntaxError.Column = Convert.ToInt16(tmpSplitData[1]);
                    request.SyntaxError.ErrorMessage = resultData.Substring(endindex + 1);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, string.Format("ParseSQLSyntaxError exception {0}", e.ToString()));
            }
        }

        /// <summary>
        /// 슈퍼 META 서비스 결과를 파싱.
        /// 이후의 로직이 Data Source 종류와 상관없이 모두 동일하기 때문에
        /// 구 버전과의 관계에 대해 다소 어색하게 보일 수 있음.
        /// 구버전의 Data Source 에서는 ParseSQLSyntaxError, ParseMetaService 가 필요없지만
        /// 여기에서는 Syntax Check 와 Meta 서비스 결과를 처리하는 로직이 
        /// 공통분모로 들어가 있고 Data Source 에 따라 파싱이 다른 경우만
        /// ParseSQLSyntaxError, ParseMetaService 가 Override 되도록 설계.
        /// 
        /// 표본 데이터 :
        /// <string xmlns="http://tempuri.org/">
        ///     <SessionId>58F8D242E30842BB9B647E630DC2E6F0</SessionId>
        ///     <SQLText>SELECT * FROM TEST</SQLText>
        ///     <UserId>admin</UserId>
        ///     <LogPrefix>(SR_J)</LogPrefix>
        ///     <ElapsedTimeInSecs>1</ElapsedTimeInSecs>
        ///     <ErrorCode>100</ErrorCode>
        ///     <ErrorMessage>ORA-00942: 테이블 또는 뷰가 존재하지 않습니다</ErrorMessage>
        /// </string>
        /// </summary>
        private void ParseMetaService(RequestArgs request, Stream stream)
        {
            try
            {
                StreamReader sr = new StreamReader(stream);
                string resultData = sr.ReadToEnd().Trim();
                // Malformed XML throws here and ends up in the rethrow below.
                XDocument doc = XDocument.Parse(resultData);
                request.SyntaxError = new SyntaxErrorArgs();

                XElement node;

                node = GetNode(doc, "SQLText");
                if (node != null)
                    request.SyntaxError.SQLText = node.Value.ToString();

                node = GetNode(doc, "ErrorCode");
                // The numeric ErrorCode from the XML is cast directly to enErrorCode, so a code
                // such as 100 becomes the Status code even if the enum names no such member.
                if (node != null)
                    request.Status.Code = (enErrorCode)Convert.ToInt32(node.Value.ToString());

                node = GetNode(doc, "ErrorMessage");
                if (node != null)
                    request.Status.ErrorMessage = node.Value.ToString();

                // The raw XML is kept as ResponseData so callers can read fields that are not
                // parsed here.
                request.ResponseData = resultData;
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, string.Format("ParseMetaService exception {0}", e.ToString()));
                // Rethrown as a plain Exception, this reaches ResponseReady's general catch, which
                // sets errHttpReadData with this text as the message.
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// XML 문서에서 원하는 Element 를 찾아서 반환
        /// </summary>
        private XElement GetNode(XDocument doc, string name)
        {
            XElement node = null;
            try
            {
                XNamespace ns = "http://tempuri.org/";
                // Elements are matched in the tempuri.org namespace of the sample above; a name in
                // no namespace would not match.
                IEnumerable<XElement> nodes = doc.Root.Descendants(ns + name);
                // When several elements share the name, only the first in document order is
                // returned; if none match, or the document has no root, the result is null.
                if (0 < nodes.Count<XElement>())
                    node = nodes.First();
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
            }
            return node;
        }
    }
}
