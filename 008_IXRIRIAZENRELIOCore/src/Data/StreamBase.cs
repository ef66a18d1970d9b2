/*
 * Collects data that arrives in pieces and exposes it to derived classes through shared protected
 * fields. Byte chunks are decoded as UTF-8 into a string buffer. A chunk whose last byte is 0x80
 * or above is held in _btBuffer and decoded together with the next chunk. A DataSet with one table
 * is reset by SetSchema. Static and instance helpers zip a stream into a single-entry archive or
 * unpack one into an in-memory FileStream, and ReadStreamBlock fills fixed-size blocks.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows;

using ADODB;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Service;
using ICSharpCode.SharpZipLib.Zip;


namespace IXRIRIA.ZENRELIO.Core.Data
{
    public class StreamBase
    {
        public StreamBase()
        {
            LimitBytes = 0;
            _stringBuffer = new StringBuilder();
            _setSchemaInfo = false;
            // The DataSet has no tables until SetSchema adds one, so DataTable is null before that
            // call.
            dataSet = new DataSet();
            _btBuffer = new MemoryStream();
        }

        public StringBuilder StringBuffer { get { return _stringBuffer; } }
        public long TotalBytes { get { return _totalBytes; } }
        public long LimitBytes { get; set; }
        public DataSet DataSet { get { return dataSet; } set { dataSet = value; } }
        public DataTable DataTable { get { return defaultTable; } set { defaultTable = value; } }
        public Recordset ADORecordSet { get { return _adors; } }
        public Stream FileStream { get { return _fileStream; } }
        public bool EnableParent { get; set; }        

        private bool isCanceled = false;
        public bool IsCanceled { get { return isCanceled; } set { isCanceled = value; } }


        private bool IsLeadByte(byte b)
        {
            // In UTF-8 every byte of a multi-byte character is 0x80 or above, so a chunk ending on
            // such a byte may stop in the middle of a character.
            return (b >= 0x80);
        }

        public enEncodeType EncodeType { get; set; }

        /// <summary>
        /// 원본 Stream 
        /// 0 = Don't Delete Stream
        /// 1 = Delete Stream
        /// </summary>
        public int StreamOption { get; set; }

        public virtual Dictionary<string, object> GetAttributes()
        {
            return null;
        }

        public void ReadToEnd(Stream src, Stream dest)
        {
            // Copies in 32 KB pieces until Read returns 0. Neither stream is rewound or closed.
            byte[] temp = new byte[32768];
            int count;

            while ((count = src.Read(temp, 0, temp.Length)) > 0)
            {
                dest.Write(temp, 0, count);
            }
        }

        public void Close()
        {
            _setSchemaInfo = false;
            // Setting Capacity to 0 after Length releases the buffer's storage. Close leaves
            // _btBuffer, the DataSet and the file stream as they are.
            _stringBuffer.Length = 0;
            _stringBuffer.Capacity = 0;
            _isError = false;
        }

        public void ClearStringBuffer()
        {
            _stringBuffer.Length = 0;
            _stringBuffer.Capacity = 0;            
        }


        public event EventHandler<StatusEventArgs> StatusChanged;
        protected virtual void OnStatusChanged(object sender, StatusEventArgs e)
        {
            // Copying the delegate to a local makes the null check and the call use the same
            // handler list, even if a subscriber detaches in between.
            EventHandler<StatusEventArgs> handler = StatusChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        #region
        public virtual void WriteBuffer(byte[] buffer, int count, bool isFlush = false)
        {
            // A flush decodes this chunk at once, without reading bytes held in _btBuffer.
            if (isFlush)
                _stringBuffer.Append(Encoding.UTF8.GetString(buffer, 0, count));
            else
            {
                // Conent 의 마지막 문자가 Lead Char 인 경우에 처리
                if (IsLeadByte(buffer[count - 1]))
                {
                    // The whole chunk is held back, not only its last byte. A chunk ending with
                    // the first byte of a three-byte character is decoded later, together with the
                    // bytes that complete it. count must be at least 1 here.
                    _btBuffer.Write(buffer, 0, count);
                    return;
                }

                // 이전에 처리되지 않은 buffer가 존재한다면
                if (0 < _btBuffer.Length)
                {
                    // Held bytes and this chunk are decoded as one array, so 4095 held bytes plus
                    // 10 new ones decode as 4105 bytes. The buffer is then replaced with an empty
                    // one.
                    _btBuffer.Write(buffer, 0, count);
                    _btBuffer.Seek(0, System.IO.SeekOrigin.Begin);
                    _stringBuffer.Append(Encoding.UTF8.GetString(_btBuffer.ToArray(), 0, (int)_btBuffer.Length));
                    _btBuffer.Dispose();

                    _btBuffer = new MemoryStream();
                    return;
                }
                else
                    _stringBuffer.Append(Encoding.UTF8.GetString(buffer, 0, count));
            }
        }

        public virtual bool SetSchema(string schemaInfo)
        {
            bool b = false;

            try
            {
                // 현재 설정된 Record 삭제
                dataSet.Tables.Clear();                    
                // Earlier tables are dropped, and one empty table named MATRIX_TABLE becomes
                // DataTable; an exception makes the method return false.
                dataSet.Tables.Add("MATRIX_TABLE");
                defaultTable = dataSet.Tables[0];
                
                b = true;
            }
            catch
            {
            }

            return b;
        }

        public void UnzipStream(Stream stream)
        {
            int count = 0, totalCount = 0, index = 0;
            byte[] buffer = new byte[1024];
            Stream zipStream = null;
            
            try
            {                
                // The stream is first tried as a zip archive, and GetNextEntry positions reading
                // at the first entry's data.
                zipStream = new ZipInputStream(stream);
                _fileStream = new MemoryStream();
                
                try
                {
                    ZipEntry entry = ((ZipInputStream)zipStream).GetNextEntry();
                }
                catch (Exception ex)
                {
                    // stream으로 GP전문을 받아 처리한 FileStream과 동일한 방식으로 변경
                    stream.Seek(0, SeekOrigin.Begin);
                    // Data that is not a zip is rewound and copied as raw bytes, which requires a
                    // seekable stream.
                    zipStream = stream;
                    Debug.WriteLine(string.Format("IXRIRIA.Core.Data.StreamBase.UnzipStream::{0}", ex.Message));
                }

                while (true)
                {
                    // For a zip, Read returns 0 at the end of the current entry, so only the first
                    // entry is copied.
                    count = zipStream.Read(buffer, 0, 1024);
                    totalCount += count;

                    if (count <= 0)
                    {
                        break;
                    }
                    else
                    {
                        _fileStream.Write(buffer, 0, count);
                        index += count;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a source that cannot be rewound, is rethrown as
                // MTXException with errFileOpen.
                throw new MTXException(enErrorCode.errFileOpen, ex.Message);
            }
            // Rewound so the caller reads FileStream from the start.
            _fileStream.Seek(0, SeekOrigin.Begin);
        }

        public static Stream ZipStream(Stream stream, string entiryName)
        {
            MemoryStream ms = new MemoryStream();
            ZipOutputStream zipStream = new ZipOutputStream(ms);

            // Level 3 on SharpZipLib's 0–9 scale, and the single entry is stamped with the current
            // local time.
            zipStream.SetLevel(3);
            ZipEntry entry = new ZipEntry(entiryName);
            entry.DateTime = DateTime.Now;
            zipStream.PutNextEntry(entry);
            // The source is rewound before copying, so it must be seekable.
            stream.Seek(0, SeekOrigin.Begin);
            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(stream, zipStream, new byte[4096]);
            zipStream.CloseEntry();
            // With IsStreamOwner false, Close finishes the archive without closing ms, which is
            // then rewound for reading.
            zipStream.IsStreamOwner = false;
            zipStream.Close();
            ms.Position = 0;
            return ms;
        }
        #endregion

        #region Protected Member
        protected StringBuilder _stringBuffer;
        protected bool _setSchemaInfo;
        protected bool _isError;
        protected Stream _fileStream;
        protected MemoryStream _btBuffer;        
        protected DataSet dataSet;
        protected DataTable defaultTable;
        protected Recordset _adors;
        protected object[] _adoFields;
        protected long _totalBytes;
        protected string _streamHeader;

        protected int ReadStreamBlock(ref Stream stream, ref byte[] buffer, int blockSize)
        {
            int ret = 0;
            int read = 0;

            while (true)
            {
                // Read may return fewer bytes than requested, so the loop continues until
                // blockSize bytes are read or the stream ends. A result below blockSize therefore
                // means end of stream, and buffer must hold at least blockSize bytes.
                ret = stream.Read(buffer, read, blockSize - read);
                read += ret;

                if (ret <= 0 || blockSize <= read)
                    break;
            }
            return read;
        }
        #endregion
    }
}
