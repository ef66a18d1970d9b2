/*
 * Reads a length-prefixed sequence of gzip-compressed blocks from a stream and turns the
 * decompressed text into table data. Read drives the loop and hands each decompressed chunk to
 * WriteBuffer. WriteBuffer first waits for the schema section and builds columns through
 * SetSchema, then parses delimited records into defaultTable, or into an ADO recordset when
 * StreamOption bit 0x04 is set. Bit 0x02 switches the record and field delimiters from the text
 * markers "<@r@>" and "<@t@>" to the characters 0x1e and 0x1f. In XML encode mode WriteBuffer
 * parses nothing, and CreateAODXMLRecord builds the table from the whole buffer once all blocks
 * have arrived.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Xml.Linq;
using IXRIRIA.ZENRELIO.Core.Util;
using ICSharpCode.SharpZipLib.GZip;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public class StreamMAF : StreamBase
    {
        /// <summary>
        /// Optional map from the column names in the schema to the names used in the table; when it
        /// has entries, every schema column name must be a key in it.
        /// </summary>
        public Dictionary<string, string> MetaColInfo;
        /// <summary>
        /// Counter for the suffixes on duplicate column names; SetSchema does not reset it, so
        /// suffixes keep rising across schemas read by one instance.
        /// </summary>
        private int _columnidx = 0;
        /// <summary>
        /// Time of the last progress event, used by Read to send at most one progress event per
        /// second.
        /// </summary>
        DateTime dtBeforeStatusTime = DateTime.Now;
        public StreamMAF() { }

        public bool IsBufferError()
        {
            bool blnIsError = false;
            if(0 < StringBuffer.ToString().IndexOf("<@e@>")) blnIsError = true;

            return blnIsError;
        }

        public string GetResult()
        {
            string strResult = "";
            try
            {
                int startPos = 0;
                if(IsBufferError()) 
                    startPos = StringBuffer.ToString().IndexOf("<@e@>") + "<@e@>".Length;
                else 
                    startPos = StringBuffer.ToString().LastIndexOf("<@s@>") + "<@s@>".Length;

                strResult = StringBuffer.ToString(startPos, StringBuffer.Length - startPos);
            }
            catch(Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
            }
            return strResult;
        }

        /// <summary>
        /// Reads key/value pairs from the Attribute elements of the header XML that Read stored. An
        /// empty header gives an empty dictionary, and a repeated key makes Dictionary.Add throw.
        /// </summary>
        public override Dictionary<string, object> GetAttributes()
        {
            Dictionary<string, object> attributes = new Dictionary<string, object>();
            if(string.IsNullOrEmpty(_streamHeader)) return attributes;

            XDocument xDoc = XDocument.Parse(_streamHeader);
            string key, value;
            foreach(XElement xelm in xDoc.Descendants("Attribute"))
            {
                key = xelm.Attribute("key").Value;
                value = xelm.Attribute("value").Value;
                attributes.Add(key, value);
            }
            return attributes;
        }

        /// <summary>
        /// Each block is a 4-byte length, read with BitConverter in the machine's byte order,
        /// followed by that many bytes of gzip data. The return value counts 4 bytes per prefix
        /// plus each declared block length. _totalBytes counts decompressed bytes and is checked
        /// against LimitBytes.
        /// </summary>
        public override long Read(ref Stream stream)
        {
            long ret = 0;
            try
            {
                long totalReadBytes = 0;
                int nReadBytes = 0;
                bool bParsingHeader = false;

                int readBytes = 0;
                int blockUnZippedSize = 0;
                int nUnzippedSize = 0;
                byte[] bufferReadSize = new byte[4];
                byte[] blockBuffer = null;
                byte[] buffer = new byte[1024];

                while(true)
                {
                    readBytes = ReadStreamBlock(ref stream, ref bufferReadSize, 4);
                    nReadBytes += readBytes;
                    totalReadBytes += readBytes;

                    // A clean end of stream at a block boundary ends the loop; a length prefix
                    // that is cut short is treated as a data error.
                    if(readBytes <= 0) break;
                    else if(readBytes != 4) throw new Exception("Data error");

                    //block size 읽기
                    blockUnZippedSize = BitConverter.ToInt32(bufferReadSize, 0);
                    if(blockUnZippedSize < 0) throw new Exception("Data error");

                    //block 읽기
                    double mul_start = 0, mul_end = 0;
                    // ReadBlockBuffer may return fewer bytes than requested if the stream ends,
                    // and the gzip reader then sees a shortened block.
                    readBytes = ReadBlockBuffer(ref stream, blockUnZippedSize, out blockBuffer);
                    nReadBytes += readBytes;
                    totalReadBytes += blockUnZippedSize;

                    MemoryStream member = new MemoryStream(blockBuffer, 0, blockBuffer.Length);
                    GZipInputStream unZipStream = new GZipInputStream(member);

                    int nSubBlockSize = 0;
                    nUnzippedSize = 0;

                    // Decompresses the block in pieces of up to 1024 bytes and passes each piece
                    // to WriteBuffer until the gzip stream reports no more data.
                    while(true)
                    {
                        try
                        {
                            readBytes = unZipStream.Read(buffer, nUnzippedSize, 1024);
                        }
                        catch(Exception e)
                        {
                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, e.ToString());
                            // bParsingHeader stays false in this method. Any decompression failure
                            // therefore stores the raw block as the UTF-8 header text that
                            // GetAttributes parses, and the inner loop ends for this block.
                            if(!bParsingHeader)
                            {
                                _streamHeader = Encoding.UTF8.GetString(blockBuffer, 0, blockBuffer.Length);
                                break;
                            }
                        }
                        _totalBytes += readBytes;
                        nSubBlockSize += readBytes;

                        if(readBytes <= 0) break;

                        // A LimitBytes of zero or less means no limit; otherwise going past it
                        // aborts the read with errLimitBytes.
                        if((0 < LimitBytes) && (LimitBytes < _totalBytes))
                        {
                            throw new MTXException(
                                enErrorCode.errLimitBytes, 
                                string.Format($"The size of the data that can be handled over the limit")
                                );
                        }

                        WriteBuffer(buffer, readBytes);

                        //send status change event.
                        try
                        {
                            TimeSpan timeSpanCompute = DateTime.Now.Subtract(dtBeforeStatusTime);
                            // Progress and cancellation are handled at most once per second. A
                            // cancel is noticed only here, and it returns 0 because ret is not yet
                            // set.
                            if(timeSpanCompute.TotalMilliseconds >= 1000)
                            {
                                if(IsCanceled) return ret;
                                double progress = ((100 * (nSubBlockSize / 13)) / blockUnZippedSize);
                                if(progress < 1) progress = 1;
                                double mul = (mul_start + ((mul_end - mul_start) / 100 * progress));
                                if(mul < 1) mul = 1;
                                if(mul_end < mul) mul = mul_end;
                                OnStatusChanged(this, new StatusEventArgs($"received :{_totalBytes:N00} bytes", Convert.ToInt32(mul)));
                                dtBeforeStatusTime = DateTime.Now;
                            }
                        }
                        catch(MTXException e)
                        {
                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
                            throw e;
                        }
                        catch(Exception e)
                        {
                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
                        }
                    }

                    _totalBytes += nUnzippedSize;
                    member.Close();
                    unZipStream.Close();
                }

                // If nothing has been decoded into text yet, the bytes still held are pushed once
                // through FlushBuffer before the final processing.
                if(string.IsNullOrEmpty(_stringBuffer.ToString()))
                {
                    if(0 < _btBuffer.Length)
                    {
                        FlushBuffer();
                    }
                }

                // In XML mode WriteBuffer only collects text, so the table is built here from the
                // complete buffer.
                if(enEncodeType.encXML == EncodeType)
                {
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, $"create ado recordset");
                    CreateAODXMLRecord();
                }

                OnStatusChanged(this, new StatusEventArgs($"received :{_totalBytes:N00} bytes", 100));

                ret = totalReadBytes;
            }
            catch(MTXException e)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
                try
                {
                    Close();
                    stream.Close();
                }
                catch
                {
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
                }
                throw e;
            }
            catch(Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
                // For any other error, if the buffer holds an error marker, the buffer is replaced
                // by the text after its first marker with any later markers removed, and the error
                // flag is set. Otherwise the exception is only logged and Read returns 0.
                if(0 <= _stringBuffer.ToString().LastIndexOf("<@e@>"))
                {
                    int pos = _stringBuffer.ToString().IndexOf("<@e@>");
                    string errStr = _stringBuffer.ToString().Substring(pos + "<@e@>".Length);

                    ClearStringBuffer();
                    _stringBuffer.Append(errStr.Replace("<@e@>", ""));
                    _isError = true;
                }
            }

            // _isError may have been set by the handler above or by WriteBuffer; either way, the
            // buffered text becomes the message of an errExecuteFail exception.
            if(_isError)
            {
                Debug.WriteLine($"Error {_stringBuffer.ToString()}\n");
                throw new MTXException(
                    enErrorCode.errExecuteFail, 
                    string.Format($"SQL error\n\n{_stringBuffer.ToString()}")
                    );
            }
            return ret;
        }

        /// <summary>
        /// Reads up to blockSize bytes in chunks of at most 81920 bytes and stops early at end of
        /// stream. For example, 200000 bytes arrive as 81920, 81920 and 36160. A blockSize of 0
        /// yields an empty buffer and returns 0.
        /// </summary>
        private int ReadBlockBuffer(ref Stream stream, int blockSize, out byte[] blockBuffer)
        {
            byte[] chunk = new byte[Math.Min(blockSize, 81920)];
            int total = 0;
            using(MemoryStream ms = new MemoryStream())
            {
                while(total < blockSize)
                {
                    int n = ReadStreamBlock(ref stream, ref chunk, Math.Min(chunk.Length, blockSize - total));
                    if(n <= 0) break;
                    ms.Write(chunk, 0, n);
                    total += n;
                }
                blockBuffer = ms.ToArray();
            }
            return total;
        }

        /// <summary>
        /// Builds defaultTable from the XML document held in the string buffer. Each AttributeType
        /// element adds a column named by its name attribute, typed double when its first child's
        /// type attribute is NUMBER and string otherwise. Each row element adds one row, and its
        /// attribute local names pick the columns. A row attribute with no matching column makes
        /// the DataTable throw, and any error is rethrown to Read.
        /// </summary>
        private void CreateAODXMLRecord()
        {
            string fieldName = string.Empty;
            string colValue = string.Empty;
            Type fieldType = null;

            try
            {
                Dictionary<string, int> columns = new Dictionary<string, int>();
                int itemCount = 0;
                NumberFormatInfo nfi = new NumberFormatInfo();
                nfi.NumberDecimalSeparator = ".";
                nfi.NumberGroupSeparator = ",";

                StatusEventArgs e = new StatusEventArgs("", 0);

                XDocument xDoc = XDocument.Parse(_stringBuffer.ToString());

                base.SetSchema("");
                defaultTable.Columns.Clear();

                //Create Column
                var xExster = from data in xDoc.Descendants()
                              where data.Name.LocalName == "AttributeType"
                              select data;

                foreach(var item in xExster)
                {
                    fieldName = item.Attribute("{urn:schemas-microsoft-com:rowset}name")?.Value;
                    colValue = item.Attribute("name").Value;

                    switch((item.FirstNode as XElement).Attribute("{uuid:C2F41010-65B3-11d1-A29F-00AA00C14882}type").Value)
                    {
                        case "CHAR":
                        case "STRING":
                            fieldType = typeof(string);
                            break;

                        case "NUMBER":
                            fieldType = typeof(double);
                            break;

                        default:
                            fieldType = typeof(string);
                            break;
                    }
                    columns.Add(colValue, columns.Count);
                    defaultTable.Columns.Add(colValue, fieldType);
                }

                //Bindng Records
                var datas = from data in xDoc.Descendants()
                            where data.Name.LocalName == "row"
                            select data;

                foreach(var item in datas)
                {
                    var row = defaultTable.NewRow();
                    foreach(var attr in item.Attributes())
                    {
                        row[attr.Name.LocalName] = attr.Value;
                    }
                    defaultTable.Rows.Add(row);
                    itemCount = defaultTable.Rows.Count;
                    e.Status = $"Binding {itemCount} Records";
                }
            }
            catch(Exception e) { throw e; }
        }

        /// <summary>
        /// Strips trailing spaces one at a time, but a value made only of spaces is cut down to one
        /// space: "ab  " gives "ab" and "   " gives " ".
        /// </summary>
        private string RTrim(string value)
        {
            if(string.IsNullOrEmpty(value)) return value;

            for(; value.Substring(value.Length - 1, 1) == " "; value = value.Substring(0, value.Length - 1))
            {
                if(value == " ") return value;
            }
            return value;
        }

        /// <summary>
        /// Before the schema is found, passes all bytes held so far to WriteBuffer with isFlush
        /// set. Once the schema is set it does nothing, and errors are only logged.
        /// </summary>
        public void FlushBuffer()
        {
            try
            {
                if(!_setSchemaInfo && 0 < _btBuffer.Length)
                {
                    WriteBuffer(_btBuffer.GetBuffer(), (int)_btBuffer.Length, true);
                }
            }
            catch(Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
            }
        }
  
        /// <summary>
        /// Works in two phases after base.WriteBuffer. Until _setSchemaInfo is true it waits for
        /// the schema section. After that it parses only when the buffer ends exactly with a record
        /// delimiter, so a record split across chunks stays buffered until its end arrives.
        /// </summary>
        public override void WriteBuffer(byte[] buffer, int count, bool isFlush=false)
        {
            base.WriteBuffer(buffer, count, isFlush);

            if(enEncodeType.encXML == EncodeType) return;

            string[] arrRec;
            string[] arrField = null;
            char[] charField = null;
            string[] arrInfo;
            string[] arrFields;
            object[] values = null;
            int itemCount = 0;

            StatusEventArgs e = new StatusEventArgs("", 0);
            try
            {
                NumberFormatInfo nfi = new NumberFormatInfo();
                nfi.NumberDecimalSeparator = ".";
                nfi.NumberGroupSeparator = ",";
                if(_setSchemaInfo == false)
                {
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, string.Format($"{_stringBuffer.ToString()}"));
                    string str = _stringBuffer.ToString();
                    int pos = str.LastIndexOf("end-of-schema");
                    if(0 < pos)
                    {
                        // Splitting on both markers puts the schema text in arrInfo[1]. For
                        // "x<@s@>A<@t@>5<@r@>end-of-schema rest" that is "A<@t@>5<@r@>", and only
                        // the text after the last "end-of-schema" stays in the buffer.
                        arrRec = new string[] { "<@s@>", "end-of-schema" };
                        arrInfo = str.Split(arrRec, StringSplitOptions.None);
                        if(2 <= arrInfo.Length)
                        {
                            _setSchemaInfo = SetSchema(arrInfo[1]);
                        }
                        else throw new Exception("Schema info parsing Fail");

                        ClearStringBuffer();
                        _stringBuffer.Append(str.Substring(pos + "end-of-schema".Length));
                    }
                    else
                    {
                        // Without the end of the schema, an error marker is removed from the
                        // buffer and the error flag is set for Read.
                        if(0 <= str.LastIndexOf("<@e@>"))
                        {
                            _stringBuffer = _stringBuffer.Replace("<@e@>", "");
                            _isError = true;
                        }
                    }
                }
                else
                {
                    // In ADO mode this array is reused for every record and cleared after each
                    // AddNew.
                    if(0 < (StreamOption & 0x04) && defaultTable != null)
                        values = new object[defaultTable.Columns.Count];

                    // Length of the record end marker: 5 for "<@r@>", 1 for the character 0x1e.
                    int nDelimiterSize = 5;
                    if (0 < (StreamOption & 0x02)) nDelimiterSize = 1;

                    bool isParseToken = false;
                    if (0 < (StreamOption & 0x02))
                    {
                        if (_stringBuffer.Length > nDelimiterSize && _stringBuffer[_stringBuffer.Length - 1]==0x1e)
                            isParseToken = true;
                    }
                    else
                    {
                        if (_stringBuffer.Length > nDelimiterSize && _stringBuffer.ToString(_stringBuffer.Length - nDelimiterSize, nDelimiterSize)=="<@r@>")
                            isParseToken = true;
                    }

                    if(isParseToken) 
                    {
                        if (0 < (StreamOption & 0x02))
                        {
                            arrRec = _stringBuffer.ToString().Split((char)0x1e);
                            charField = new char[] { (char)0x1f };
                        }
                        else
                        {
                            arrRec = _stringBuffer.ToString().Split(new string[] { "<@r@>" }, StringSplitOptions.None);
                            arrField = new string[]{"<@t@>"};
                        }
                        // The buffer is cleared before parsing, so if any record throws, the outer
                        // catch logs it and flags the error that Read then throws.
                        ClearStringBuffer();

                        DataRow row = null;

                        for(int i=0 ; i< arrRec.Length; i++)
                        {
                            // Empty pieces, such as the one after the trailing delimiter, are
                            // skipped.
                            if (!(arrRec[i].Length > 0)) continue;

                            if (0 < (StreamOption & 0x02)) arrFields  = arrRec[i].Split(charField);
                            else arrFields = arrRec[i].Split(arrField, StringSplitOptions.None);

                            if(0 < (StreamOption & 0x04))
                            {
                                for(int j = 0; j < arrFields.Length; j++)
                                {
                                    // The "<@n@>" token is stored as DBNull. Field j fills column
                                    // j, so a record with more fields than columns throws, and the
                                    // catch below handles it.
                                    if(arrFields[j].Equals("<@n@>")) 
                                        values[j] = DBNull.Value;
                                    else
                                    {
                                        // String columns take the text as is, and DateTime text is
                                        // converted with the current culture.
                                        if(defaultTable.Columns[j].DataType == typeof(string))
                                            values[j] = arrFields[j];
                                        else if(DataTable.Columns[j].DataType == typeof(DateTime))
                                            values[j] = Convert.ToDateTime(arrFields[j]);
                                        else
                                        {
                                            //api에서 C#으로 전달되는 숫자는 영어(미국) cultureInfo로 인식됨으로
                                            //type에 지정된 double값으로는 변환이 되나 다른 double 타입(float, long 등)으로 변환되지 않기 때문에 발생함.
                                            try
                                            {
                                                // Numbers are parsed first with '.' as the decimal
                                                // separator and ',' as the group separator, falling
                                                // back to the current culture when that fails.
                                                values[j] = Convert.ToDouble(arrFields[j], nfi);
                                            }
                                            catch
                                            {
                                                values[j] = Convert.ToDouble(arrFields[j]);
                                            }
                                        }
                                    }
                                }
                                // In ADO mode each record goes only to the recordset, with
                                // _adoFields naming the columns in table order.
                                _adors.AddNew(_adoFields, values);
                                Array.Clear(values, 0, values.Length);
                            }
                            else
                            {
                                row = defaultTable.NewRow();
                                for(int j = 0; j < arrFields.Length; j++)
                                {
                                    if(arrFields[j].Equals("<@n@>")) 
                                        row[j] = DBNull.Value;
                                    else
                                    {
                                        if(defaultTable.Columns[j].DataType == typeof(string))
                                            row[j] = arrFields[j];
                                        else if(DataTable.Columns[j].DataType == typeof(DateTime))
                                            row[j] = Convert.ToDateTime(arrFields[j]);
                                        else
                                        {
                                            //api에서 C#으로 전달되는 숫자는 영어(미국) cultureInfo로 인식됨으로
                                            //type에 지정된 double값으로는 변환이 되나 다른 double 타입(float, long 등)으로 변환되지 않기 때문에 발생함.
                                            try
                                            {
                                                row[j] = Convert.ToDouble(arrFields[j], nfi);
                                            }
                                            catch
                                            {
                                                row[j] = Convert.ToDouble(arrFields[j]);
                                            }
                                        }
                                    }
                                }
                                defaultTable.Rows.Add(row);
                            }
                        }
                        itemCount = defaultTable.Rows.Count;
                        e.Status = $"Binding {itemCount} Records";
                    }
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
                // After the schema is set, a parse failure sets _isError and appends the message
                // to the buffer, which Read then throws; before that, failures are only logged.
                if(_setSchemaInfo)
                {
                    _isError = true;
                    _stringBuffer.Append(ex.Message);
                }
            }
        }

        /// <summary>
        /// Rebuilds defaultTable's columns from schema records, one record per column, with the
        /// fields name, ADO type code and size; later fields are ignored. With StreamOption bit
        /// 0x04 it also creates a client-side ADO recordset through COM, appends a matching field
        /// for each column and opens it.
        /// </summary>
        public override bool SetSchema(string schemaInfo)
        {
            bool ret = base.SetSchema(schemaInfo);

            string columnName = string.Empty;
            string keyValue = string.Empty;
            Type type = null;
            int adDBType = 0;
            int nColumnSize = 0;

            defaultTable.Columns.Clear();

            string[] recordArray = null;
            bool isBinary = false;

            if (0 < (StreamOption & 0x02)) isBinary = true;
            if (isBinary)
            {
                recordArray = schemaInfo.Split(new char[] { (char)0x1e });
            }
            else
                recordArray = schemaInfo.Split(new string[] { "<@r@>" }, StringSplitOptions.None);

            if (0 < (StreamOption & 0x04))
            {
                _adors = (ADOR.Recordset)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00000535-0000-0010-8000-00AA006D2EA4")));
                _adors.CursorLocation = ADOR.CursorLocationEnum.adUseClient;
            }

            string[] fieldArray = null;
            for(int i = 0 ; i < recordArray.Length ; i++)
            {
                if (!(recordArray[i].Length > 0)) continue;
                if (isBinary) fieldArray = recordArray[i].Split((char)0x1f); else fieldArray = recordArray[i].Split(new string[] { "<@t@>" }, StringSplitOptions.None);
                nColumnSize = 0;

                for(int j = 0; j < fieldArray.Length; j++)
                {
                    switch(j)
                    {
                        case 0:
                            columnName = fieldArray[j].Trim();
                            break;

                        case 1:
                            adDBType = Convert.ToInt16(fieldArray[j]);
                            // Integer and numeric ADO codes map to double, date and time codes to
                            // DateTime, and all others to string. The type variable is not reset
                            // per record, so a record without a type field takes the previous
                            // column's type.
                            switch(adDBType)
                            {
                                case (int)DataConverter.enADOType.adInteger:
                                case (int)DataConverter.enADOType.adDouble:
                                case (int)DataConverter.enADOType.adTinyInt:
                                case (int)DataConverter.enADOType.adBigInt:
                                case (int)DataConverter.enADOType.adVarNumeric:
                                    type = typeof(double);
                                    break;

                                case (int)DataConverter.enADOType.adDate:
                                case (int)DataConverter.enADOType.adDBTime:
                                case (int)DataConverter.enADOType.adDBTimeStamp:
                                    type = typeof(DateTime);
                                    break;

                                default:
                                    type = typeof(string);
                                    break;
                            }
                            break;

                        case 2:
                            try
                            {
                                // A size that does not parse is logged and left at 0.
                                nColumnSize = Convert.ToInt32(fieldArray[j]);
                            }
                            catch(Exception ex)
                            {
                                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
                            }
                            break;

                        case 3:
                            //primarykey
                            break;

                        case 4:
                            //alias
                            break;
                    }
                }
                
                // With a non-empty MetaColInfo the schema name is replaced by its mapped name, and
                // a name missing from the map throws KeyNotFoundException.
                if(MetaColInfo != null)
                    if(MetaColInfo.Count > 0)
                        columnName = MetaColInfo[columnName];

                // A clashing name gets a numbered suffix from the shared counter; on an instance's
                // first clash, a second "AMT" becomes "AMT_1".
                if(defaultTable.Columns.Contains(columnName))
                    columnName = string.Format($"{columnName}_{++_columnidx}");

                DataColumn col = defaultTable.Columns.Add(columnName, type);

                if(0 < (StreamOption & 0x04))
                {
                    if(col.DataType == typeof(System.String))
                    {
                        // ADO string fields are sized at twice the reported column size, capped at
                        // 4000: a size of 100 becomes 200, and 2500 becomes 4000.
                        nColumnSize *= 2;
                        if (4000 < nColumnSize) nColumnSize = 4000;
                        col.MaxLength = nColumnSize;
                    }

                    _adors.Fields.Append(col.ColumnName, DataConverter.TranslateType(col.DataType), col.MaxLength, col.AllowDBNull ? ADOR.FieldAttributeEnum.adFldIsNullable : ADOR.FieldAttributeEnum.adFldUnspecified, null);
                }
            }

            // _adoFields lists the column names in table order for the AddNew calls in
            // WriteBuffer. The recordset is opened static with optimistic locking only after all
            // fields have been appended.
            if(_adors != null)
            {
                _adoFields = new object[defaultTable.Columns.Count];
                int i = 0;
                foreach(DataColumn col in defaultTable.Columns) _adoFields[i++] = col.ColumnName;

                _adors.Open(Type.Missing, Type.Missing, ADOR.CursorTypeEnum.adOpenStatic, ADOR.LockTypeEnum.adLockOptimistic, 0);
            }

            return ret;
        }
    }
}
