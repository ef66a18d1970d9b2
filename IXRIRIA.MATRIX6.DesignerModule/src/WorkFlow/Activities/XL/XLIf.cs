/*
 * Decides which of two branch activities to run in an Excel-driven workflow, based on a left-hand
 * value tested against a condition string. The left value comes from one of three sources picked
 * by LValueType: the value of a chosen Excel range, the result of a child activity, or a boolean
 * expression that skips the condition text. For the first two sources, GetExpressionText joins the
 * value and StringCondition into one expression, ExpressionEvaluator turns it into a bool, and
 * ExecuteBody schedules TrueBody or ElseBody. CheckExpression runs the same checks at design time,
 * both to report validation errors and to build the text the designer shows.
 */
using System;
using System.Activities;
using System.Windows;
using System.ComponentModel;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    [Designer(typeof(XLIfDesigner))]
    public sealed class XLIf : XLActivityBase<bool>
    {
        private InArgument<string> _lvalueRange;
        /// <summary>
        /// The Excel range whose Value is the left operand in Range mode; it is read both at run
        /// time and at design time.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Range _rnglValue;
        private string _tooltip;

        /// <summary>
        /// The getter passes both fields to SyncArgumentFromObject before returning the argument.
        /// The setter stores the argument first and then lets SyncObjectFromArgument work out
        /// _rnglValue from it. If that fails, the error is logged and the argument stays assigned.
        /// </summary>
        public InArgument<string> LValueRange
        {
            get
            {
                SyncArgumentFromObject(ref _lvalueRange, _rnglValue);

                return _lvalueRange;
            }
            set
            {
                try
                {
                    _lvalueRange = value;

                    SyncObjectFromArgument(ref _rnglValue, _lvalueRange);
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, e.ToString());
                }
            }
        }

        public Activity LValueActivity { get; set; }

        public InArgument<object> LValueExpression { get; set; }

        public enValueType LValueType { get; set; }

        /// <summary>
        /// Hidden from the property grid, while ElseBody stays visible there.
        /// </summary>
        [Browsable(false)]
        public Activity TrueBody { get; set; }

        public Activity ElseBody { get; set; }

        /// <summary>
        /// Text appended after the left value to form the expression, such as "&gt; 3"; it is
        /// required in the Range and Activity modes.
        /// </summary>
        public string StringCondition { get; set; }

        public InArgument<bool> ConditionExpression { get; set; }

        /// <summary>
        /// Filled in by the designer with the CheckExpression result, or cleared when that check
        /// throws.
        /// </summary>
        public string ConditionToolTipText { get; set; }

        public XLIf()
        {
            DisplayName = LanguageManager.ActIf;
            // Both branches start as empty named sequences, so ExecuteBody always has a body to
            // schedule unless one is replaced with null.
            TrueBody = new System.Activities.Statements.Sequence() { DisplayName = LanguageManager.SeqConditionTrue };
            ElseBody = new System.Activities.Statements.Sequence() { DisplayName = LanguageManager.SeqConditionElse };
            ConditionToolTipText = LanguageManager.lblInputFormula;
        }

        /// <summary>
        /// In Activity mode an error stops validation before CheckExpression runs. Anything
        /// CheckExpression throws, such as a missing cell address or condition, becomes a
        /// validation error carrying its message.
        /// </summary>
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            try
            {
                if (LValueType == enValueType.Activity)
                {
                    if (LValueActivity == null)
                    {
                        metadata.AddValidationError(LanguageManager.InvalidDropActivity);
                        return;
                    }

                    if (!IsSupportActivity(LValueActivity))
                    {
                        metadata.AddValidationError(LanguageManager.NotSupportActivity);
                        return;
                    }
                }

                CheckExpression(false);
            }
            catch (Exception exp)
            {
                metadata.AddValidationError(exp.Message);
            }
        }

        private bool IsSupportActivity(Activity act)
        {
            bool result = false;

            try
            {
                // The type tests read LValueActivity, not act. Every type accepted here is
                // scheduled by Execute with a matching completion callback.
                if (LValueActivity is Activity<string>) result = true;
                else if (LValueActivity is Activity<object>) result = true;
                else if (LValueActivity is Activity<MessageBoxResult>) result = true;
                else if (LValueActivity is Activity<int>) result = true;
                else if (LValueActivity is Activity<double>) result = true;
                else if (LValueActivity is Activity<long>) result = true;
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }

            return result;
        }

        /// <summary>
        /// With diagramText false this returns a preview: in Range mode it evaluates the expression
        /// against the current cell value and appends the result, and in Activity mode it gives a
        /// placeholder built from the child's name. With diagramText true it returns the expression
        /// text shown on the diagram.
        /// </summary>
        public string CheckExpression(bool diagramText = false)
        {
            string result = "";
            string value = "";

            try
            {
                // Sets the Excel-related culture before any values are formatted or evaluated.
                IXRIRIA.MATRIX6.DesignerModule.Helper.XLCultureHelper.SetXLCulture();

                if (LValueType == enValueType.Range)
                {
                    if (_rnglValue == null) throw new Exception(LanguageManager.InputCelAddress);
                    if (String.IsNullOrEmpty(StringCondition)) throw new Exception(LanguageManager.ConditionTipText);

                    value = GetExpressionText(_rnglValue.Value);

                    if (!diagramText)
                    {
                        bool success = new ExpressionEvaluator<string, bool>(value).EvalWith("");
                        result = String.Format("{0} : {1}", value, success);
                    }
                    else
                    {
                        // The diagram shows the range argument's expression text rather than the
                        // cell's current value.
                        value = GetExpressionText(_lvalueRange.Expression.ToString());
                        result = value;
                    }

                }
                else if (LValueType == enValueType.Activity)
                {
                    if (String.IsNullOrEmpty(StringCondition)) throw new Exception(LanguageManager.ConditionTipText);

                    if (LValueActivity == null) throw new Exception(LanguageManager.InvalidDropActivity);

                    if (!diagramText) result = GetExpressionText(String.Format("[{0} {1}] ", LValueActivity.DisplayName, LanguageManager.ConditionResult));
                    else
                    {
                        string xstr = LValueActivity.DisplayName;

                        try
                        {
                            // Uses the child's DiagramText member if it has one; if the member is
                            // missing, the empty catch keeps DisplayName.
                            dynamic cctm = LValueActivity;
                            xstr = cctm.DiagramText;
                        }
                        catch { }

                        result = GetExpressionText(xstr.Replace("\"", ""));
                    }
                }
            }

            catch (Exception ex)
            {
                // If this marker phrase appears after the start of the message, only the text
                // following it is kept, so the caller gets a shorter reason.
                string tostr = "encountered processing expression";

                int n = ex.Message.IndexOf(tostr);

                if (0 < n) result = ex.Message.Substring(n + tostr.Length);
                else result = ex.Message;

                throw new Exception(result);
            }

            return result;
        }

        /// <summary>
        /// In Activity mode the branch is not chosen here: the child is scheduled with a callback
        /// matching its result type, and that callback runs the evaluation once the child
        /// completes. If the child matches none of the listed types, nothing is scheduled. Any
        /// exception is logged and not rethrown.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            try
            {
                bool result = false;

                switch (LValueType)
                {
                    case enValueType.Range:
                        ExecuteExpressionBody(_rnglValue.Value, context);
                        break;
                    case enValueType.Activity:
                        if (LValueActivity is Activity<string>)
                            context.ScheduleActivity((Activity<string>)LValueActivity, OnStringChildCompleted);
                        else if (LValueActivity is Activity<MessageBoxResult>)
                            context.ScheduleActivity((Activity<MessageBoxResult>)LValueActivity, OnMessageBoxChildCompleted);
                        else if (LValueActivity is Activity<object>)
                            context.ScheduleActivity((Activity<object>)LValueActivity, OnChildCompleted);
                        else if (LValueActivity is Activity<int>)
                            context.ScheduleActivity((Activity<int>)LValueActivity, OnIntChildCompleted);
                        else if (LValueActivity is Activity<double>)
                            context.ScheduleActivity((Activity<double>)LValueActivity, OnDoubleChildCompleted);
                        else if (LValueActivity is Activity<long>)
                            context.ScheduleActivity((Activity<long>)LValueActivity, OnLongChildCompleted);
                        break;
                    case enValueType.Expression:
                        // Expression mode ignores StringCondition and uses the bound boolean
                        // directly.
                        result = context.GetValue(ConditionExpression);

                        ExecuteBody(result, context);

                        break;
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        /// <summary>
        /// If evaluation fails, the error is logged and shown in a message box, and neither body is
        /// scheduled.
        /// </summary>
        private void ExecuteExpressionBody(object value, NativeActivityContext context)
        {
            try
            {
                string symbol = GetExpressionText(value);

                bool result = new ExpressionEvaluator<string, bool>(symbol).EvalWith("");

                ExecuteBody(result, context);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString());
                _wfmodel.ViewModel.ShowMessageBox(ex.Message, "", 0, 0, "");
            }
        }

        /// <summary>
        /// Numbers are placed as they are, followed by a space: 5 with "&gt; 3" gives "5 &gt; 3".
        /// Any other value is quoted and the condition follows with no space: OK with " == \"OK\""
        /// gives "\"OK\" == \"OK\"". If formatting fails, an empty string is returned.
        /// </summary>
        private string GetExpressionText(object value)
        {
            string symbol = "";

            try
            {
                if (ModelItemEx.IsNumber(value)) symbol = String.Format("{0} {1}", value, StringCondition);
                else symbol = String.Format("\"{0}\"{1}", Convert.ToString(value), StringCondition);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, e.ToString());
            }

            return symbol;
        }

        private void ExecuteBody(bool condition, NativeActivityContext context)
        {
            try
            {
                if (!condition) context.ScheduleActivity(ElseBody);
                else context.ScheduleActivity(TrueBody);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        /// <summary>
        /// Each typed completion callback hands the child's result to ExecuteExpressionBody, which
        /// picks the branch.
        /// </summary>
        private void OnChildCompleted(NativeActivityContext context, ActivityInstance inst, object result)
        {
            ExecuteExpressionBody(result, context);
        }

        private void OnStringChildCompleted(NativeActivityContext context, ActivityInstance inst, string result)
        {
            ExecuteExpressionBody(result, context);
        }

        private void OnIntChildCompleted(NativeActivityContext context, ActivityInstance inst, int result)
        {
            ExecuteExpressionBody(result, context);
        }

        private void OnDoubleChildCompleted(NativeActivityContext context, ActivityInstance inst, double result)
        {
            ExecuteExpressionBody(result, context);
        }

        private void OnLongChildCompleted(NativeActivityContext context, ActivityInstance inst, long result)
        {
            ExecuteExpressionBody(result, context);
        }

        private void OnMessageBoxChildCompleted(NativeActivityContext context, ActivityInstance inst, MessageBoxResult result)
        {
            ExecuteExpressionBody(result, context);
        }
    }
}
