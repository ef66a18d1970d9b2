/*
 * Shows or hides a condition sheet by getting the view model's Module object, then its XAPI
 * object, through reflection and calling XAPI's ActiveConditionSheet method with the sheet name
 * and the show flag. Completion is signalled through RaiseOnExecuteComplete whether or not the
 * call threw. The method returns false on every path. Both settings are kept in the action's
 * parameter store, so the XML round trip in Clone carries them over.
 */
using System;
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
    /// Show or hide a condition sheet.
    /// </summary>
    [DataContract]
    public class ActiveConditionAction : ActionItem
    {
        #region Help message
        /// <summary>
        /// Help message
        /// </summary>
        public override string HelpText
        {
            get { return LanguageManager.msgShowHideCondition; }
        }


        /// <summary>
        /// GetterSetter for IsShow
        /// </summary>
        public bool IsShow
        {
            // Defaults to true when no IsShow parameter is stored, so an action that was never
            // configured shows the sheet.
            get { return this.getParamBoolean("IsShow", true); }
            set { this.setParam("IsShow", value); }
        }

        public string SheetName
        {
            // Empty string when unset; nothing here stops an empty name from being passed on to
            // ActiveConditionSheet.
            get { return this.getParamString("SheetName", ""); }
            set { this.setParam("SheetName", value); }
        }

        #endregion

        #region Construction
        /// <summary>
        /// construction
        /// </summary>
        public ActiveConditionAction()
        {
            this.Name = "ShowHideCondition";
        }
        #endregion
        public override object Execute(BelveLiaViewModel vm, BookModel wb, object[] args)
        {
            bool returnResult = false;
            try
            {
                object m_loadMtxModelClass = InvokeHelper.GetPropertyValue(vm, "Module");

                object m_xapi = InvokeHelper.GetPropertyValue(m_loadMtxModelClass, "XAPI");

                // SheetName is passed as both the first and second argument, followed by IsShow;
                // the returned code is not inspected.
                object rescd = InvokeHelper.InvokeMethod(m_xapi, "ActiveConditionSheet", new object[] { 
                                                                                this.SheetName 
                                                                                , this.SheetName 
                                                                                , this.IsShow 
                                                                                });
            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.TRACE_ERROR, ex.ToString());
            }
            finally
            {
                // Placed in finally so listeners learn of completion even after an error was
                // logged.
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
            // Copies by serializing to XML and reading the result back as a new instance, so only
            // state that survives the serializer reaches the copy.
            string xmlString = Global.SerializeXML(this);
            return Global.DeSerializeXML<ActiveConditionAction>(xmlString);

        }


    }
}
