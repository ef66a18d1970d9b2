/*
 * Holds the metadata shared by report cache entries: identity, folder, cache option and refresh
 * timing. The base IsExpired always answers false.
 */
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Cache
{
    public class ReportCacheBase
    {
        public DateTime LastUpdateDate { get; set; }

        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string FolderCode { get; set; }

        public enReportCacheOption CacheOption { get; set; }

        public ReportCacheBase()
        {
            // With MaxValue, ReportCacheItem.IsExpired stays false for every date until a real
            // update date is set.
            LastUpdateDate = DateTime.MaxValue;
        }

        public long ElapsedTime { get; set; }
        public DateTime LastRefreshDate { get; set; }

        public virtual bool IsExpired(DateTime newDate)
        {
            return false;
        }
    }
}
