/*
 * Looks up a localized string by name in the resource set chosen by the shared LanguageCode, and
 * falls back to a caller-supplied default.
 */
using System.Text;

namespace QueryBuilder.Diagram.Core
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Global selector read on every lookup: codes 0, 1, 2, 3 and 5 map to resource sets, and
        /// any other value finds nothing.
        /// </summary>
        public static int LanguageCode;

        public static string getString(string name, string defaultValue)
        {
            string result = "";

            switch (LanguageCode)
            {
                case 0:

                    result = QueryBuilder.Diagram.Core.Resource_kr.ResourceManager.GetString(name);
                    break;
                case 1:
                    result = QueryBuilder.Diagram.Core.Resource_En.ResourceManager.GetString(name);
                    break;
                case 2:
                    result = QueryBuilder.Diagram.Core.Resource_Cn.ResourceManager.GetString(name);
                    break;
                case 3:
                    result = QueryBuilder.Diagram.Core.Resource_Jp.ResourceManager.GetString(name);
                    break;
                case 5:
                    result = QueryBuilder.Diagram.Core.Resource_vi.ResourceManager.GetString(name);
                    break;
            }
            // Covers both a missing resource name, where GetString returns null, and an unmapped
            // code such as 4, where result stays empty.
            if (string.IsNullOrEmpty(result))
                return defaultValue;
            else
                return result;
        }
    }
}
