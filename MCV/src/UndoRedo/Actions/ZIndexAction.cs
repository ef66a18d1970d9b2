/*
 * Undoable change to the stacking order of a set of controls, which are identified by key. Both
 * constructors build entries holding a key, an old index and a new index. Execute applies each
 * NewIndex and undo applies each OldIndex, calling setZIndex on the control found in the selection
 * panel's sheet and skipping keys that are gone. Each step then reselects a list of the controls
 * it changed.
 */
using System.Collections.Generic;
using System.Linq;
using MCV.UndoRedo.FrameWork;
using MCV.Model;
using MCV.UI.DesignTool;

namespace MCV.UndoRedo.Actions
{
    public class ZIndexAction : AbstractAction
    {
        List<ZIndexControlModel> Items;
        SelectionPannel SelectionPannel;
        /// <summary>
        /// Every selected control gets the same target index. For example, three controls at 2, 5
        /// and 7 all move to 10, and each one's original index is kept for undo.
        /// </summary>
        public ZIndexAction(SelectionPannel sp, List<BaseControlModel> selectedItems, int newZIndex)
        {
            this.SelectionPannel = sp;
            Items = new List<ZIndexControlModel>();
            foreach (var item in selectedItems)
            {
                Items.Add(new ZIndexControlModel(item.Key, item.ZIndex, newZIndex));
            }
        }

        /// <summary>
        /// Prebuilt entries are used as they are, so targets can differ per control. The list is
        /// kept by reference and not copied.
        /// </summary>
        public ZIndexAction(SelectionPannel sp, List<BaseControlModel> selectedItems, List<ZIndexControlModel> indexModels)
        {
            this.SelectionPannel = sp;
            Items = indexModels;
        }

        protected override void ExecuteCore()
        {
            List<BaseControlModel> lst = new List<BaseControlModel>();
            foreach (var item in Items)
            {
                if (!SelectionPannel.Model.Controls.ContainsKey(item.Key))
                    continue;

                var control = SelectionPannel.Model.Controls[item.Key] as BaseControlModel;
                // After redo, only controls currently marked as selected are passed to Select.
                if (control.IsSelected) lst.Add(control);
                control.setZIndex(item.NewIndex);
            }
            if(SelectionPannel != null)
                SelectionPannel.Select(lst);
        }

        protected override void UnExecuteCore()
        {
            List<BaseControlModel> lst = new List<BaseControlModel>();
            foreach (var item in Items)
            {
                if (!SelectionPannel.Model.Controls.ContainsKey(item.Key))
                    continue;

                var control = SelectionPannel.Model.Controls[item.Key] as BaseControlModel;
                // Undo reselects every control it restored, whether or not that control was
                // selected.
                lst.Add(control);
                control.setZIndex(item.OldIndex);
            }
            if (SelectionPannel != null)
                SelectionPannel.Select(lst);
        }
    }

    /// <summary>
    /// Public so callers can build per-control entries for the list-taking constructor.
    /// </summary>
    public class ZIndexControlModel
    {
        public ZIndexControlModel(string key, int before, int after)
        {
            this.Key = key;
            this.OldIndex = before;
            this.NewIndex = after;
        }
        public string Key { get; set; }
        public int OldIndex { get; set; }
        public int NewIndex { get; set; }
    }
}
