using System.Configuration;
using System.Drawing;

namespace MCV.Properties
{
    /// <summary>
    /// User settings of the viewer: where and how large the property window was last closed.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point PPLocation
        {
            get { return (Point)this["PPLocation"]; }
            set { this["PPLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("300, 600")]
        public Size PPSize
        {
            get { return (Size)this["PPSize"]; }
            set { this["PPSize"] = value; }
        }
    }
}
