/*
 * Base class for stream readers that turn incoming bytes into UTF-8 text, a DataSet, or an
 * unzipped memory stream. Subclasses override Read, GetAttributes and SetSchema. WriteBuffer
 * collects text in StringBuffer, holding back chunks that end in a non-ASCII byte until a later
 * chunk completes them. UnzipStream fills FileStream from a zip entry, or from the raw input when
 * it is not a zip; ZipStream packs a stream into a new one-entry archive. Progress is raised
 * through StatusChanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using IXRIRIA.ZENRELIO.Core.Util;
using ICSharpCode.SharpZipLib.Zip;
using ADOR;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public class StreamBase
    {
        protected StringBuilder _stringBuffer;
        protected bool _setSchemaInfo;
        protected bool _isError;
        protected System.IO.Stream _fileStream;
        protected MemoryStream _btBuffer;
        protected DataSet dataSet;
        protected DataTable defaultTable;

        protected ADOR.Recordset _adors;
        protected object[] _adoFields;
        protected long _totalBytes;

        protected string _streamHeader;

        /// <summary>
        /// LimitBytes starts at 0, and _fileStream stays null until UnzipStream runs.
        /// </summary>
        public StreamBase()
        {
            this.LimitBytes = 0;
            _stringBuffer = new StringBuilder();
            _setSchemaInfo = false;
            dataSet = new DataSet();
            _btBuffer = new MemoryStream();
        }

        /// <summary>
        /// 字串資料暫存區
        /// </summary>
        public StringBuilder StringBuffer { get { return _stringBuffer; } }

        public long TotalBytes { get { return _totalBytes; } }

        /// <summary>
        ///  設定流生成限制的大小 Bytes
        /// </summary>
        public long LimitBytes { get; set; }

        /// <summary>
        /// 群組資料集
        /// </summary>
        public DataSet DataSet { get { return dataSet; } set { dataSet = value; } }

        /// <summary>
        /// 經選定的資料表
        /// </summary>
        public DataTable DataTable { get { return defaultTable; } set { defaultTable = value; ; } }

        /// <summary>
        /// 經選定的資料庫資料集
        /// </summary>
        public ADOR.Recordset ADORecordSet { get { return _adors; } }

        /// <summary>
        /// 文件型式資料流
        /// </summary>
        public System.IO.Stream FileStream
        {
            get { return _fileStream; }
        }

        /// <summary>
        /// 啟用父類別繼承
        /// </summary>
        public bool EnableParent { get; set; }

        /// <summary>
        /// Any byte of 0x80 or more counts, including UTF-8 continuation bytes, so every chunk
        /// ending in a non-ASCII byte is treated as possibly cut mid-character.
        /// </summary>
        private bool IsLeadByte(byte b)
        {
            return ((b >= 0x80));
        }

        public enEncodeType EncodeType { get; set; }

        public int StreamOption { get; set;}

        #region 讀取資料流實作

        public virtual Dictionary<string, object> GetAttributes()
        {
            return null;
        }

        /// <summary>
        /// The base throws NotImplementedException, so each concrete reader must override Read.
        /// </summary>
        public virtual long Read(ref Stream stream)
        {
            //以子類作更進一步的執行
            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies in 32 KB chunks until Read returns 0; neither stream is rewound or closed.
        /// </summary>
        public void ReadToEnd(Stream src, Stream dest)
        {
            byte[] buffer = new byte[32768];
            int i;
            while ((i = src.Read(buffer, 0, buffer.Length)) > 0)
            {
                dest.Write(buffer, 0, i);
            }
        }
        #endregion

        /// <summary>
        /// Resets flags and releases the text buffer's memory; _btBuffer, dataSet and _fileStream
        /// are kept.
        /// </summary>
        public void Close()
        {
            _setSchemaInfo = false;
            _stringBuffer.Length = 0;
            _stringBuffer.Capacity = 0;
            _isError = false;
        }

        public void ClearStringBuffer()
        {
            _stringBuffer.Length = 0;
            _stringBuffer.Capacity = 0;
        }

        /// <summary>
        /// Without isFlush, count must be at least 1 because buffer[count - 1] is read. A chunk
        /// ending in the first two bytes of a three-byte character is parked in _btBuffer. The next
        /// chunk ending in ASCII is appended to it, and both decode together, so the character is
        /// not split.
        /// </summary>
        public virtual void WriteBuffer(byte[] buffer, int count, bool isFlush = false)
        {
            if (isFlush)
                _stringBuffer.Append(System.Text.Encoding.UTF8.GetString(buffer, 0, count));
            else
            {
                if (IsLeadByte(buffer[count - 1]))
                {
                    _btBuffer.Write(buffer, 0, count);
                }
                else
                {
                    if (0 < _btBuffer.Length)
                    {
                        _btBuffer.Write(buffer, 0, count);
                        _btBuffer.Seek(0, SeekOrigin.Begin);
                        _stringBuffer.Append(System.Text.Encoding.UTF8.GetString(_btBuffer.ToArray(), 0, (int)_btBuffer.Length));
                        // A fresh MemoryStream replaces the decoded one, emptying the hold area
                        // for the next partial character.
                        _btBuffer.Dispose();
                        _btBuffer = new MemoryStream();
                    }
                    else
                        _stringBuffer.Append(System.Text.Encoding.UTF8.GetString(buffer, 0, count));
                }
            }
        }

        /// <summary>
        /// The base ignores schemaInfo: it replaces all tables with one empty MATRIX_TABLE, makes
        /// it DataTable, and returns false only if that throws.
        /// </summary>
        public virtual bool SetSchema(string schemaInfo)
        {
            bool flag = false;
            try
            {
                dataSet.Tables.Clear();

                dataSet.Tables.Add("MATRIX_TABLE");
                defaultTable = dataSet.Tables[0];
                flag = true;
            }
            catch { }
            return flag;
        }

        /// <summary>
        /// Reading the first entry header detects a zip. If that throws, the input is rewound and
        /// copied raw, so the input must be seekable. Read failures are rethrown as MTXException
        /// with errFileOpen, and FileStream is left positioned at 0.
        /// </summary>
        public void UnzipStream(Stream stream)
        {
            int fileLength = 0;
            int result = 0;
            int totalResult = 0;
            byte[] data = new byte[1024];
            Stream src = null;

            try
            {
                src = new ZipInputStream(stream);
                _fileStream = new System.IO.MemoryStream();

                try
                {
                    ZipEntry nextEntry = (src as ZipInputStream).GetNextEntry();
                }
                catch (Exception x)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    src = stream;
                    Debug.WriteLine(string.Format("IXRIRIA.Core.Data.StreamBase.UnzipStream::{0}", x.Message));
                }

                while (true)
                {
                    result = src.Read(data, 0, 1024);
                    totalResult += result;

                    if (result <= 0) { break; }
                    _fileStream.Write(data, 0, result);
                    fileLength += result;
                }
            }
            catch (Exception x)
            {
                throw new MTXException(enErrorCode.errFileOpen, x.Message);
            }
            _fileStream.Seek(0, System.IO.SeekOrigin.Begin);
        }

        /// <summary>
        /// Writes one entry named entiryName at level 3, rewinding the input first. IsStreamOwner
        /// false lets Close finish the archive without closing mem, which is returned at position
        /// 0.
        /// </summary>
        public static Stream ZipStream(Stream stream, string entiryName)
        {
            MemoryStream mem = new MemoryStream();
            ZipOutputStream zipOutputStream = new ZipOutputStream(mem);
            zipOutputStream.SetLevel(3);
            ZipEntry entry = new ZipEntry(entiryName);
            entry.DateTime = DateTime.Now;
            zipOutputStream.PutNextEntry(entry);
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(stream, zipOutputStream, new byte[4096]);
            zipOutputStream.CloseEntry();
            zipOutputStream.IsStreamOwner = false;
            zipOutputStream.Close();

            mem.Position = 0;
            return mem;
        }

        /// <summary>
        /// This parameterless overload always throws, unlike SetSchema(string), which has a working
        /// base body.
        /// </summary>
        protected void SetSchema()
        {
            //以子類別判斷執行
            throw new NotImplementedException();
        }

        /// <summary>
        /// Repeats Read until blockSize bytes arrive or Read returns 0. For blockSize 1024, reads
        /// of 600 and then 424 return 1024; a shorter result means end of stream. The buffer must
        /// hold blockSize bytes.
        /// </summary>
        protected int ReadStreamBlock(ref Stream stream, ref byte[] buffer, int blockSize)
        {
            int count = 0;
            int totalReadBytes = 0;

            while (true)
            {
                count = stream.Read(buffer, totalReadBytes, blockSize - totalReadBytes);
                totalReadBytes += count;
                if (!(0 < count && blockSize > totalReadBytes)) break;
            }

            return totalReadBytes;
        }


        bool isCanceled = false;
        public bool IsCanceled
        {
            get { return isCanceled; }
            set { isCanceled = value; }
        }

        /// <summary>
        /// 狀態訊息物件
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusChanged;

        protected virtual void OnStatusChanged(object sender, StatusEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot make it invoke null.
            EventHandler<StatusEventArgs> statusChanged = StatusChanged;

            if (statusChanged != null)
            {
                statusChanged(sender, e);
            }
        }

    }
}
