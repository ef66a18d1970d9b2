using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    /// <summary>The report the action plan designer edits: its action plan.</summary>
    public class Document
    {
        public ActionPlanModel ActionPlanModel { get; set; }
    }
}
