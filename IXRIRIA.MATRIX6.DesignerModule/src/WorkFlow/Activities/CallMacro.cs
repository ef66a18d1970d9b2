/*
 * Workflow activity that runs a named workbook macro through the view model and stores the macro's
 * return value as its result. Execute reads the macro name, recalculates a workbook left in manual
 * calculation mode, and raises IsInnerMacroCall only around the call itself. DiagramText builds
 * the label shown on the designer surface from the display name and the macro-name expression
 * text. Errors in both paths are logged instead of thrown.
 */
using System;
using IXRIRIA.ZENRELIO.Core.Extensions;
using System.Activities;
using IXRIRIA.ZENRELIO.Core.Util;
using System.ComponentModel;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.PropertyEditing;using System.Collections.ObjectModel;
using System.Activities.Presentation.View;
using System.Windows;
using System.Windows.Controls;
using MCV.Model;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using System.Activities.Expressions;
using System.Activities.Presentation;
using System.Activities.Statements;
using System.Runtime.Remoting;
using Microsoft.Office.Interop.Excel;

using IXRIRIA.MATRIX6.WorkFlowCore.Activities;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    [Designer(typeof(CallMacroDesigner))]
    public sealed class CallMacro : XL.XLActivityBase<object>
    {
        public InArgument<object> MacroName { get; set; }
        public ObservableCollection<KeyValueItem> Args { get; set; }

        /// <summary>
        /// Example, with default display name D and a macro-name expression whose text is M: an
        /// untouched activity shows "D M", while one renamed to S shows S, a line break, then "D
        /// M".
        /// </summary>
        public override string DiagramText
        {
            get
            {
                string retText = this.DisplayName;
                try
                {
                    string action = "";
                    // The expression is read through dynamic, so a null MacroName or an expression
                    // without ExpressionText throws; the catch logs it and the label stays as
                    // DisplayName alone.
                    action = ((dynamic)this.MacroName.Expression).ExpressionText;
                    if (string.Compare(this.DisplayName, LanguageManager.ActCallMacro) == 0)
                    {
                        if (!string.IsNullOrEmpty(action))
                            retText += string.Format(" {0}", action);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(action))
                            retText += string.Format("\n{0} {1}", LanguageManager.ActCallMacro, action);
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
                }
                return retText;
            }
        }

        public CallMacro()
        {
            Args = new ObservableCollection<KeyValueItem>();
            this.DisplayName = LanguageManager.ActCallMacro;
        }

        protected override void Execute(NativeActivityContext context)
        {
            try
            {
                GetArguments(context);

                object retValue = null;
                string macroName = Convert.ToString(this.MacroName.Get(context));
                // The calculation mode is read before the name check, so _wfmodel must be set even
                // when no macro is named.
                XlCalculation tempCalcOption = _wfmodel.XLApp.Calculation;
                if (!string.IsNullOrEmpty(macroName))
                {
                    XLCultureHelper.SetXLCulture();
                    // In manual mode formulas do not recalculate by themselves, so Calculate runs
                    // once before the macro reads the sheet.
                    if (tempCalcOption == XlCalculation.xlCalculationManual)
                        _wfmodel.XLApp.Calculate();

                    // The flag is raised only for the duration of the call; if the call throws,
                    // the flag is still cleared and the catch below logs it.
                    _wfmodel.ViewModel.IsInnerMacroCall = true;
                    try
                    {
                        // MacroCall is invoked by name, with the macro name first and every other
                        // slot passed as null.
                        retValue = _wfmodel.ViewModel.InvokeMethod("MacroCall", new object[] { macroName, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null });
                    }
                    finally
                    {
                        _wfmodel.ViewModel.IsInnerMacroCall = false;
                    }

                    // An empty macro name skips this line, leaving Result unset.
                    this.Result.Set(context, retValue);
                }

            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the workflow goes on to its next step.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
            }
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
        }
    }
}
