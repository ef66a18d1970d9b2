/*
 * Refreshes one sheet's data by taking the per-sheet RefreshAction from Items, keyed by worksheet
 * name, and running it. The target sheet is the first sheet whose Code appears in the first
 * argument string; if none matches, Excel's active sheet is used. On success, this action's
 * completion is raised only when the inner RefreshAction raises its own, which
 * Act_OnExecuteComplete forwards before unsubscribing. On failure, completion is raised at once
 * with ErrorCode -1. PrivacyCheck uses the same active-sheet lookup and defers to the matching
 * RefreshAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// Refresh sheet action
    /// </summary>
    [DataContract]
    public class RefreshSheetAction : ActionItem
    {
        #region Constant
        /// <summary>
        /// refresh Action name
        /// </summary>
        public const string RefreshActionName = "RefreshSheet";
        #endregion
        #region Properties
        /// <summary>
        /// separate for each sheet
        /// </summary>
        private Dictionary<string , RefreshAction> _items;
        #endregion

        #region Construction
        /// <summary>
        /// construction
        /// </summary>
        public RefreshSheetAction()
        {
            this.Name = RefreshActionName;
        }
        #endregion
        #region Help message
        /// <summary>
        /// help message
        /// </summary>
        public override string HelpText
        {
            get { return LanguageManager.msgDataRefreshSheet; }
        }
        #endregion

        /// <summary>
        /// Separate For Sheet - Action
        /// </summary>
        [DataMember]
        public Dictionary<string, RefreshAction> Items { get { return this._items; } set { this._items = value; } }

        /// <summary>
        /// BelveLiaViewModel instance
        /// </summary>
        private BelveLiaViewModel _vm;

        /// <summary>
        /// excuting 
        /// </summary>
        public override object Execute(BelveLiaViewModel vm, BookModel wb, object[] args)
        {
            bool returnResult = false;
            Microsoft.Office.Interop.Excel.Application _ExcelApp = null;
            MatrixFileArgs mtxEvtArgs = null;
            try
            {
                this._vm = vm;
                _ExcelApp = (Microsoft.Office.Interop.Excel.Application)InvokeHelper.GetPropertyValue(_vm, "ExcelApp");
                mtxEvtArgs = wb.GetFileArgs();



                SheetModel activeSheetModel = null;
                try
                {
                    if (args != null && args.Length > 0)
                    {
                        foreach (SheetModel shtModel in wb.Sheets)
                        {
                            // Matching is by substring: an argument "S12" matches a sheet whose
                            // Code is "S1" if that sheet comes first in wb.Sheets.
                            if ((args[0] as string).Contains( shtModel.Code) )
                            {
                                activeSheetModel = shtModel;
                                break;
                            }
                        }
                    }
                }
                catch { }
                if (activeSheetModel == null)
                    activeSheetModel = wb.Sheets[((Worksheet)_ExcelApp.ActiveSheet)];


                // Items is keyed by the worksheet's Excel name, not by the sheet's Code.
                if (this.Items.ContainsKey(activeSheetModel.SheetObject.Name))
                {
                    RefreshAction rAct = this.Items[activeSheetModel.SheetObject.Name];

                    // Subscribed before Execute so that the completion raised by rAct reaches this
                    // action; the handler removes the subscription again.
                    rAct.OnExecuteComplete += new EventHandler<MatrixFileArgs>(this.Act_OnExecuteComplete);

                    // A missing dataset throws into the catch below, which reports the NoDataset
                    // message as the error.
                    if (string.IsNullOrEmpty(rAct.DataSets))
                        throw new Exception(LanguageManager.NoDataset);

                    // refresh it
                    rAct.Execute(vm, wb,args);


                }
                else
                {
                    // A sheet with no entry in Items gets the same NoDataset error.
                    throw new Exception(LanguageManager.NoDataset);
                }
            }
            catch (Exception ex)
            {
                // display error message

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.TRACE_ERROR, ex.ToString());

                // The error is carried in the file arguments, with ErrorCode -1 marking failure
                // for listeners.
                mtxEvtArgs.ErrorMessage = ex.Message;
                mtxEvtArgs.ErrorCode = -1;
                RaiseOnExecuteComplete(mtxEvtArgs);

            }
            return returnResult;
        }

        public bool PrivacyCheck(BookModel wb, MatrixProperty property, BelveLiaViewModel vm)
        {
            try
            {
                // Only PRIVACY_OPTION 1 requires a check; any other value passes at once.
                if (property.PRIVACY_OPTION != 1) return true;
                Microsoft.Office.Interop.Excel.Application _ExcelApp = null;
                this._vm = vm;
                _ExcelApp = (Microsoft.Office.Interop.Excel.Application)InvokeHelper.GetPropertyValue(_vm, "ExcelApp");
                SheetModel activeSheetModel = wb.Sheets[((Worksheet)_ExcelApp.ActiveSheet)];
                if (this.Items.ContainsKey(activeSheetModel.SheetObject.Name))
                {
                    RefreshAction rAct = this.Items[activeSheetModel.SheetObject.Name];
                    return rAct.PrivacyCheck(wb, property, vm);
                }
                else
                {
                    // A sheet without an entry fails the check, and so does any exception.
                    return false;
                }
            }
            catch { return false; }
        }

        /// <summary>
        /// Internal complete event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void Act_OnExecuteComplete(object sender, MatrixFileArgs e)
        {
            RefreshAction rfAction= sender as RefreshAction;

            try
            {
                // Removing through a new delegate works because delegates compare equal when their
                // target and method match. If sender is not a RefreshAction, rfAction is null,
                // this line throws, and the completion is logged but not forwarded.
                rfAction.OnExecuteComplete -= new EventHandler<MatrixFileArgs>(this.Act_OnExecuteComplete);
                RaiseOnExecuteComplete(e);
               
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.TRACE_ERROR, ex.ToString());
            }
        }
    }
}
