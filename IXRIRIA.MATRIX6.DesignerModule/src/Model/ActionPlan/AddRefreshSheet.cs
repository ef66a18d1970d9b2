/*
 * Wires a refresh sequence onto a sheet's refresh button. It finds the sheet by name, then finds
 * or creates the button element among the action model's FLDObject children. It then appends three
 * actions to the button's left-click event: a macro call, a refresh of the dataset, and a second
 * macro call. Existing actions are not checked, so each run appends another set of three. Errors
 * are logged and reported by returning true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;


namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// Add Refresh Sheet Action
    /// </summary>
    /// 
    [DataContract]
    public class AddRefreshSheet : ActionItem 
    {

        /// <summary>
        /// macro after refresh
        /// </summary>
        public string afterMacroName { get; set; }

        /// <summary>
        /// macro before refresh
        /// </summary>
        public string beforeMacroName { get; set; }

        /// <summary>
        /// Target Sheet
        /// </summary>
        public string sheetName { get; set; }

        /// <summary>
        /// Dataset
        /// </summary>
        public string dataset { get; set; }

        /// <summary>
        /// Help Text
        /// </summary>
        public override string HelpText
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Construction
        /// </summary>
        public AddRefreshSheet()
        {
            this.Name = "AddRefreshSheet";
        }

        /// <summary>
        /// checking 
        /// </summary>
        public override object Execute(BelveLiaViewModel vm, BookModel wb, object[] args)
        {
            bool returnResult = false;
            try
            {

                SheetModel sht = wb.Sheets[this.sheetName];

                // The button code comes from the sheet's Code, while the display name of a new
                // button comes from sheetName.
                string btnCode = RefreshAction.GetDefaultButtonCode(sht.Code);

                ControlElement refreshButton = (ControlElement)wb.ActionModel.GetElement(wb.ActionModel.FLDObject.Childs, btnCode);

                // A button is created only when none exists under this code, so a later run reuses
                // it instead of adding a second one.
                if (refreshButton == null)
                {
                    // add refresh  button
                    refreshButton = new ControlElement(btnCode, RefreshAction.GetDefaultButtonName(this.sheetName));
                    refreshButton.ControlType = enControlType.RefreshButton;
                    
                    wb.ActionModel.FLDObject.Childs.Add(refreshButton);
                }

                // get  RefreshButton 
                ActionEvent evt = wb.ActionModel.GetElement(wb.ActionModel.FLDObject.Childs, btnCode).GetEvent(typeof(LButtonClickEvent));

                // Macro names are used as given; null or empty names still produce MacroCallAction
                // entries.
                MacroCallAction before = new MacroCallAction() { MacroName =  this.beforeMacroName   };
                MacroCallAction after = new MacroCallAction() { MacroName = this.afterMacroName };

                RefreshAction rf = new RefreshAction() { DataSets = this.dataset };


                // The order of these Add calls is the run order: the before macro, then the
                // refresh, then the after macro.
                evt.Actions.Add(before);
                evt.Actions.Add(rf);
                evt.Actions.Add(after);
            }
            catch (Exception ex)
            {
                // returnResult becomes true only here, so a true result means the wiring failed.
                returnResult = true;
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.TRACE_ERROR, ex.ToString());
            }
            finally
            {
                RaiseOnExecuteComplete(wb.GetFileArgs());
            }
            return returnResult;
        }


    }
}
