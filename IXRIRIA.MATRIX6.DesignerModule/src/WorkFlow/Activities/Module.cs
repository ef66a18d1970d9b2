/*
 * Hands the step's ModuleInfo to the host API's ExecuteModule through a dynamic call, resolved
 * only at run time. The step returns no value, and any failure is logged and rethrown.
 */
using System;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using System.Activities;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.ComponentModel;
using MCV.Model;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    /// <summary>
    /// Workflow step that hands ModuleInfo to the host's ExecuteModule.
    /// </summary>
    [Designer(typeof(ModuleDesigner))]
    public sealed class Module : XL.XLActivityBase<Object>
    {
        public ModuleModel ModuleInfo { get; set; }
        public Module()
        {
            this.DisplayName = "Module";
            // A new step starts with an empty ModuleModel, so it passes that rather than null
            // until the designer replaces it.
            this.ModuleInfo = new ModuleModel();
        }

        protected override void Execute(NativeActivityContext context)
        {
            object result = null;
            try
            {
                GetArguments(context);

                ((dynamic)_wfmodel.XAPI).ExecuteModule(this.ModuleInfo);   

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
                // Rethrowing lets the workflow see the failure, unlike steps that only log; the
                // finally block still sets the null result before the exception leaves.
                throw;
            }
            finally
            {
                // The result is always null, even when the call succeeds.
                this.Result.Set(context, result);
            }
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
        }
    }


}
