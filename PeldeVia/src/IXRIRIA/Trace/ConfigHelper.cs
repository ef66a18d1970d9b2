using System;
using System.Runtime;
using System.Linq.Expressions;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace IXRIRIA.Trace
{
    /// <summary>
    /// Settings for the tool, round-tripped through XmlSerializer to PeldeVia.dat next to the
    /// executable. XmlSerializer needs the public parameterless constructor and public settable
    /// properties; the Serializable attribute is not needed for XML serialization.
    /// </summary>
    [Serializable]
    public class ConfigHelper
    {
        /// <summary>
        /// These defaults apply whenever no file exists or a value is missing from the file,
        /// because XmlSerializer builds the object through this constructor before filling in
        /// elements. Enviroment, Performance and Core default to false.
        /// </summary>
        public ConfigHelper()
        {
            //Default.
            this.Debug = true;
            this.SQL = true;
            this.Error = true;

            ServerPath = "http://127.0.0.1:9090/matrix/";
            LimitRows = 1000;
        }

        #region XMl Property


        /// <summary>
        /// Environment check 
        /// true = on, false = off
        /// </summary>
        [XmlElement("Enviroment")]
        public Boolean Enviroment { get; set; }
        /// <summary>
        /// Performance check 
        /// true = on, false = off
        /// </summary>
        [XmlElement("Performance")]
        public Boolean Performance { get; set; }
        /// <summary>
        /// Query check 
        /// true = on, false = off
        /// </summary>
        [XmlElement("SQL")]
        public Boolean SQL { get; set; }
        /// <summary>
        /// Error check 
        /// true = on, false = off
        /// </summary>
        [XmlElement("Error")]
        public Boolean Error { get; set; }
        /// <summary>
        /// Debug check 
        /// true = on, false = off
        /// </summary>
        [XmlElement("Debug")]
        public Boolean Debug { get; set; }
        /// <summary>
        /// Core check 
        /// true = on, false = off
        /// </summary>
        [XmlElement("Core")]
        public Boolean Core { get; set; }


        /// <summary>
        ///  서버 경로
        /// </summary>
        [XmlElement("ServerPath")]
        public String ServerPath { get; set; }

        /// <summary>
        /// 조회건 설정
        /// </summary>
        [XmlElement("LimitRows")]
        public int LimitRows { get; set; }

        #endregion

        #region Methods

        public string GetConfigPath()
        {
            // ApplicationBase already ends with a separator. The fallback adds one so that both
            // paths are built the same way.
            string sApplicationPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            if (string.IsNullOrEmpty(sApplicationPath))
            {
                sApplicationPath = Environment.CurrentDirectory + @"\";
            }
            return Path.Combine(sApplicationPath, @"PeldeVia.dat");
        }

        /// <summary>
        /// Xml 파일 저장
        /// </summary>
        public void Save()
        {
            // Every exception is swallowed, so a failed save leaves no trace. Deleting first means
            // a failure after the delete leaves no config file at all.
            string thePath = GetConfigPath();

            try
            {
				if(File.Exists(thePath))
                {
                    File.Delete(thePath);
                }
                string strXml = GetXmlString();

                // Append mode is harmless because the file was just deleted. The buffer size is
                // the string length, which must be positive: an empty string would make the
                // constructor throw, and that is swallowed too.
                StreamWriter svConfig = new StreamWriter(thePath, true, System.Text.Encoding.UTF8, strXml.Length);
                svConfig.Write(strXml);
                svConfig.Close();
                svConfig = null;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Xml 파일 읽기
        /// </summary>
        public void Read()
        {
            // A missing file leaves the current values untouched. An unreadable or malformed file
            // is swallowed and likewise changes nothing.
            string thePath = GetConfigPath();

            try
            {
                if (File.Exists(thePath))
                {
                    string strXml = "";
                    StreamReader rdConfig = new StreamReader(thePath, System.Text.Encoding.UTF8);
                    strXml = rdConfig.ReadToEnd();

                    rdConfig.Close();
                    rdConfig = null;

                    // The new instance is thrown away right away; it is replaced by the one
                    // SetSeriallizeXML returns.
                    ConfigHelper config = new ConfigHelper();
                    config = SetSeriallizeXML(strXml);

                    if (config != null)
                    {
                        this.Enviroment = config.Enviroment;
                        this.Performance = config.Performance;
                        this.SQL = config.SQL;
                        this.Error = config.Error;
                        this.Debug = config.Debug;
                        this.Core = config.Core;
                        this.ServerPath = config.ServerPath;
                        this.LimitRows = config.LimitRows;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get XML String
        /// </summary>
        /// <returns>XML String</returns>
        private string GetXmlString()
        {
            // The serializer writes UTF-8 through XmlTextWriter, and StreamReader reads it back
            // with BOM detection, so the returned string does not start with a byte-order mark.
            string strXml = "";
            XmlSerializer xmlseri = new XmlSerializer(typeof(ConfigHelper));
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    xmlTextWriter.Formatting = Formatting.Indented;
                    xmlseri.Serialize(xmlTextWriter, this);
                    // Rewinds only the MemoryStream. The writer is still open, and disposing the
                    // StreamReader first also closes the memory stream, before the writer's own
                    // dispose runs.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    using (StreamReader sr = new StreamReader(memoryStream))
                    {
                        strXml = sr.ReadToEnd();
                    }
                }
            }
            return strXml;
        }


        /// <summary>
        /// XML 파일 값을 class에 설정
        /// </summary>
        /// <param name="strXmlValue">Xml String</param>
        /// <returns>ConfigHelper</returns>
        public ConfigHelper SetSeriallizeXML(string strXmlValue)
        {
            ConfigHelper config = new ConfigHelper();
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ConfigHelper));

            byte[] sByte = StrToByteArray(strXmlValue);

            Stream stream = new MemoryStream(sByte);
            config = (ConfigHelper)xmlSerializer.Deserialize(stream);

            stream.Close();

            return config;
        }

        private byte[] StrToByteArray(string str)
        {
            System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
            return utf8.GetBytes(str);
        }

        #endregion
    }
}
