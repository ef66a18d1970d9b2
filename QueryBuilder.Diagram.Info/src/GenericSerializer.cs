using System.Xml;
using System.Xml.Serialization;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// Writes an object as an element of an XML stream that is already being written, and reads it
    /// back from the reader's current element.
    /// </summary>
    public static class GenericSerializer
    {
        public static void Serialize<T>(T value, XmlWriter writer)
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            new XmlSerializer(typeof(T)).Serialize(writer, value, namespaces);
        }

        public static T Deserialize<T>(XmlReader reader)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
