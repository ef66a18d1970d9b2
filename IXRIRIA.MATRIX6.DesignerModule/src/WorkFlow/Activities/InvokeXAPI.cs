/*
 * Workflow code activity holding an enXAPI choice, edited through InvokeXAPIDesigner; running it
 * reads that choice's enum member name as text.
 */
using System;
using System.Activities;
using System.ComponentModel;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    [Designer(typeof(InvokeXAPIDesigner))]
    public sealed class InvokeXAPI : CodeActivity
    {
        public enXAPI XAPIName { get; set; }
        protected override void Execute(CodeActivityContext context) {
            String apiname = XAPIName.ToString();
        }
    }
}
