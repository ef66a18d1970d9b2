/*
 * Converts objects to and from JSON strings with DataContractJsonSerializer, using UTF-8 bytes in
 * a MemoryStream in both directions.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

public class JsonHelper
{
    //序列化方法，把实体转换为Json  
    public static string JsonSerializer<T>(T t)
    {
        DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
        MemoryStream ms = new MemoryStream();
        ser.WriteObject(ms, t);
        string jsonString = Encoding.UTF8.GetString(ms.ToArray());
        ms.Close();
        return jsonString;
    }

    //反序列化方法，将Json<em></em>反序列化为实体  
    public static T JsonDeserialize<T>(string jsonString)
    {
        DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
        MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
        // T must be serializable by DataContractJsonSerializer; JSON that does not match T makes
        // ReadObject throw.
        return (T)ser.ReadObject(ms);
    }
}
