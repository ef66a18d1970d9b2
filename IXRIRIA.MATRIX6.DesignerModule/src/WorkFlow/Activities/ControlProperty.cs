/*
 * Workflow activity that shows or hides a named control and enables or disables it when the
 * workflow runs. The designer stores SheetName and ControlName as plain strings, and Visible and
 * Enable are fixed at design time, not evaluated arguments. Execute forwards the control name and
 * both flags to the current workflow model's XAPI as two SetControlProperty calls.
 */
using System;
using IXRIRIA.ZENRELIO.Core.Extensions;

using System.Activities;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System.ComponentModel;
using MCV.Model;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using System.Windows.Resources;
using System.Windows.Controls;

using System.Windows;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;
using System.Activities.Expressions;
using System.Activities.Presentation;
using System.Activities.Statements;
using System.Activities.Presentation.Toolbox;

using System.Activities.Presentation.PropertyEditing;


using System.Windows.Markup;
using System.Windows.Media.Media3D;
using System.Windows.Shell;
using System.Xml.Serialization;
using System.Runtime.Remoting;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    [Designer(typeof(ControlPropertyDesigner))]
    public sealed class ControlProperty : XL.XLActivityBase<bool>
    {
        private string _controlName;
        private BaseControlModel _control;

        public string SheetName { get; set; }

        public string ControlName
        {
            get { return _controlName; }
            set { _controlName = value; }
        }

        public bool Visible { get; set; }
        public bool Enable { get; set; }

        public ControlProperty()
        {
            this.DisplayName = LanguageManager.ActControlProperty;
        }

        protected override void Execute(NativeActivityContext context)
        {
            try
            {
                GetArguments(context);
                // XLWorkFlowModel.CurrentInstance is used here, not the _wfmodel field, and the
                // control is found by ControlName alone.
                XLWorkFlowModel.CurrentInstance.XAPI.InvokeMethod("SetControlProperty", this.ControlName, "Visible", this.Visible);
                // The Enable property is sent under the name "Enabled"; if the Visible call
                // throws, this call is skipped.
                XLWorkFlowModel.CurrentInstance.XAPI.InvokeMethod("SetControlProperty", this.ControlName, "Enabled", this.Enable);
            }
            catch (Exception ex)
            {
                // Errors are logged only, and Result is never set.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
            }
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
        }
    }
}
