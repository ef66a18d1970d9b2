using System.Collections.Specialized;
using System.Configuration;

namespace IXRIRIA.MATRIX.QueryEditor.Properties
{
    /// <summary>
    /// The editor's user settings: the query history (at most 100 entries, as XML texts).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        public StringCollection QueryHistoryList
        {
            get { return (StringCollection)this["QueryHistoryList"]; }
            set { this["QueryHistoryList"] = value; }
        }
    }
}
