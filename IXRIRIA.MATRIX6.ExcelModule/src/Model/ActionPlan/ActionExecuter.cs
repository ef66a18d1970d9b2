using System;
using System.Activities;
using System.Activities.XamlIntegration;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xaml;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.ExcelModule;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// Runs what an event of a book's action plan found: its action items in order (Execute()), or its workflows
    /// (Execute(flows)) with the runtime arguments of the book's workflow model. appSetting: the application's
    /// screen updating is switched off while they run and back on after. OnExecuteComplete follows the run, with
    /// the first error's message.
    /// </summary>
    public class ActionExecuter
    {
        private readonly ExcelViewModel _vm;
        private readonly BookModel _wb;
        private readonly object[] _args;
        private readonly bool _appSetting;

        public ActionExecuter(ExcelViewModel vm, BookModel wb, List<ActionItem> actions, object[] args = null, bool appSetting = false)
        {
            _vm = vm;
            _wb = wb;
            _args = args;
            _appSetting = appSetting;
            Actions = actions ?? new List<ActionItem>();
        }

        public List<ActionItem> Actions { get; private set; }

        public event EventHandler<MatrixFileArgs> OnExecuteComplete;

        public void Execute()
        {
            Run(() =>
            {
                foreach (ActionItem action in Actions.ToList())
                    action.Execute(_vm, _wb, _args);
            });
        }

        public void Execute(List<ActivityBuilder> flows)
        {
            Run(() =>
            {
                if (XLWorkFlowModel.CurrentInstance == null || XLWorkFlowModel.CurrentInstance.Book != _wb)
                    new XLWorkFlowModel(null, _vm, _wb);
                Dictionary<string, object> runtimeArgs = XLWorkFlowModel.CurrentInstance.GetRuntimeArgs();
                foreach (ActivityBuilder flow in flows)
                {
                    var declared = runtimeArgs.Where(a => flow.Properties.Contains(a.Key)).ToDictionary(a => a.Key, a => a.Value);
                    WorkflowInvoker.Invoke(ToActivity(flow), declared);
                }
            });
        }

        /// <summary>The runnable activity of a flow: its XAML as the designer saves it, loaded again.</summary>
        private static Activity ToActivity(ActivityBuilder flow)
        {
            var text = new StringWriter();
            using (var writer = ActivityXamlServices.CreateBuilderWriter(new XamlXmlWriter(text, new XamlSchemaContext())))
                XamlServices.Save(writer, flow);
            return ActivityXamlServices.Load(new StringReader(text.ToString()));
        }

        private void Run(Action run)
        {
            MatrixFileArgs result = _wb.GetFileArgs();
            try
            {
                if (_appSetting) _vm.AppSetting(false);
                run();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                result.ErrorCode = -1;
                result.ErrorMessage = ex.Message;
            }
            finally
            {
                if (_appSetting) _vm.AppSetting(true);
            }
            OnExecuteComplete?.Invoke(this, result);
        }
    }
}
