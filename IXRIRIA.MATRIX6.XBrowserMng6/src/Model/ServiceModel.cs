/*
 * Declares a serializable data contract pairing a code with an unsigned process ID, plus a
 * ServiceModel class with no members.
 */
using System.Runtime.Serialization;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    [DataContract]
    public class XLProcessModel
    {
        [DataMember]
        public uint PID { get; set; }
        [DataMember]
        public string Code { get; set; }
        public XLProcessModel(string code, uint pid)
        {
            Code = code;
            PID = pid;
        }
    }
    public class ServiceModel
    {
    }
}
