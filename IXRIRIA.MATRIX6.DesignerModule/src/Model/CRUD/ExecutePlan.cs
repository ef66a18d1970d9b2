using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.CRUD
{
    /// <summary>A named batch save plan: its steps in order.</summary>
    [DataContract]
    public class ExecutePlan
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public List<Execute> ExecuteList { get; set; }

        public ExecutePlan()
        {
            ExecuteList = new List<Execute>();
        }

        public string SerializeXML()
        {
            return Util.Global.SerializeXML<ExecutePlan>(this);
        }
    }
}
