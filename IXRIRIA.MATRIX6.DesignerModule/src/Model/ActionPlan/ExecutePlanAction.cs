/*
 * Runs a named plan against the current workbook. It gets the XAPI object from the view model's
 * Module through reflection and invokes its ExecutePlan method with the workbook object and
 * PlanName. A result code of zero counts as success and makes the method return true. Any other
 * code returns false, and so does a logged exception. Completion is raised in finally, so it fires
 * on every path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// Execute Plan  Action
    /// </summary>
    [DataContract]
    public class ExecutePlanAction : ActionItem
    {

        #region Fields
        private Range _rng;
        #endregion

        #region Help message
        /// <summary>
        /// Help message
        /// </summary>
        public override string HelpText
        {
            get { return ""; }
        }
        /// <summary>
        /// GetterSetter for PlanName
        /// </summary>
        public string PlanName
        {
            // Empty when unset; the empty name is still passed to ExecutePlan.
            get { return this.getParamString("PlanName", ""); }
            set { this.setParam("PlanName", value); }

        }

        #endregion

        #region Construction
        /// <summary>
        /// construction
        /// </summary>
        public ExecutePlanAction()
        {
            this.Name = "Save Data";
        }
        #endregion

        /// <summary>
        /// checking 
        /// </summary>
        public override object Execute(BelveLiaViewModel vm, BookModel wb, object[] args)
        {
            bool returnResult = false;
            try
            {
                Microsoft.Office.Interop.Excel.Application    _ExcelApp = (Microsoft.Office.Interop.Excel.Application)vm.AppObject;

                object m_loadMtxModelClass = InvokeHelper.GetPropertyValue(vm, "Module");

                object m_xapi = InvokeHelper.GetPropertyValue(m_loadMtxModelClass, "XAPI");

                object rescd = InvokeHelper.InvokeMethod(m_xapi, "ExecutePlan", new object[] { 
                                                                                wb.BookObject 
                                                                                , this.PlanName 
                                                                                });

                string ResposeMessage = null;

                // The cast unboxes, so the returned object must be a boxed long; a boxed int would
                // throw InvalidCastException, which is logged below and leaves the result false.
                if ((long)rescd == 0)
                    ResposeMessage = (string)  InvokeHelper.GetPropertyValue(m_xapi, "ResponseData") ;
                else
                    ResposeMessage = (string)InvokeHelper.GetPropertyValue(m_xapi, "LastErrorMessage");

                // For example, a code of 0 yields true and a code of 5 yields false.
                returnResult = (long)rescd == 0;                
            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.TRACE_ERROR, ex.ToString());
            }
            finally
            {
                RaiseOnExecuteComplete(wb.GetFileArgs());
            }
            return returnResult;
        }
        /// <summary>
        /// cloning Action
        /// </summary>
        /// <returns>cloned action</returns>
        public override object Clone()
        {
            // Copies through an XML round trip, like the other actions, so PlanName is carried
            // over through the parameter store.
            string xmlString = Global.SerializeXML(this);
            return Global.DeSerializeXML<ExecutePlanAction>(xmlString);

        }

    }
}
