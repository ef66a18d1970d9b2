/*
 * Undoable action that adds a list of controls to a worksheet and removes them again. Execute
 * passes the shared Items list to AddControl, and undo passes it to RemoveControl. After each step
 * that succeeds, Items is swapped for fresh copies from makeBackup, so the list kept for the next
 * step is not the set of objects just handed to the sheet. Exceptions in either step are logged
 * and not rethrown.
 */
using System;
using System.Collections.Generic;
using MCV.UndoRedo.FrameWork;
using MCV.Model;
using MCV.Common;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.UI.DesignTool;

namespace MCV.UndoRedo.Actions
{
    public class CreateControlsAction : AbstractAction
    {
        List<BaseControlModel> Items;
        WorkSheet Model;
        bool mExecuted = false;

        public CreateControlsAction(WorkSheet sheet, List<BaseControlModel> controls)
        {
            this.Model = sheet;
            Items = controls;
        }

        protected override void ExecuteCore()
        {
            try
            {
                Model.AddControl(Items);
                Items = makeBackup();
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.System, e.ToString());
            }
        }

        protected override void UnExecuteCore()
        {
            try
            {
                // The copies are taken before RemoveControl, so redo gets objects captured in the
                // state they had while still on the sheet.
                List<BaseControlModel> temp = makeBackup();

                Model.RemoveControl(Items);
                Items = temp;

                if (Model.WorkSheetView != null && Model.WorkSheetView.Selection != null)
                {
                    Model.WorkSheetView.Selection.ClearSelection();
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.System, e.ToString());
            }
        }

        private List<BaseControlModel> makeBackup()
        {
            // A throwaway WorkSheet serves only as a container, so its Serialize/DeSerialize pair
            // can clone the controls. The text round trip yields new objects with the same saved
            // state, returned in sheet.Controls order.
            WorkSheet sheet = new WorkSheet();

            foreach (var item in Items)
            {
                sheet.Controls.Add(item);
            }

            string serialized = sheet.Serialize();
            sheet = WorkSheet.DeSerialize(serialized);

            List<BaseControlModel> lst = new List<BaseControlModel>();

            foreach (BaseControlModel item in sheet.Controls)
            {
                lst.Add(item);
            }

            return lst;
        }

    }

}
