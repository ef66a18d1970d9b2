/*
 * Assigns a value either to a workflow variable or to an Excel range, taking it from the FromObj
 * argument or from the result of a child activity. Execute chooses the path. When ValueType is
 * Activity, it schedules From, and each completion callback hands the child's result to
 * SetToRangeValue. Otherwise FromObj is read at once. SetToRangeValue writes into the range
 * addressed by To. When To evaluates to an empty string, it writes instead into the variable named
 * by To's expression text.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    using IXRIRIA.MATRIX.MultiLanguagePack;
    using IXRIRIA.ZENRELIO.Core.Data;
    using IXRIRIA.ZENRELIO.Core.Util;
    using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
    using Microsoft.Office.Interop.Excel;
    using System;
    using System.Activities;
    using System.Activities.Expressions;
    using System.Activities.Presentation.Metadata;
    using System.ComponentModel;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using DataTable = System.Data.DataTable;

    [Designer(typeof(XLAssignDesigner))]
    public sealed class XLAssign : XLActivityBase<bool>
    {
        /// <summary>
        /// Backing field for To. The getter and setter keep it paired with _rngTo through the
        /// base-class sync helpers.
        /// </summary>
        private InArgument<string> _to;
        private Range _rngTo;
        public InArgument<object> FromObj { get; set; }

        public Activity InternalAssign { get; set; }
        public Activity From { get; set; }

        public InArgument<string> To
        {
            get
            {
                // Syncs _to with _rngTo on every read, before the field is returned.
                SyncArgumentFromObject(ref _to, _rngTo);
                return this._to;
            }
            set
            {
                // Sync failures are logged and swallowed, so setting To does not throw, even
                // though _to has already been assigned by then.
                try
                {
                    this._to = value;
                    SyncObjectFromArgument(ref _rngTo, _to);
                }
                catch (Exception ex) {  MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString()); }  
            }
        }

        public enValueType ValueType { get; set; }
        public XLAssign()
        {
            DisplayName = LanguageManager.ActAssign;
        }
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
        }

        protected override void Execute(NativeActivityContext context)
        {
            if (this.ValueType == enValueType.Activity)
            {
                // The checks run in order. An Activity<string> or Activity<MessageBoxResult> child
                // gets its typed callback, and any other Activity<object> gets the generic one. A
                // From matching none of these is not scheduled, and the activity ends with nothing
                // assigned.
                if (this.From is Activity<string>)
                    context.ScheduleActivity((Activity<string>)From, OnStringChildCompleted);
                else if (this.From is Activity<MessageBoxResult>)
                    context.ScheduleActivity((Activity<MessageBoxResult>)From, OnMessageBoxChildCompleted);
                else if (this.From is Activity<object>)
                    context.ScheduleActivity((Activity<object>)From, OnChildCompleted);
                
                // Return without assigning. The write happens in the completion callback once the
                // child finishes.
                return;
            }

            // A Visual Basic expression in To is treated as a variable name. Its text is looked up
            // among the data context's properties, and a name that matches no property is skipped.
            if (To.Expression.GetType() == typeof(Microsoft.VisualBasic.Activities.VisualBasicValue<string>))
            {                
                dynamic bAddress = (Microsoft.VisualBasic.Activities.VisualBasicValue<string>)To.Expression;
                dynamic toValue = context.DataContext.GetProperties()[bAddress.ExpressionText];

                if (toValue != null)
                {
                    toValue.SetValue(context.DataContext, this.FromObj.Get(context));
                }
            }
            else
            {
                SetToRangeValue(context, this.FromObj.Get(context));
            }
        }


        /// <summary>
        /// Writes result to the destination named by To. Any exception is logged and rethrown so
        /// the workflow sees the failure.
        /// </summary>
        private void SetToRangeValue(NativeActivityContext context, Object result)
        {
            try
            {
                var address = To.Get(context);
                if (!string.IsNullOrEmpty(address))
                {
                    var toRange = XLWorkFlowModel.ExcelApp.Range[address];
                    // A DataTable becomes a header row of column names followed by its rows. For
                    // example, a 3-column table anchored at B2 puts headers in B2:D2 and data from
                    // B3 down.
                    if (result is DataTable)
                    {
                        DataTable dt = (DataTable)result;

                        object[,] values = new object[1, dt.Columns.Count];

                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            string columnName = dt.Columns[i].ColumnName;
                            values[0, i] = columnName;
                        }

                        // Widens the anchor to as many columns as the table has, so the one-row
                        // array fills exactly the header cells.
                        var r = toRange.Resize[Type.Missing, System.Convert.ToInt32(dt.Columns.Count)];
                        r.Value = values;

                        // Rows start one row below the anchor, directly under the headers just
                        // written.
                        toRange.Offset[1, 0].CopyFromRecordset(DataConverter.ConvertToRecordset((DataTable)result, false));
                    }
                    else
                        toRange.Value = result;
                }
                else
                {

                    // An empty address falls back to assigning the variable named by To's
                    // expression text, as Execute does.
                    dynamic bAddress = To.Expression;
                    dynamic toValue = context.DataContext.GetProperties()[bAddress.ExpressionText];

                    if (toValue != null)
                    {
                        toValue.SetValue(context.DataContext, result);
                    }
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString()); throw; }  
        }
        
        private void OnChildCompleted(NativeActivityContext context, ActivityInstance inst, object result)
        {
            SetToRangeValue(context, result);
        }

        private void OnStringChildCompleted(NativeActivityContext context, ActivityInstance inst, string result)
        {
            SetToRangeValue(context, result);
        }

        /// <summary>
        /// The result is stored as its enum name; for example, MessageBoxResult.Yes becomes "Yes".
        /// </summary>
        private void OnMessageBoxChildCompleted(NativeActivityContext context, ActivityInstance inst, MessageBoxResult result)
        {
            SetToRangeValue(context, result.ToString());
        }

    }
}
