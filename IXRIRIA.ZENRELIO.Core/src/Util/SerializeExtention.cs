/*
 * Extension methods that write an object to a stream as DataContract XML and read it back,
 * optionally passing the bytes through MTXEncoder's zip helpers by way of a MemoryStream.
 */
using System.IO;
using System.Runtime.Serialization;
using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    public static class SerializeExtention
    {
        public static void SerializeXml<T>(this T obj, Stream outStream, bool useZip = false)
        {
            // The contract is built from the static type T, so data must be read back with the
            // same T.
            DataContractSerializer xml = new DataContractSerializer(typeof(T));
            if (!useZip)
                xml.WriteObject(outStream, obj);
            else
            {
                using (MemoryStream temp = new MemoryStream())
                {
                    xml.WriteObject(temp, obj);
                    MTXEncoder.ZipStream(temp, outStream);
                }
            }
        }

        public static T DeserializeXml<T>(this Stream xml, bool useZip = false)
        {
            DataContractSerializer deserializer = new DataContractSerializer(typeof(T));
            if (!useZip)
            {
                return (T)deserializer.ReadObject(xml);
            }
            else
            {
                using (MemoryStream temp = new MemoryStream())
                {
                    if (MTXEncoder.UnzipStream(xml, temp))
                        return (T)deserializer.ReadObject(temp);
                    else
                    {
                        // A failed unzip yields default(T), which is null for reference types,
                        // instead of an exception.
                        return default(T);
                    }
                }
            }
        }
    }
}
