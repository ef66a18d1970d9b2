/*
 * Declares the contract for objects that hold action plan items: they create or remove items by
 * name or by ActionEvent, list the supported events and raise a change notification.
 */
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.Elements
{
    public interface IActionListSupport
    {
        void RemoveActionElementItem(string name);

        void CreateActionPlanItem(ActionEvent evt);

        void CreateActionPlanItem(string name);

        ActionEvent[] getSupportActionList();
        event EventHandler<EventArgs> OnActionPlanListChanged;
    }
}
