/*
 * Represents one report's cache entry, built either from a BookModel or from explicit values. It
 * round-trips to a single ReportCacheItem XML element whose attributes hold every property. Dates
 * are stored as yyyyMMddHHmmss text, so sub-second precision is lost across a save and load.
 * Expiry compares the stored update date with a date the caller supplies.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;
using System.Xml;

namespace IXRIRIA.MATRIX6.DesignerModule.Cache
{
    public class ReportCacheItem : ReportCacheBase
    {
        public ReportCacheItem() { }

        /// <summary>
        /// Copies only the identity fields. Cache flags, path and timing keep their defaults, and
        /// LastUpdateDate stays at DateTime.MaxValue from the base constructor.
        /// </summary>
        public ReportCacheItem(BookModel wb)
        {
            Code = wb.Code;
            Name = wb.Name;
            Description = wb.Description;
            FolderCode = wb.FolderCode;
        }

        /// <summary>An entry of the cache list: whether it is used, the report code, its name and its file.</summary>
        public ReportCacheItem(bool useCache, string code, string name, string physicalPath)
        {
            UseCache = useCache;
            Code = code;
            Name = name;
            PhysicalPath = physicalPath;
        }

        public string PhysicalPath { get; set; }

        public bool UseCache { get; set; }

        public bool IsCacheExpired { get; set; }

        /// <summary>
        /// Expired only when the caller's date is strictly later than LastUpdateDate. An equal date
        /// counts as not expired.
        /// </summary>
        public override bool IsExpired(DateTime newDate)
        {
            bool ret = false;

            if (LastUpdateDate < newDate)
                return true;

            return ret;
        }

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("ReportCacheItem");
            writer.WriteAttributeString("Code", Code);
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("Description", Description);
            writer.WriteAttributeString("FolderCode", FolderCode);
            writer.WriteAttributeString("LastUpdateDate", LastUpdateDate.ToString("yyyyMMddHHmmss"));
            writer.WriteAttributeString("PhysicalPath", PhysicalPath);
            writer.WriteAttributeString("ElapsedTime", Convert.ToString(ElapsedTime));
            writer.WriteAttributeString("LastRefreshDate", LastRefreshDate.ToString("yyyyMMddHHmmss"));
            writer.WriteAttributeString("UseCache", UseCache.ToString());
            writer.WriteAttributeString("IsCacheExpired", IsCacheExpired.ToString());
            
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads attributes of the reader's current element without advancing it. Both dates must
        /// be present and in yyyyMMddHHmmss form, or ParseExact throws. A missing ElapsedTime
        /// becomes 0 through Convert.ToInt64(null). A missing or empty UseCache or IsCacheExpired
        /// leaves the flag false.
        /// </summary>
        public static ReportCacheItem Deserialize(XmlReader reader)
        {
            ReportCacheItem reportFile = new ReportCacheItem();
            reportFile.Code = reader.GetAttribute("Code");
            reportFile.Name = reader.GetAttribute("Name");
            reportFile.Description = reader.GetAttribute("Description");
            reportFile.FolderCode = reader.GetAttribute("FolderCode");

            reportFile.LastUpdateDate = DateTime.ParseExact(reader.GetAttribute("LastUpdateDate"), "yyyyMMddHHmmss", null);
            reportFile.PhysicalPath = reader.GetAttribute("PhysicalPath");

            reportFile.ElapsedTime = Convert.ToInt64(reader.GetAttribute("ElapsedTime"));
            reportFile.LastRefreshDate = DateTime.ParseExact(reader.GetAttribute("LastRefreshDate"), "yyyyMMddHHmmss", null);

            string sTemp = reader.GetAttribute("UseCache");
            if(!string.IsNullOrEmpty(sTemp))
                reportFile.UseCache = Boolean.Parse(sTemp);

            sTemp = reader.GetAttribute("IsCacheExpired");
            if (!string.IsNullOrEmpty(sTemp))
                reportFile.IsCacheExpired = Boolean.Parse(sTemp);

            return reportFile;
        }

    }
}
