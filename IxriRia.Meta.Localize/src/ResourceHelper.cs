/*
 * Looks up localized strings and objects in one embedded resource set, choosing the language
 * through the current thread's UI culture. Setting CultureLocale switches that thread culture and
 * records the locale. Every lookup then asks the ResourceManager, which resolves against the
 * calling thread's UI culture at that moment. The constructor only stores the locale and does not
 * touch the thread culture, so set CultureLocale before lookups when a specific language is
 * needed.
 */
using System.Text;

using System.Resources;
using System.Threading;
using System.Globalization;
using System.Reflection;

namespace IxriRia.Meta.Localize
{
    /// <summary>
    /// 다국어 지원 helper class.
    /// </summary>
    public class ResourceHelper
    {
        IxriRia.Meta.Const.CultureLocale cultureLocale = 0;
        /// <summary>
        /// Created in the constructor; all lookup methods depend on it.
        /// </summary>
        private ResourceManager m_ResourceManager = null;
        /// <summary>
        /// These cached cultures are reused on each switch, while Korean gets a new CultureInfo
        /// every time.
        /// </summary>
        private CultureInfo m_EnglishCulture = new CultureInfo("en-US");
        private CultureInfo m_JapaneseCulture = new CultureInfo("ja-JP");
        private CultureInfo m_ChineseCulture = new CultureInfo("zh-CN");
        private CultureInfo m_VietnamCulture = new CultureInfo("vi-VN");

        public ResourceHelper(IxriRia.Meta.Const.CultureLocale locale)
        {
            m_ResourceManager = new ResourceManager("IxriRia.Meta.Localize.MatrixMetaDesigner3", System.Reflection.Assembly.GetExecutingAssembly());
            // Assigns the field directly, so the thread UI culture stays as it was until the
            // property setter runs.
            this.cultureLocale = locale;
        }

        public IxriRia.Meta.Const.CultureLocale CultureLocale
        {
            get { return cultureLocale; }
            // The getter returns the normalized value, so setting NONE reads back as KO.
            set { fnSetCultureLocale(value); }
        }

        private void fnSetCultureLocale(IxriRia.Meta.Const.CultureLocale locale)
        {
            // Only the calling thread's UI culture changes; lookups made on other threads keep
            // their own culture.
            switch (locale)
            {
                case IxriRia.Meta.Const.CultureLocale.KO:
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ko-KR");
                    cultureLocale = IxriRia.Meta.Const.CultureLocale.KO;
                    break;
                case IxriRia.Meta.Const.CultureLocale.EN:
                    Thread.CurrentThread.CurrentUICulture = m_EnglishCulture;
                    cultureLocale = IxriRia.Meta.Const.CultureLocale.EN;
                    break;
                case IxriRia.Meta.Const.CultureLocale.JA:
                    Thread.CurrentThread.CurrentUICulture = m_JapaneseCulture;
                    cultureLocale = IxriRia.Meta.Const.CultureLocale.JA;
                    break;
                case IxriRia.Meta.Const.CultureLocale.ZH:
                    Thread.CurrentThread.CurrentUICulture = m_ChineseCulture;
                    cultureLocale = IxriRia.Meta.Const.CultureLocale.ZH;
                    break;
                case IxriRia.Meta.Const.CultureLocale.VI:
                    Thread.CurrentThread.CurrentUICulture = m_VietnamCulture;
                    cultureLocale = IxriRia.Meta.Const.CultureLocale.VI;
                    break;
                case IxriRia.Meta.Const.CultureLocale.NONE:
                // NONE and any undefined enum value both fall back to Korean.
                default:
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ko-KR");
                    cultureLocale = IxriRia.Meta.Const.CultureLocale.KO;
                    break;
            }
        }

        public string GetString(string _key)
        {
            // Returns null when the key is absent for the current UI culture and its fallback
            // cultures.
            return m_ResourceManager.GetString(_key);
        }

        /// <summary>
        /// 해당 Key에 리소스가 없을 경우 defaultValue를 반환한다. (KO, EN는 반듯이 저장되어있는 상태에서 문제 없음)
        /// 해당 Key는 old하고 ko.en은 new 이지만 ja.zh는 넣지 않아도 여기로 오면서 old의 값을 반환한다.
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string GetString(string _key, string defaultValue)
        {
            string sLang = m_ResourceManager.GetString(_key);
            // A stored empty string counts as missing, so it also yields defaultValue.
            if (string.IsNullOrEmpty(sLang))
            {
                return defaultValue;
            }
            else
            {
                return sLang;
            }
        }

        public string GetString(string _key, object[] args)
        {
            string formatString = GetString(_key);
            // A missing key returns an empty string before formatting is attempted. Otherwise a
            // format such as "{0} of {1}" with args {3, 5} gives "3 of 5".
            if (string.IsNullOrEmpty(formatString)) return "";
            return string.Format(formatString, args);
        }

        public object GetObject(string _key)
        {
            // Uses the same culture resolution as GetString, returning null when the key is not
            // found.
            return m_ResourceManager.GetObject(_key);
        }
    }
}
