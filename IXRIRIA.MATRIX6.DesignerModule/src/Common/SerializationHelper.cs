/*
 * Converts objects to and from XML strings with XmlSerializer, taking the type either as a
 * System.Type or as a generic parameter. Serialization writes through a StringWriter.
 * Deserialization reads through an XmlReader that prohibits DTDs and has no resolver, so input
 * containing a DOCTYPE throws instead of being parsed.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public static class SerializationHelper
    {
        /// <summary>
        /// StringWriter reports UTF-16, so the XML declaration in the returned string says
        /// encoding="utf-16" whatever encoding the text is later stored in.
        /// </summary>
        private static string InternalSerializer(System.Type type, object content)
        {
            var stringWriter = new StringWriter();
            var serializer = new XmlSerializer(type);
            serializer.Serialize(stringWriter, content);
            return stringWriter.ToString();
        }

        private static XmlReaderSettings CreateReaderSettings()
        {
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        }

        public static string SerializeToString(System.Type type, object content)
        {
            return InternalSerializer(type, content);
        }

        /// <summary>
        /// typeof(T) is used, so the declared type rather than content.GetType() decides which
        /// members are written.
        /// </summary>
        public static string SerializeToString<T>(T content)
        {
            return InternalSerializer(typeof(T), content);
        }

        public static object DeserializeFromString(System.Type type, string content)
        {
            using (var stringReader = new StringReader(content))
            using (var xmlReader = XmlReader.Create(stringReader, CreateReaderSettings()))
            {
                var serializer = new XmlSerializer(type);
                return serializer.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// XmlSerializer wraps malformed or mismatched XML in an InvalidOperationException, which
        /// propagates to the caller.
        /// </summary>
        public static T DeserializeFromString<T>(string content)
        {
            using (var stringReader = new StringReader(content))
            using (var xmlReader = XmlReader.Create(stringReader, CreateReaderSettings()))
            {
                var serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(xmlReader);
            }
        }
    }
}
