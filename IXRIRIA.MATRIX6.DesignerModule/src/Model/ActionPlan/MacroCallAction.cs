/*
 * Runs a named Excel macro through the view model when the action executes. Execute logs the start
 * and end, recalculates first if Excel is in manual calculation mode, and sets IsInnerMacroCall on
 * the view model for the duration of the call. It then turns the macro's return value into the
 * action's result. Completion is raised from finally, so callers are notified after a successful,
 * failed or skipped call.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    #region MacroCallAction

    [DataContract]
    public class MacroCallAction : ActionItem
    {

        #region プロパティ(基底クラスのオーバーライド)
        public override string HelpText
        {
            get
            {
                return LanguageManager.msgCallFuntion;
            }
        }
        //Serialize
        #region 基本データ

        public string MacroName
        {
            get
            {
                return getParamString("MacroName", "");
            }
            set
            {
                setParam("MacroName", value);
            }
        }

        #endregion

        #endregion

        public MacroCallAction()
        {
            Name = "Call Macro";
        }

        public override object Execute(Interface.BelveLiaViewModel vm, BookModel wb, object[] args)
        {
            //true:処理成功
            //false:失敗
            bool result = false;
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO, string.Format("MacroCall Start: macroname {0}", this.MacroName));
            Microsoft.Office.Interop.Excel.Application xlapp = (Microsoft.Office.Interop.Excel.Application)vm.AppObject;
            // The mode is only read and compared, never changed, so a workbook in manual mode
            // stays manual after the macro runs.
            XlCalculation usrCalc = xlapp.Calculation;
            try
            {
                if (!string.IsNullOrEmpty(this.MacroName))
                {
                    // The culture is set only when a macro will actually run; an empty MacroName
                    // skips every step in this block.
                    XLCultureHelper.SetXLCulture(); //Excel実行カルチャ指定

                    //手動計算モードの場合は再計算する
                    if (usrCalc == Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationManual)
                        xlapp.Calculate();
                    
                    vm.IsInnerMacroCall = true;
                    try
                    {
                        // The view model's MacroCall method is looked up by name at run time and
                        // given the macro name followed by null for each remaining argument.
                        object ret = InvokeHelper.InvokeMethod(vm, "MacroCall", new object[]{this.MacroName, null, null, null, null, null, null, null
                            , null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null });
                        result = true;
                        // Only a returned boolean false turns the result back to false. A return
                        // of null, true, 0 or a string leaves it true.
                        if(ret != null && ret is bool && ((bool)ret) == false)
                        {
                            // The macro reported failure.
                            result = false;
                        }
                    }
                    finally
                    {
                        // Reset even when the macro throws.
                        vm.IsInnerMacroCall = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the invocation leaves result false, because result is set only
                // after MacroCall returns.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                RaiseOnExecuteComplete(wb.GetFileArgs());
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO, string.Format("MacroCall End: macroname {0}", this.MacroName));
            }
            // False on failure or empty MacroName; an empty MacroName still raises completion.
            return result;
        }


        /// <summary>
        /// Duplicates the action through an XML round-trip into a new instance.
        /// </summary>
        public override object Clone()
        {
            //ACTION複製
            String serial = Global.SerializeXML<MacroCallAction>(this);
            return Global.DeSerializeXML<MacroCallAction>(serial);
        }

    }

    #endregion
}
