/*
 * Looks up a localized string by a numeric language code in one of five resource sets and returns
 * a caller-given default when no text is found.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace IxriRia.Diagram.Core
{
    public static class ResourceHelper
    {
        public static string getString(int lngCode, string name, String defaultValue)
        {
            string ret = "";
            // Codes 0–3 and 5 each pick a resource set. Code 4 or any other value leaves ret
            // empty, so defaultValue is returned.
            switch (lngCode)
            {
                case 0: ret = IxriRia.Diagram.Core.Resource_kr.ResourceManager.GetString(name); break;
                case 1: ret = IxriRia.Diagram.Core.Resource_En.ResourceManager.GetString(name); break;
                case 2: ret = IxriRia.Diagram.Core.Resource_Cn.ResourceManager.GetString(name); break;
                case 3: ret = IxriRia.Diagram.Core.Resource_Jp.ResourceManager.GetString(name); break;
                case 5: ret = IxriRia.Diagram.Core.Resource_vi.ResourceManager.GetString(name); break;
            }

            // A name missing from the chosen set, or one whose value is empty, also falls back to
            // defaultValue.
            if (String.IsNullOrEmpty(ret)) return defaultValue;
            else return ret;
        }
    }
}
