using System;

namespace iCANVAS.Dialog
{
    /// <summary>
    /// Text of the dialog's windows: the Resource_jp table for the Japanese language code, the
    /// Resource_en table otherwise; a key without text gives the caller's default.
    /// </summary>
    public static class ResourceManager
    {
        public static string getLanguage(string key, string defValue)
        {
            string ret = null;
            try
            {
                switch (DialogSetting.LanguageCode)
                {
                    case "ja":
                    case "jp":
                        ret = iCANVAS.Dialog.Resources.Resource_jp.ResourceManager.GetString(key);
                        break;
                    default:
                        ret = iCANVAS.Dialog.Resources.Resource_en.ResourceManager.GetString(key);
                        break;
                }
            }
            catch (Exception)
            {
            }
            return string.IsNullOrEmpty(ret) ? defValue : ret;
        }
    }
}
