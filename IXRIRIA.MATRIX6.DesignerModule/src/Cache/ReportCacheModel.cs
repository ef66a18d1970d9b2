/*
 * Keeps an in-memory map from report code to ReportCacheItem and persists it as an XML file in a
 * per-user cache folder beside the work path. LoadCaches reads the file once unless a reload is
 * requested. The update and remove methods change the map and then rewrite the whole file through
 * SaveCaches. GetCache only flags an entry as expired in memory and never saves. Errors while
 * loading, parsing or saving are logged and swallowed, so callers see an empty or partial map
 * rather than an exception.
 */
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.Cache
{
    public class ReportCacheModel
    {
        private MatrixProperty _property;
        private const string CACHE_FILE_NAME = "cacheinfo.xml";
        private const string CACHE_FOLDER_NAME = "caches";

        /// <summary>
        /// The name is the MTXEncoder hash of the base URL followed by the user code, with _caches
        /// appended, so each URL and user pair gets its own folder.
        /// </summary>
        public string CacheFolderName
        {
            get
            {
                string ret = "";
                string key = string.Format("{0}{1}", _property.BaseURL, _property.UserCode);
                ret = string.Format("{0}_{1}", MTXEncoder.DoHash(key), CACHE_FOLDER_NAME);

                return ret;
            }
        }
       
        public DateTime SaveDate { get; set; }

        /// <summary>
        /// Builds WorkPath\..\&lt;folder name&gt;, which is a sibling of the work folder. Any
        /// exception, such as one from a null _property, is logged and an empty string is returned,
        /// which leaves CacheFilePath as \cacheinfo.xml.
        /// </summary>
        public string CacheFolderPath
        {
            get
            {
                string ret = "";
                try
                {
                    ret = string.Format("{0}\\..\\{1}", _property.WorkPath, CacheFolderName);
                }
                catch(Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                }
                return ret;
            }
        }

        public string CacheFilePath
        {
            get
            {
                return string.Format("{0}\\{1}", CacheFolderPath, CACHE_FILE_NAME);
            }
        }

        /// <summary>
        /// Set as soon as a load is attempted, even when the file is missing or fails to parse.
        /// </summary>
        public bool IsLoadCache { get; set; }
        //Dictionary<ReportCode, ReportCacheItem)

        private Dictionary<string, ReportCacheItem> _caches;
        /// <summary>
        /// Returns the live dictionary. Changes made through it reach the file only when a later
        /// SaveCaches runs.
        /// </summary>
        public Dictionary<string, ReportCacheItem> Caches
        {
            get
            {
                return _caches;
            }
        }

        public ReportCacheModel(MatrixProperty property)
        {
            _property = property;
            _caches = new Dictionary<string, ReportCacheItem>();
            IsLoadCache = false;
            
        }
        
        /// <summary>
        /// Reads the file only on the first call or when isReload is true. Later calls leave the
        /// in-memory map untouched.
        /// </summary>
        public void LoadCaches(bool isReload = false)
        {
            if (!IsLoadCache || isReload)
                LoadCaches(CacheFilePath);
        }

        /// <summary>
        /// Marks the load as done and clears the map before reading, so a missing file leaves an
        /// empty cache rather than stale entries.
        /// </summary>
        private void LoadCaches(string xmlPath)
        {
            try
            {
                IsLoadCache = true;
                _caches.Clear();

                if (File.Exists(xmlPath))
                {
                    using (StreamReader sr = new StreamReader(xmlPath, Encoding.UTF8))
                    {
                        Deserialize(sr.ReadToEnd());
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        /// <summary>
        /// Reads SaveDate from MatrixCaches, then adds one entry per ReportCacheItem element inside
        /// ReportCaches. It stops at the ReportCaches end tag or at any other element. If an
        /// exception occurs, for example a duplicate code in Dictionary.Add, it is logged and the
        /// entries added before it remain.
        /// </summary>
        public void Deserialize(string xmlText)
        {
            try
            {
                StringReader sr = new StringReader(xmlText.Trim());
                XmlReader xmlReader = XmlReader.Create(sr);
                // Clearing here also covers callers that pass XML text directly instead of going
                // through LoadCaches.
                if (_caches != null) _caches.Clear();

                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == "MatrixCaches")
                            SaveDate = DateTime.ParseExact(xmlReader.GetAttribute("SaveDate"), "yyyyMMddHHmmss", null);

                        if (xmlReader.Name == "ReportCaches")
                        {
                            while (xmlReader.Read())
                            {
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    if (xmlReader.Name == "ReportCacheItem")
                                    {
                                        ReportCacheItem reportCache = ReportCacheItem.Deserialize(xmlReader);
                                        _caches.Add(reportCache.Code, reportCache);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "ReportCaches")
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "MatrixCaches")
                    {
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        
        /// <summary>
        /// Creates the cache folder when it is missing, then overwrites cacheinfo.xml with the
        /// whole serialized map. Encoding.GetBytes writes no byte order mark, and failures are only
        /// logged.
        /// </summary>
        public void SaveCaches()
        {
            FileStream fs = null;
            try
            {
                if (!Directory.Exists(CacheFolderPath))
                        Directory.CreateDirectory(CacheFolderPath);

                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("reportCache path {0}",CacheFilePath));
                    using (fs = new FileStream(CacheFilePath, System.IO.FileMode.Create))
                    {
                        Byte[] writeBuffer = Encoding.UTF8.GetBytes(Serialize());


                        fs.Write(writeBuffer, 0, writeBuffer.Length);
                    }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        /// <summary>
        /// SaveDate is stamped with the current time even if writing fails afterwards. XmlWriter
        /// over a StringBuilder declares utf-16, so the declaration is rewritten to UTF-8 to match
        /// the bytes SaveCaches writes.
        /// </summary>
        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                SaveDate = DateTime.Now;

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = new UTF8Encoding(false); //bom 사용하지 않음
                settings.ConformanceLevel = ConformanceLevel.Document;
                settings.Indent = true;

                XmlWriter writer = XmlWriter.Create(sb, settings);

                writer.WriteStartElement("MatrixCaches");
                writer.WriteAttributeString("SaveDate", SaveDate.ToString("yyyyMMddHHmmss"));

                writer.WriteStartElement("ReportCaches");
                foreach (var item in _caches)
                {
                    ReportCacheItem reportCache = item.Value;
                    reportCache.Serialize(writer);
                }
                writer.WriteEndElement();                

                writer.WriteEndElement();
                writer.Close();

                sb.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
            }
            catch(Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Finds or creates the entry for the book's code, sets only its expired flag, then saves
        /// the whole file.
        /// </summary>
        public void UpdateCacheExpired(BookModel wb, bool IsExpired)
        {
            try
            {
                ReportCacheItem reportCache = null;
                _caches.TryGetValue(wb.Code, out reportCache);

                if (reportCache == null)
                {
                    reportCache = new ReportCacheItem(wb);
                    _caches.Add(wb.Code, reportCache);
                }

                reportCache.IsCacheExpired = IsExpired;
                SaveCaches();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Finds or creates the entry and records the cache switch and the book's update date. When
        /// BookInfo exists, it also copies the refresh time and elapsed ticks. The expired flag is
        /// cleared before saving.
        /// </summary>
        public void UpdateCacheStatus(BookModel wb, bool useCache)
        {
            try
            {
                ReportCacheItem reportCache = null;
                _caches.TryGetValue(wb.Code, out reportCache);

                if (reportCache == null)
                {
                    reportCache = new ReportCacheItem(wb);
                    _caches.Add(wb.Code, reportCache);
                }

                reportCache.UseCache = useCache;
                reportCache.LastUpdateDate = wb.UpdateDate;
                
                if(null != wb.BookInfo)
                {
                    // This writes the current time back into the caller's BookInfo as well as into
                    // the cache entry.
                    wb.BookInfo.UpdateDate = DateTime.Now;
                    reportCache.LastRefreshDate = wb.BookInfo.UpdateDate;
                    reportCache.ElapsedTime = wb.BookInfo.ElapseTime.Ticks;
                }
                reportCache.IsCacheExpired = false;
                SaveCaches();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Works like UpdateCacheStatus but always enables caching and points PhysicalPath at
        /// &lt;cache folder&gt;\&lt;code&gt;.mtz. It has no try block of its own, so an exception
        /// raised before SaveCaches reaches the caller.
        /// </summary>
        public ReportCacheItem CreateOrUpdateCache(BookModel wb)
        {
            ReportCacheItem reportCache = null;
            _caches.TryGetValue(wb.Code, out reportCache);

            if (reportCache == null)
            {
                reportCache = new ReportCacheItem(wb);
                _caches.Add(wb.Code, reportCache);
            }

            reportCache.UseCache = true;            
            reportCache.PhysicalPath = string.Format("{0}\\{1}.mtz", CacheFolderPath, wb.Code);
            reportCache.LastUpdateDate = wb.UpdateDate;
            if(null != wb.BookInfo)
            {
                wb.BookInfo.UpdateDate = DateTime.Now;
                reportCache.LastRefreshDate = wb.BookInfo.UpdateDate;
                reportCache.ElapsedTime = wb.BookInfo.ElapseTime.Ticks;
            }
            
            reportCache.IsCacheExpired = false;
            SaveCaches();

            return reportCache;
        }
        /// <summary>
        /// Returns null for an unknown code. When updateDate is later than the entry's
        /// LastUpdateDate, it sets IsCacheExpired in memory only. The flag is never cleared here
        /// and nothing is saved.
        /// </summary>
        public ReportCacheItem GetCache(string reportCode, DateTime updateDate)
        {
            ReportCacheItem ret = null;
            _caches.TryGetValue(reportCode, out ret);
            if (ret != null)
            {
                if (ret.IsExpired(updateDate))
                    ret.IsCacheExpired = true;
            }
            return ret;
        }

        /// <summary>
        /// Rewrites the file even when the code was not present.
        /// </summary>
        public void RemoveCache(string reportCode)
        {
            if (_caches.ContainsKey(reportCode))
                _caches.Remove(reportCode);
            SaveCaches();
        }
       
    }
}
