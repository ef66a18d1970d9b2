/*
 * Workflow activity that carries an Address argument and Script text edited in RScriptDesigner; on
 * execution it loads its arguments through the base GetArguments and logs any exception to the
 * WorkFlow trace, so the workflow is not failed.
 */
using System;
using System.Activities;
using System.ComponentModel;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    [Designer(typeof(RScriptDesigner))]
    public sealed class RScript : XLActivityBase<string>
    {
        public InArgument<object> Address { get; set; }
        public string Script { get; set; }

        protected override void Execute(NativeActivityContext context) {
            try {
                GetArguments(context);
            }
            catch (Exception ex) {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }
}
