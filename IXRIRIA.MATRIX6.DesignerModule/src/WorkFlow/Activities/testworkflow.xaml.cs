using System.Activities;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class TestWorkflow : Activity
    {
    }
}
