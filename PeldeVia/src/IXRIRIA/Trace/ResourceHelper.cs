/*
 * Loads a localized string table from an XML resource embedded in the running assembly and answers
 * lookups by key and language. LoadDocument reads the resource, XmlSerializer turns it into a
 * ResourceDocument held in the static Document property, MakeKeyList builds the name index and
 * picks the current locale, and the language manager is then told that locale. Every getResource
 * overload ends in ResourceDocument.getResource, which falls back to the caller's default when a
 * key or translation is missing. The file also holds small file-system helpers and enum-to-text
 * mappings.
 */
using System;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

namespace IXRIRIA.Trace
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Null until LoadDocument succeeds; the static getResource overloads call through it, so
        /// LoadDocument must have run first.
        /// </summary>
        public static ResourceDocument Document
        {
            get;
            set;
        }

        public static void LoadDocument(string langEx = "")
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string resourceName = "PeldeVia.resource.xml";
            // An override code set here is kept in the static LangCodeEx and makes MakeKeyList
            // ignore the UI culture; an empty argument leaves any earlier override in place.
            if (!string.IsNullOrEmpty(langEx))
                ResourceDocument.LangCodeEx = langEx;

            // The name must match the embedded item's manifest name, namespace prefix included; if
            // it does not, the stream is null and the StreamReader constructor throws.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    String result = sr.ReadToEnd();
                    DeSerializeXML(result);
                    // This has to come after DeSerializeXML, because Locale is only chosen inside
                    // MakeKeyList.
                    IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.SetLanguage(Document.Locale.ToString());
                }
            }
        }

        public static string getResource(enLocale locale, string key, string defaultValue)
        {
            return Document.getResource(locale, key, defaultValue);
        }

        public static string getResource(string key, string defaultValue)
        {
            return getResource(Document.Locale, key, defaultValue);
        }

        public static string getResource(string key)
        {
            // Passing string.Empty means a missing key or translation comes back as an empty
            // string rather than null.
            return getResource(Document.Locale, key, string.Empty);
        }

        /// <summary>
        /// Produces the indented XML text of Document, creating an empty document first if none is
        /// loaded; any failure returns an empty string.
        /// </summary>
        private static string Serialize()
        {
            try
            {
                if (Document == null)
                    Document = new ResourceDocument();

                XmlSerializer ser = new XmlSerializer(typeof(ResourceDocument));

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = Encoding.UTF8;

                StringBuilder xml = new StringBuilder();

                XmlWriter writer = XmlWriter.Create(xml, settings);

                ser.Serialize(writer, Document);
                // Flush pushes the writer's buffered output into the StringBuilder before the text
                // is read from it.
                writer.Flush();
                return xml.ToString();
            }
            catch (System.Exception ex)
            {
                return "";
            }
            finally
            {
            }
        }

        private static void DeSerializeXML(string xml)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(ResourceDocument));

                using (StringReader sr = new StringReader(xml))
                {
                    using (XmlReader xr = XmlReader.Create(sr))
                    {
                        Document = (ResourceDocument)ser.Deserialize(xr);
                        // KeyList is XmlIgnore, so the serializer leaves it as the constructor's
                        // empty list; it has to be rebuilt after every deserialization or every
                        // lookup would miss.
                        Document.MakeKeyList();
                    }
                }
                return;
            }
            catch (System.Exception ex)
            {
                // Any parse error is wrapped, with the full text of the original exception, in a
                // new exception that propagates out of LoadDocument.
                throw new System.Exception("DeSerializeXML::" + ex.ToString());
            }
            finally
            {
                // GetTotalMemory(true) forces a full garbage collection, so one runs after every
                // load, whether it succeeded or failed.
                GC.GetTotalMemory(true);
            }
        }

        public static bool DeleteFile(string path, string fileName)
        {
            bool bRtn = false;

            // path and fileName are joined by plain concatenation, so path must already end with a
            // separator. Returns false when the file is missing or cannot be deleted.
            if (File.Exists(string.Format("{0}{1}", path, fileName)))
            {
                try
                {
                    File.Delete(path + fileName);
                    bRtn = true;
                }
                catch (System.Exception ex)
                {
                    bRtn = false;
                }
            }
            return bRtn;
        }

        public static bool DeleteFolder(string path)
        {
            bool bRtn = false;

            try
            {
                DirectoryInfo di = new DirectoryInfo(path);
                // A folder that does not exist counts as success and returns true.
                if (di.Exists)
                {
                    // Directory Attribute를 Normal로 함(삭제 못하는 디렉토리가 있음)
                    System.IO.DirectoryInfo dir = new DirectoryInfo(path);
                    System.IO.FileInfo[] files = dir.GetFiles("*.*", System.IO.SearchOption.AllDirectories);

                    foreach (FileInfo fi in files)
                    {
                        // Resetting every file, in subfolders too, to Normal clears read-only
                        // flags that would make the recursive delete fail.
                        fi.Attributes = FileAttributes.Normal;
                    }

                    // 디렉토리 삭제
                    Directory.Delete(path, true);
                }
                bRtn = true;
            }
            catch (System.Exception ex)
            {
                bRtn = false; //그냥 리턴해버린다.
            }
            return bRtn;
        }

        /// <summary>
        /// Any value without a case here returns an empty string.
        /// </summary>
        public static string GetModuleDescription(enModuleType md)
        {
            string stRet = "";

            switch (md)
            {
                case enModuleType.belveLia:
                    stRet = "i-MATRIX";
                    break;
                case enModuleType.iCANVAS:
                    stRet = "i-CANVAS";
                    break;
                case enModuleType.iServer:
                    stRet = "MATRIX SERVER";
                    break;
                case enModuleType.iADMIN:
                    stRet = "MATRIX ADMIN";
                    break;
            }
            return stRet;
        }


        /// <summary>
        /// Each listed category maps to its own enum name as text; a category without a case
        /// returns an empty string.
        /// </summary>
        public static string GetCheckCategoryDescription(enCheckCategory checkCategory)
        {
            string stRet = "";

            switch (checkCategory)
            {
                case enCheckCategory.CHECK_MATRIX:
                    stRet = "CHECK_MATRIX";
                    break;
                case enCheckCategory.CHECK_CLIENT_INFO:
                    stRet = "CHECK_CLIENT_INFO";
                    break;
                case enCheckCategory.CHECK_CLIENT_OPERATE:
                    stRet = "CHECK_CLIENT_OPERATE";
                    break;
                case enCheckCategory.CHECK_START:
                    stRet = "CHECK_START";
                    break;
                case enCheckCategory.CHECK_END:
                    stRet = "CHECK_END";
                    break;
                case enCheckCategory.CHECK_belveLia:
                    stRet = "CHECK_belveLia";
                    break;
                case enCheckCategory.CHECK_iCANVAS:
                    stRet = "CHECK_iCANVAS";
                    break;

            }

            return stRet;
        }

    }

 

    /// <summary>
    /// Root object of the embedded XML: only Resources is read from the file, while Locale and
    /// KeyList are filled in after loading.
    /// </summary>
    [XmlRoot]
    public class ResourceDocument
    {
        public ResourceDocument()
        {
            this.KeyList = new List<string>();
            this.Resources = new List<Resource>();
        }

        ~ResourceDocument()
        {
            Resources = null;
        }

        [XmlIgnore]
        public enLocale Locale { get; set; }

        /// <summary>
        /// Static, so an override applies to every ResourceDocument, including one deserialized
        /// later.
        /// </summary>
        public static string LangCodeEx
        {
            get;
            set;
        }

        /// <summary>
        /// Parallel to Resources: the name at index i belongs to Resources[i], which getResource
        /// relies on when it finds an entry through IndexOf.
        /// </summary>
        [XmlIgnore]
        public List<string> KeyList { get; set; }

        [XmlArray]
        public List<Resource> Resources { get; set; }

        public void MakeKeyList()
        {
            this.KeyList = new List<string>();
            foreach (Resource r in Resources)
            {
                this.KeyList.Add(r.Name);
            }

            // With no override, the locale comes from the current thread's UI culture name; for
            // example "pt-BR" maps to pt, and a culture not listed, such as "fr-FR", falls to en.
            string culName = Thread.CurrentThread.CurrentUICulture.Name;

            if (string.IsNullOrEmpty(LangCodeEx))
            {
                switch (culName)
                {
                    case "ko-KR":
                        Locale = enLocale.ko;
                        break;
                    case "ja-JP":
                        Locale = enLocale.jp;
                        break;
                    case "pt-PT":
                    case "pt-BR":
                        Locale = enLocale.pt;
                        break;
                    case "en-AU":
                    case "en-BZ":
                    case "en-CA":
                    case "en-CB":
                    case "en-IE":
                    case "en-JM":
                    case "en-NZ":
                    case "en-PH":
                    case "en-ZA":
                    case "en-TT":
                    case "en-GB":
                    case "en-US":
                    case "en-ZW":
                        Locale = enLocale.en;
                        break;
                    case "zh-CN":
                    case "zh-HK":
                    case "zh-MO":
                    case "zh-SG":
                    case "zh-TW":
                    case "zh-CHS":
                    case "zh-CHT":
                        Locale = enLocale.ch;
                        break;
                    case "pl-PL":
                        Locale = enLocale.pl;
                        break;
                    case "Cy-uz-UZ":
                    case "Lt-uz-UZ":
                    case "uz-Cyrl-UZ":
                    case "uz-Latn-UZ":
                        Locale = enLocale.uz;
                        break;
                    case "ru-RU":
                        Locale = enLocale.ru;
                        break;
                    default:
                        Locale = enLocale.en;
                        break;
                }
            }
            else
            {
                // With an override, only KO, CH and JP select their own locale; every other code,
                // listed or not, selects en.
                switch (LangCodeEx.ToString().ToUpper())
                {
                    case "KO":
                        Locale = enLocale.ko;
                        break;
                    case "CH":
                        Locale = enLocale.ch;
                        break;
                    case "JP":
                        Locale = enLocale.jp;
                        break;
                    case "EN":
                    case "PT":
                    case "PL":
                    case "UZ":
                    case "ru":
                        Locale = enLocale.en;
                        break;
                    default:
                        Locale = enLocale.en;
                        break;
                }
            }

        }

        public string getResource(string key, string defaultValue)
        {
            return this.getResource(this.Locale, key, defaultValue);
        }

        public string getResource(enLocale locale, string key, string defaultValue)
        {
            string ret = "";
            try
            {
                if (Resources == null)
                {
                    return defaultValue;
                }

                // IndexOf returns the first match, so when two resources share a name the earlier
                // one wins; an unknown key leaves ret empty and the default is used.
                if (this.KeyList.Contains(key))
                {
                    Resource resource = this.Resources[this.KeyList.IndexOf(key)];

                    // Any locale without its own case, ko included, reads the Kor text.
                    switch (locale)
                    {
                        case enLocale.ch:
                            ret = resource.Chn;
                            break;
                        case enLocale.en:
                            ret = resource.Eng;
                            break;
                        case enLocale.jp:
                            ret = resource.Jpn;
                            break;
                        case enLocale.pt:
                            ret = resource.Prt;
                            break;
                        case enLocale.pl:
                            ret = resource.Pol;
                            break;
                        case enLocale.uz:
                            ret = resource.Uzb;
                            break;
                        case enLocale.ru:
                            ret = resource.Rus;
                            break;
                        case enLocale.ko:
                        default:
                            ret = resource.Kor;
                            break;
                    }
                }

                // An empty or missing translation for the chosen language falls back to
                // defaultValue, not to another language's text.
                if (string.IsNullOrEmpty(ret))
                    ret = defaultValue;

                // Turns the two-character escapes stored in the XML into real control characters;
                // for example, stored text A, backslash, n, B becomes A, a line break, then B.
                return ret.Replace("\\n", "\n").Replace("\\r", "\r");
            }
            catch
            {
                // Any exception during the lookup returns defaultValue unchanged, without the
                // escape conversion.
                return defaultValue;
            }
        }
    }

    /// <summary>
    /// One keyed entry of the table: Name is read from an XML attribute, and each language's text
    /// from a child element with the same name as the property.
    /// </summary>
    public class Resource
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement]
        public string Kor { get; set; }

        [XmlElement]
        public string Eng { get; set; }

        [XmlElement]
        public string Jpn { get; set; }

        [XmlElement]
        public string Chn { get; set; }

        [XmlElement]
        public string Pol { get; set; }

        [XmlElement]
        public string Prt { get; set; }

        [XmlElement]
        public string Uzb { get; set; }

        [XmlElement]
        public string Rus { get; set; }

        /// <summary>
        /// Formats the entry as its name, a colon and its Kor text, for example "Title : X".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} : {1}", this.Name, this.Kor);
        }
    }
}
