/*
 * Sends requests to a web server by asynchronous HTTP POST and turns the server's reply into a
 * DataSet. Execute builds either a URL-encoded form or a multipart upload body, then hands off to
 * callbacks that write the body, read the whole response into memory and parse it. The result or
 * error leaves through OnWebExecuteCompleted on the callback thread, while OnStatusChange reports
 * progress. Pending requests are kept in mRequestList so Cancel can abort them and tell the server
 * which request to drop. The reply is a series of length-prefixed gzip blocks whose UTF-8 text
 * holds one or more tables, each as a name, a schema and delimited rows separated by marker
 * strings.
 */
using System;
using System.IO;
using System.Net;
using System.Data;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using iCANVAS.Common;
using System.Collections.Generic;
using System.Text;

namespace iCANVAS.Module.WebService
{
    public class WebConnector
    {
        /// <summary>
        /// Markers that split the decoded reply: text before CONST_END_TABLE is the table name,
        /// text before CONST_END_SCHEMA is the column list, and text before CONST_END_DATA is the
        /// rows.
        /// </summary>
        private const string CONST_END_TABLE = "<@TABLE@>";
        private const string CONST_END_SCHEMA = "<@SCHEMA@>";
        private const string CONST_END_DATA = "<@DATA@>";
        /// <summary>
        /// CONST_NULL marks a null field. Each row ends with CONST_ROW_DELIMETER, and fields, like
        /// schema entries, are separated by CONST_COL_DELIMETER.
        /// </summary>
        private const string CONST_NULL = "「N」";
        private const string CONST_ROW_DELIMETER = "「ⓡ」";
        private const string CONST_COL_DELIMETER = "「ⓒ」";
        /// <summary>
        /// Any text after this flag in the decoded data is taken as a server error message.
        /// </summary>
        private const string CONST_ERR_FLAG = "<@e@>";


        /// <summary>
        /// Chunk size for every stream copy in this class.
        /// </summary>
        private const int CONST_BUFF_SIZE = 1024;


        /// <summary>
        /// Requests started by Execute that are still awaiting an answer. Entries leave when their
        /// response arrives, when writing a form body fails, or when Cancel replaces the list.
        /// </summary>
        private List<WebConnectorArgs> mRequestList;

        public WebConnector()
        {
            this.mRequestList = new List<WebConnectorArgs>();
        }
        ~WebConnector()
        {
            mRequestList = null;
        }

        /// <summary>
        /// For each pending request, sends a separate POST with SID #009 and the pending request's
        /// HashCode, then marks the original as canceled and aborts it. The #009 requests are not
        /// added to the list, their responses are discarded by BeginExecuteGetResponse, and their
        /// failures are not reported. Canceled also keeps NotifyExecuteCompleted from raising the
        /// event for the aborted request.
        /// </summary>
        public void Cancel()
        {
            if (mRequestList != null)
            {
                try
                {
                    WebConnectorArgs callArg = null;
                    foreach (WebConnectorArgs asyncArg in mRequestList)
                    {
                        try
                        {
                            callArg = new WebConnectorArgs();
                            callArg.Request = (HttpWebRequest)WebRequest.Create(asyncArg.ConnectURL);
                            callArg.Request.Method = "POST";
                            callArg.Request.ContentType = "application/x-www-form-urlencoded";
                            callArg.Request.UserAgent = "Mozilla/4.0(MatrixCore 6.0)";
                            callArg.Request.Referer = asyncArg.ConnectURL;
                            callArg.Tag = null;
                            callArg.Success = true;
                            callArg.SID = "#009";
                            callArg.Message = string.Empty;
                            callArg.ConnectURL = asyncArg.ConnectURL;
                            callArg.HashCode = Utility.GetUniqueKey("H");
                            // The notice gets its own HashCode but posts the pending request's, so
                            // the server sees which call to stop.
                            callArg.PostData = string.Format("SID={0}&hashcode={1}", callArg.SID, asyncArg.HashCode);
                            IAsyncResult callResult = callArg.Request.BeginGetRequestStream(new AsyncCallback(this.BeginRequest), callArg);
                        }
                        catch (Exception ex)
                        {
                            LogManager.WriteLog("WebConnectorArgs.Cancel", ex);

                        }
                        asyncArg.Success = false;
                        asyncArg.Message = "Canceld.";
                        asyncArg.DataSet = null;
                        asyncArg.Canceled = true;
                        try { asyncArg.Request.Abort(); }
                        catch { }
                    }
                    this.mRequestList = new List<WebConnectorArgs>();
                }
                catch { }
            }
        }


        /// <summary>
        /// 웹서버로 요청을 실행한다.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="packet"></param>
        /// <param name="enc"></param>
        /// <param name="tag"></param>
        public IAsyncResult Execute(string url, TransPacket packet, bool enc, object tag)
        {
            // Returns the handle of the first async step, or null when setup throws; the parsed
            // result arrives later through OnWebExecuteCompleted, not through this handle. The
            // request is added to mRequestList before any network call so that Cancel can reach
            // it.
            try
            {
                LogManager.WriteLog("WebConnector Execute Start", url);
                NotifyStatusChange("Service call", "wait for response");

                WebConnectorArgs callArg = new WebConnectorArgs();
                callArg.Request = (HttpWebRequest)WebRequest.Create(url);
                callArg.Request.Method = "POST";
                callArg.Request.ContentType = "application/x-www-form-urlencoded";
                callArg.Request.UserAgent = "Mozilla/4.0(MatrixCore 6.0)";
                callArg.Request.Referer = url;
                callArg.Tag = tag;
                callArg.Success = true;
                callArg.Message = string.Empty;
                callArg.Encrypted = enc;
                callArg.ConnectURL = url;
                // A fresh H-prefixed key is made for each call; Cancel sends it back to the server
                // to name this request.
                callArg.HashCode = Utility.GetUniqueKey("H");
                mRequestList.Add(callArg);

                IAsyncResult callResult = null;
                if (packet.IsUpload)
                {
                    // A GUID-based boundary is very unlikely to occur inside the packet bytes.
                    // _boundary opens each part, and _footer is the closing delimiter with the two
                    // trailing dashes.
                    string boundary = "----------CORE-" + Guid.NewGuid().ToString().ToUpper().Replace("-", "") + "-";
                    string _c_boundary = boundary + "\r\n";
                    byte[] _boundary = Encoding.UTF8.GetBytes("--" + _c_boundary);
                    byte[] _footer = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");

                    //MIME 방식으로 전송
                    callArg.Request.ContentType = "multipart/form-data; boundary=" + boundary;

                    //Upload 시 암호화하지 않는다.
                    callArg.Encrypted = false;

                    Dictionary<string, string> postlist = new Dictionary<string, string>();
                    postlist.Add("SID", callArg.SID);
                    // ENC still carries the caller's flag, although the upload body itself is sent
                    // unencrypted.
                    postlist.Add("ENC", enc.ToString());
                    postlist.Add("EXT", callArg.EXT);
                    postlist.Add("OUT", "0");
                    postlist.Add("hashcode", callArg.HashCode);

                    makeUploadStream(callArg, packet, postlist, _boundary, _footer);

                    //업로드 스트림을 서버로 보낸다.
                    callArg.Request.ContentLength = callArg.UploadStream.Length;
                    // ContentLength is taken from the fully built body, since it must be set
                    // before the request stream is opened.
                    callResult = callArg.Request.BeginGetRequestStream(new AsyncCallback(this.BeginUploadFileRequestStream), callArg);
                }
                else
                {
                    callArg.SID = "";
                    callArg.EXT = "";
                    string postpacket = packet.getPacketString();
                    // Encryption comes before URL encoding so the encrypted text's characters are
                    // escaped for the form body.
                    if (callArg.Encrypted) postpacket = Utility.getEncrypt(postpacket).Trim();
                    postpacket = Utility.getUrlEncode(postpacket);
                    // ENC is written from the bool as True or False, and OUT is always 0 on this
                    // path.
                    callArg.PostData = string.Format("SID={0}&ENC={1}&EXT={2}&PACKET={3}&OUT=0&hashcode={4}", callArg.SID, enc, callArg.EXT, postpacket, callArg.HashCode);
                    callResult = callArg.Request.BeginGetRequestStream(new AsyncCallback(this.BeginRequest), callArg);
                }
                return callResult;
            }
            catch (Exception e)
            {
                LogManager.WriteLog("WebConnector.Execute", e);
                return null;
            }
        }

        /// <summary>
        /// Second step of an upload: copies the prepared multipart body into the request stream in
        /// CONST_BUFF_SIZE chunks, closes the stream to finish the body, then waits for the
        /// response. A failure is reported straight through NotifyExecuteCompleted with an Upload
        /// fail message.
        /// </summary>
        private void BeginUploadFileRequestStream(IAsyncResult asyncResult)
        {
            WebConnectorArgs asyncArg = asyncResult.AsyncState as WebConnectorArgs;
            try
            {
                Stream requestStream = asyncArg.Request.EndGetRequestStream(asyncResult);

                // Copy the upload data to the request stream.
                byte[] buffer = new byte[CONST_BUFF_SIZE];
                // Rewind, because makeUploadStream leaves the position at the end of the body.
                asyncArg.UploadStream.Seek(0, SeekOrigin.Begin);
                IAsyncResult callResult;
                while (true)
                {
                    int bytesRead = asyncArg.UploadStream.Read(buffer, 0, CONST_BUFF_SIZE);
                    if (bytesRead < 1)
                    {
                        break;
                    }
                    requestStream.Write(buffer, 0, bytesRead);
                }
                asyncArg.UploadStream.Close();
                asyncArg.UploadStream.Flush();
                requestStream.Close();
                asyncArg.UploadStream.Close();
                asyncArg.UploadStream = null;
                callResult = asyncArg.Request.BeginGetResponse(new AsyncCallback(this.BeginExecuteGetResponse), asyncArg);
            }
            catch (Exception ex)
            {
                asyncArg.Success = false;
                asyncArg.Message = "Upload fail !! " + ex.Message;
                this.NotifyExecuteCompleted(asyncArg);
            }
        }

        /// <summary>
        /// Builds the whole multipart body in memory. Each form field becomes a part of boundary,
        /// Content-Disposition header, blank line, value and CRLF. Then comes a file part named
        /// file with filename 0 and octet-stream type holding the packet bytes, and finally the
        /// footer. For two fields the layout is boundary, field1, boundary, field2, boundary, file
        /// headers, blank line, packet, CRLF, footer.
        /// </summary>
        private void makeUploadStream(WebConnectorArgs args, TransPacket packet, Dictionary<string, string> postList, byte[] boundary, byte[] _footer)
        {
            args.UploadStream = new MemoryStream();

            UTF8Encoding enc = new UTF8Encoding();
            string Format = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            string content = "";
            byte[] buffer;

            foreach (string key in postList.Keys)
            {
                content = string.Format(Format, key, postList[key]);
                buffer = enc.GetBytes(content);
                args.UploadStream.Write(boundary, 0, boundary.Length);
                args.UploadStream.Write(buffer, 0, buffer.Length);
            }


            content = "Content-Disposition: form-data; name=\"file\"; filename=\"0\"\r\n";
            buffer = enc.GetBytes(content);
            args.UploadStream.Write(boundary, 0, boundary.Length);
            args.UploadStream.Write(buffer, 0, buffer.Length);

            content = "Content-Type: application/octet-stream\r\n";
            buffer = enc.GetBytes(content);
            args.UploadStream.Write(buffer, 0, buffer.Length);


            // This CRLF is the blank line that ends the file part's headers.
            byte[] newLine = Encoding.UTF8.GetBytes("\r\n");
            args.UploadStream.Write(newLine, 0, newLine.Length);

            // A packet that fails to write is left out rather than sent truncated.
            long packetStart = args.UploadStream.Position;
            if (!packet.WriteStream(args.UploadStream)) args.UploadStream.SetLength(packetStart);

            // The closing delimiter has to begin on its own line, hence the CRLF after the packet
            // bytes.
            args.UploadStream.Write(newLine, 0, newLine.Length);
            args.UploadStream.Write(_footer, 0, _footer.Length);
        }

        /// <summary>
        /// Second step of a form request: writes PostData to the request stream and starts waiting
        /// for the response. StreamWriter uses its default UTF-8 encoding, and closing it also
        /// closes the request stream, which ends the body.
        /// </summary>
        private void BeginRequest(IAsyncResult asyncResult)
        {
            WebConnectorArgs callArg = asyncResult.AsyncState as WebConnectorArgs;
            try
            {
                Stream requestStream = callArg.Request.EndGetRequestStream(asyncResult);
                StreamWriter sw = new StreamWriter(requestStream);
                sw.Write(callArg.PostData);
                sw.Flush();
                sw.Close();
                IAsyncResult asyncResult2 = callArg.Request.BeginGetResponse(new AsyncCallback(this.BeginExecuteGetResponse), callArg);
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("WebConnector.BeginRequest", ex);
                mRequestList.Remove(callArg);
                callArg.Success = false;
                callArg.Message = ex.Message;
                callArg.DataSet = null;
                // A failed #009 cancel notice is not reported, since no caller waits for it.
                if (callArg.SID != "#009") this.NotifyExecuteCompleted(callArg);
            }
        }


        /// <summary>
        /// 웹 페이지를 실행한다.
        /// </summary>
        /// <param name="asyncResult"></param>
        protected virtual void BeginExecuteGetResponse(IAsyncResult asyncResult)
        {
            // Last step for every request: ends the response, drops the request from mRequestList,
            // copies the whole body into memory, parses it into callArg.DataSet and raises the
            // completed event. Responses to #009 notices or to canceled requests are closed
            // without any notification.
            WebConnectorArgs callArg = null;
            try
            {
                callArg = asyncResult.AsyncState as WebConnectorArgs;
                HttpWebResponse webResponse = (HttpWebResponse)callArg.Request.EndGetResponse(asyncResult);
                mRequestList.Remove(callArg);

                if (callArg.SID == "#009" || callArg.Canceled)
                {
                    webResponse.Close();
                    return;
                }

                if (webResponse.StatusCode != HttpStatusCode.OK)
                {
                    callArg.Success = false;
                    callArg.Message = "HTTP Error ::" + Enum.GetName(typeof(HttpStatusCode), webResponse.StatusCode);
                    callArg.DataSet = null;
                    this.NotifyExecuteCompleted(callArg);
                    return;
                }



                // Buffering the whole body gives a seekable stream with a known Length, which
                // ReadNextStreamBlock needs to compare each block size with the bytes left.
                Stream networkStream = webResponse.GetResponseStream();
                Stream responseStream = new MemoryStream();
                byte[] copyBuffer = new byte[CONST_BUFF_SIZE];
                int copyLen;
                while ((copyLen = networkStream.Read(copyBuffer, 0, CONST_BUFF_SIZE)) > 0)
                {
                    responseStream.Write(copyBuffer, 0, copyLen);
                }
                networkStream.Close();
                if (responseStream.Length == 0)
                {
                    // An empty body counts as an error; the general catch below turns it into
                    // Success false with the exception text.
                    throw new Exception("Bad response(Size is zero)");
                }

                responseStream.Seek(0, SeekOrigin.Begin);
                // ReadResponseDataSet records parse errors in callArg instead of throwing, so the
                // completed event is raised for those as well.
                this.ReadResponseDataSet(responseStream, callArg);

                responseStream.Close();
                webResponse.Close();
                this.NotifyExecuteCompleted(callArg);
            }
            catch (WebException ex)
            {
                // EndGetResponse also reports many HTTP error statuses as WebException, so this
                // path covers them. Status and URL are added inside their own try because Response
                // can be null, for example when the server was never reached.
                callArg.Success = false;
                string message = "Server error!!";
                try
                {
                    message += "\nStatus:" + ex.Status.ToString();
                    message += "\nURL:" + ex.Response.ResponseUri.ToString();
                }
                catch { }
                message += "\n" + ex.Message;
                callArg.Message = message;
                callArg.DataSet = null;
                this.NotifyExecuteCompleted(callArg);
            }
            catch (Exception ex)
            {
                callArg.Success = false;
                callArg.Message = ex.ToString();
                callArg.DataSet = null;
                this.NotifyExecuteCompleted(callArg);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Fills buffer with up to blockSize bytes, calling Read again after short reads, and stops
        /// early only at the end of the stream. It returns the count actually read, so callers
        /// compare it with blockSize.
        /// </summary>
        private int ReadStream(Stream stream, ref byte[] buffer, int blockSize)
        {
            int readLength = 0;
            int totalRead = 0;
            while (true)
            {
                readLength = stream.Read(buffer, totalRead, blockSize - totalRead);
                totalRead += readLength;
                if (readLength <= 0 || blockSize <= totalRead)
                {
                    break;
                }
            }
            return totalRead;
        }

        /// <summary>
        /// Reads the 4-byte length that comes before each block and decodes it with BitConverter,
        /// in the machine's byte order. Fewer than 4 bytes left returns -1, which
        /// ReadNextStreamBlock treats as the end of the data. For example, bytes 00 01 00 00 give
        /// 256 on a little-endian machine.
        /// </summary>
        private int getNextBlockSize(Stream stream)
        {
            byte[] readLength = new byte[4];
            int readLen = ReadStream(stream, ref readLength, 4);
            if (readLen != 4) return -1;
            else return BitConverter.ToInt32(readLength, 0);
        }


        private bool IsLeadByte(byte b)
        {
            return (b >= 0x80);
        }

        /// <summary>
        /// Reads one length-prefixed block, gunzips it and returns its text as UTF-8. A size below
        /// 1 sets isEnd and returns an empty string. A size larger than the bytes left throws, so a
        /// truncated reply fails instead of being partly decoded. A block's text may stop mid-row,
        /// which createDataTable handles by buffering.
        /// </summary>
        private string ReadNextStreamBlock(Stream stream, ref bool isEnd)
        {
            isEnd = false;
            int nextBlockSize = this.getNextBlockSize(stream);
            if (nextBlockSize < 1)
            {
                isEnd = true;
                return "";
            }
            else
            {
                if (nextBlockSize > stream.Length - stream.Position)
                {
                    throw new Exception("Server page error!!\n (Invalid response)");
                }

                byte[] cBuffet = new byte[nextBlockSize];
                int readLen = ReadStream(stream, ref cBuffet, nextBlockSize);
                using (MemoryStream mStream = new MemoryStream(cBuffet, 0, nextBlockSize))
                {
                    using (ICSharpCode.SharpZipLib.GZip.GZipInputStream zipStream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(mStream))
                    {
                        // The decompressed size is not known in advance, so the output is
                        // collected in a MemoryStream and counted.
                        int totalBufferSize = 0;
                        int bufferSize = 0;
                        byte[] buffer = new byte[CONST_BUFF_SIZE];

                        using (Stream mResponseStream = new MemoryStream())
                        {
                            while (true)
                            {
                                bufferSize = zipStream.Read(buffer, 0, CONST_BUFF_SIZE);
                                if (bufferSize <= 0)
                                {
                                    break;
                                }
                                mResponseStream.Write(buffer, 0, bufferSize);
                                totalBufferSize += bufferSize;
                            }

                            byte[] res = new byte[totalBufferSize];
                            mResponseStream.Seek(0, SeekOrigin.Begin);
                            readLen = ReadStream(mResponseStream, ref res, totalBufferSize);

                            zipStream.Flush();
                            zipStream.Dispose();
                            return Encoding.UTF8.GetString(res, 0, totalBufferSize);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses one table from data, pulling more blocks from the stream into data whenever a
        /// marker is not yet present. The first loop finds CONST_END_SCHEMA, takes an optional
        /// table name before CONST_END_TABLE, and builds columns from name|type entries, where N
        /// gives double and any other type gives string. The second loop consumes complete rows up
        /// to CONST_END_DATA and puts any partial row back at the front of data. Text after the
        /// data marker stays in data for the next table; null means the stream ended with nothing
        /// left.
        /// </summary>
        private System.Data.DataTable createDataTable(Stream stream, ref string data, ref bool readAll)
        {
            // A fixed '.' decimal separator makes numbers parse the same way on any machine
            // culture; the plain Convert call below is the fallback.
            System.Globalization.NumberFormatInfo nInfo = new System.Globalization.NumberFormatInfo();
            nInfo.NumberDecimalSeparator = ".";
            nInfo.NumberGroupSeparator = ",";

            System.Data.DataTable retVal = new System.Data.DataTable();


            int pos = -1;
            int pose = -1;
            int cur = 0;
            int rows = 0;
            string rtnString = "";
            while (true)
            {
                pos = data.IndexOf(CONST_END_SCHEMA);
                // Another block is read only while the stream has more and the marker is still
                // missing, and the error flag is checked after each read.
                if (!readAll && pos < 0)
                {
                    data += this.ReadNextStreamBlock(stream, ref readAll);
                    if (readAll && string.IsNullOrEmpty(data)) return null;
                    pose = data.IndexOf(CONST_ERR_FLAG);
                    if (pose >= 0) throw new ServerException(data.Substring(pose + CONST_ERR_FLAG.Length));
                }
                else
                {
                    // cur counts passes made without reading. Once the stream has ended, a second
                    // such pass that still lacks the schema marker throws Schema Not found instead
                    // of looping forever.
                    cur++;
                }
                if (pos < 0) pos = data.IndexOf(CONST_END_SCHEMA);
                if (pos >= 0)
                {
                    rtnString = data.Substring(0, pos);
                    data = data.Substring(pos + CONST_END_SCHEMA.Length);
                    pos = rtnString.IndexOf(CONST_END_TABLE);
                    if (pos >= 0)
                    {
                        retVal.TableName = rtnString.Substring(0, pos);
                        rtnString = rtnString.Substring(pos + CONST_END_TABLE.Length);
                    }

                    // For example, ID|N and NAME|S between column delimiters give a double column
                    // ID and a string column NAME; entries without both parts are skipped.
                    string[] column = rtnString.Split(new string[] { CONST_COL_DELIMETER }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string col in column)
                    {
                        string[] items = col.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        if (items.Length < 2) continue;
                        switch (items[1])
                        {
                            case "N":
                                retVal.Columns.Add(items[0], typeof(double));
                                break;
                            case "S":
                            case "D":
                            default:
                                retVal.Columns.Add(items[0], typeof(string));
                                break;
                        }
                    }
                    break;
                }
                else
                {
                    if (cur > 1) throw new ServerException("Schema Not found");
                }
            }
            retVal.BeginLoadData();
            rtnString = string.Empty;
            bool isbreak = false;

            while (true)
            {
                pos = data.IndexOf(CONST_END_DATA);
                if (!readAll && pos < 0)
                {
                    data += this.ReadNextStreamBlock(stream, ref readAll);
                    if (readAll && string.IsNullOrEmpty(data)) return null;
                    pose = data.IndexOf(CONST_ERR_FLAG);
                    if (pose >= 0) throw new ServerException(data.Substring(pose + CONST_ERR_FLAG.Length));
                }
                if (pos < 0) pos = data.IndexOf(CONST_END_DATA);
                if (pos >= 0)
                {
                    rtnString = data.Substring(0, pos);
                    data = data.Substring(pos + CONST_END_DATA.Length);
                    isbreak = true;
                }
                else
                {
                    // Every block has been read yet the data marker is still missing, so the reply
                    // was cut short.
                    if (readAll)
                    {
                        throw new ServerException("End Of File Not found");
                    }

                    // Without the marker, all buffered text goes to the row parser, and whatever
                    // it cannot finish is restored below.
                    rtnString = data;
                    data = "";
                }

                //Data를 입력한다.
                while (true)
                {
                    pos = rtnString.IndexOf(CONST_ROW_DELIMETER);
                    if (pos >= 0)
                    {

                        string readLine = rtnString.Substring(0, pos);
                        rtnString = rtnString.Substring(pos + CONST_ROW_DELIMETER.Length);

                        // StringSplitOptions.None keeps empty fields, so positions line up with
                        // columns; fields past the column count are ignored.
                        string[] columnCollection = readLine.Split(new string[] { CONST_COL_DELIMETER }, StringSplitOptions.None);

                        System.Data.DataRow dRow = retVal.NewRow();
                        for (int idx = 0; idx < retVal.Columns.Count; idx++)
                        {
                            System.Data.DataColumn dCol = retVal.Columns[idx];
                            // CONST_NULL stands for a database null, while an empty field stays an
                            // empty string in a string column.
                            if (columnCollection[idx].Equals(CONST_NULL))
                            {
                                dRow[idx] = DBNull.Value;
                            }
                            else
                            {
                                if (dCol.DataType.Equals(typeof(double)))
                                {
                                    try
                                    {
                                        // Tries the '.' decimal format first and, if that throws,
                                        // the current culture's format.
                                        dRow[idx] = Convert.ToDouble(columnCollection[idx], nInfo);
                                    }
                                    catch
                                    {
                                        dRow[idx] = Convert.ToDouble(columnCollection[idx]);
                                    }
                                }
                                else
                                {
                                    dRow[idx] = columnCollection[idx];
                                }
                            }
                        }
                        retVal.Rows.Add(dRow);
                        rows++;
                        // Stops once nothing follows the last row delimiter.
                        if (rtnString.Length < 1) break;
                    }
                    else
                    {
                        break;
                    }
                }
                // Unparsed text, such as a row still missing its delimiter, goes back in front of
                // the remaining data so the next block can complete it.
                data = rtnString + data;
                // Progress is reported after each chunk with the running row count, for example
                // [T1] total 1,200 rows.
                this.NotifyStatusChange("read response data", string.Format("[{0}] total {1:N0} rows.", retVal.TableName, rows));
                if (isbreak) break;
            }
            // Ends the load mode that BeginLoadData started before the rows were added.
            retVal.EndLoadData();
            return retVal;

        }


        /// <summary>
        /// 서버로 부터 수신받은 data를 DataSet로 만든다.
        /// </summary>
        /// <param name="responseStream">Web Response Stream</param>
        /// <param name="asyncArgs">Web Request 인자</param>
        public void ReadResponseDataSet(Stream responseStream, WebConnectorArgs asyncArgs)
        {
            // Reads tables one after another, sharing data and readAll across createDataTable
            // calls so that text left after one table's data marker starts the next. A null table
            // or the end of the stream stops the loop. On error, Success becomes false and the
            // tables parsed so far stay in DataSet; server error text is passed on as is, while
            // other errors get a prefix.
            try
            {
                asyncArgs.DataSet = new System.Data.DataSet();
                string data = "";
                bool readAll = false;
                // Rewinds so the first length prefix is read from the start, wherever the caller
                // left the position.
                responseStream.Seek(0, SeekOrigin.Begin);
                while (!readAll)
                {
                    System.Data.DataTable tab = this.createDataTable(responseStream, ref data, ref readAll);
                    if (tab != null) asyncArgs.DataSet.Tables.Add(tab);
                    else break;
                }
            }
            catch (ServerException ex)
            {
                asyncArgs.Success = false;
                asyncArgs.Message = ex.Message;
            }
            catch (Exception ex)
            {
                asyncArgs.Success = false;
                asyncArgs.Message = "Create DataSet Error !!\n" + ex.Message;
            }
        }


        /// <summary>
        /// Raises OnWebExecuteCompleted unless the request was canceled or nothing is subscribed.
        /// On success every table's changes are accepted, so loaded rows read as Unchanged rather
        /// than Added. Both success and failure are logged with the request URI.
        /// </summary>
        private void NotifyExecuteCompleted(WebConnectorArgs arg)
        {
            if (arg.Canceled) return;
            if (OnWebExecuteCompleted != null)
            {
                if (arg.Success)
                {
                    if (arg.DataSet != null)
                    {
                        foreach (System.Data.DataTable dTable in arg.DataSet.Tables)
                        {
                            dTable.AcceptChanges();
                        }
                    }
                    LogManager.WriteLog("WebConnector Execute Completed", arg.Request.RequestUri.ToString());
                }
                else LogManager.WriteLog(enDebugType.Warning, "WebConnector Execute Error", arg.Request.RequestUri.ToString() + ":" + arg.Message);
                OnWebExecuteCompleted(this, arg);
            }
        }
        public event EventHandler<WebConnectorArgs> OnWebExecuteCompleted;

        /// <summary>
        /// Marks errors reported by the server or found in the reply's structure, so
        /// ReadResponseDataSet can pass their message through without a prefix.
        /// </summary>
        private class ServerException : Exception
        {
            public ServerException()
            {
            }
            public ServerException(string message)
                : base(message)
            {
            }
        }
        public event EventHandler<OnStatusChangeEventArgs> OnStatusChange;
        /// <summary>
        /// The first argument goes to Status and the second to Message, so Execute's call gives
        /// Status Service call and Message wait for response.
        /// </summary>
        private void NotifyStatusChange(string msg, string status)
        {
            if (OnStatusChange != null)
            {
                OnStatusChangeEventArgs kargs = new OnStatusChangeEventArgs();
                kargs.Message = status;
                kargs.Status = msg;
                OnStatusChange(this, kargs);
            }
        }
    }



    /// <summary>
    /// Per-request state handed through each async callback as AsyncState and finally to
    /// OnWebExecuteCompleted as the result: the request, the outcome, the parsed DataSet, the body
    /// data and the caller's Tag.
    /// </summary>
    public class WebConnectorArgs : System.EventArgs
    {
        public WebConnectorArgs()
        {
        }
        ~WebConnectorArgs()
        {
            this.Request = null;

            this.Tag = null;
            this.DataSet = null;
        }

        public HttpWebRequest Request { get; set; }
        public object Tag { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Set by Cancel, and it stops completion events for this request.
        /// </summary>
        public bool Canceled { get; set; }
        public string PostData { get; set; }
        public System.Data.DataSet DataSet { get; set; }
        public Stream UploadStream { get; set; }
        public string SID { get; set; }
        public string EXT { get; set; }
        public bool Encrypted { get; set; }
        public string ConnectURL { get; set; }
        /// <summary>
        /// Sent to the server as hashcode; Cancel's #009 notice sends it to name the request to
        /// drop.
        /// </summary>
        public string HashCode { get; set; }
    }
}
