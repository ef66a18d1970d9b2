using System.Configuration;

namespace IXRIRIA.MATRIX6.ExcelModule.Properties
{
    /// <summary>
    /// The add-in's user settings: the last Excel window rectangles (viewer and designer), the
    /// open-workbook limit and the local report backup.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ExcelRect
        {
            get { return (string)this["ExcelRect"]; }
            set { this["ExcelRect"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DExcelRect
        {
            get { return (string)this["DExcelRect"]; }
            set { this["DExcelRect"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MaxWorkbookCount2
        {
            get { return (int)this["MaxWorkbookCount2"]; }
            set { this["MaxWorkbookCount2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UseBackUp
        {
            get { return (bool)this["UseBackUp"]; }
            set { this["UseBackUp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("7")]
        public string BackUpPeriod
        {
            get { return (string)this["BackUpPeriod"]; }
            set { this["BackUpPeriod"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SetBackupPath
        {
            get { return (string)this["SetBackupPath"]; }
            set { this["SetBackupPath"] = value; }
        }
    }
}
