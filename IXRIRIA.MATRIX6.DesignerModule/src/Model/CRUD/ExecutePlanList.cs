using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.CRUD
{
    /// <summary>The batch save plans of a book (kept in the book XML as ExecutePlanListInfo).</summary>
    [DataContract]
    public class ExecutePlanList
    {
        [DataMember] public List<ExecutePlan> ExecuteList { get; set; }

        public ExecutePlanList()
        {
            ExecuteList = new List<ExecutePlan>();
        }

        public ExecutePlanList Clone()
        {
            return Util.Global.DeepClone<ExecutePlanList>(this);
        }
    }
}
