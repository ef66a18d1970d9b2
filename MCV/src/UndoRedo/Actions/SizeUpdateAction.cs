/*
 * Records the bounds of resized or moved controls before and after the change, so the change can
 * be redone and undone. For each control, the constructor stores its key, with BackupRectangle as
 * the old bounds and Rectangle as the new bounds. It must therefore be built after the controls
 * already hold their new geometry. Execute and undo look up each key in the selection panel's
 * sheet, apply the new or old rectangle, and then reselect the controls they touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MCV.Model;
using MCV.UndoRedo.FrameWork;
using System.Drawing;
using MCV.UI.DesignTool;

namespace MCV.UndoRedo.Actions
{
    public class SizeUpdateAction : AbstractAction
    {
        List<SizeActionModel> Items;
        SelectionPannel SelectionPannel;
        public SizeUpdateAction(SelectionPannel sp, List<BaseControlModel> selectedList)
        {
            SelectionPannel = sp;
            Items = new List<SizeActionModel>();
            foreach (var item in selectedList)
            {
                // Only the key is kept, not the control object, so replay uses whatever object the
                // sheet holds under that key at the time.
                Items.Add(new SizeActionModel(item.Key, item.BackupRectangle, item.Rectangle));
            }
        }

        protected override void ExecuteCore()
        {
            List<BaseControlModel> lst = new List<BaseControlModel>();
            foreach (var item in Items)
            {
                // A key that is no longer on the sheet, for example after its control was deleted,
                // is skipped instead of failing the whole action.
                if (!SelectionPannel.Model.Controls.ContainsKey(item.Key))
                    continue;

                var control = SelectionPannel.Model.Controls[item.Key] as BaseControlModel;
                lst.Add(control);
                // The four setters run between BeginUpdate and EndUpdate. Any exception they throw
                // is swallowed, so EndUpdate is still reached.
                control.BeginUpdate();
                try
                {
                    control.setLeft(item.NewRectangle.Left);
                    control.setTop(item.NewRectangle.Top);
                    control.setWidth(item.NewRectangle.Width);
                    control.setHeight(item.NewRectangle.Height);
                }
                catch (Exception)
                {
                }
                control.EndUpdate();
            }
            // Only controls found on the sheet are reselected; if none were found, Select receives
            // an empty list.
            if (SelectionPannel != null)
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
                lst.Add(control);
                control.BeginUpdate();
                try
                {
                    // This is the same path as ExecuteCore but uses OldRectangle. For example, it
                    // restores 10,10,50,20 after a resize that produced 10,10,80,20.
                    control.setLeft(item.OldRectangle.Left);
                    control.setTop(item.OldRectangle.Top);
                    control.setWidth(item.OldRectangle.Width);
                    control.setHeight(item.OldRectangle.Height);
                }
                catch (Exception)
                {
                }
                control.EndUpdate();
            }
            if (SelectionPannel != null)
                SelectionPannel.Select(lst);
        }

    }

    /// <summary>
    /// One control's key with its bounds before and after. Rectangle is a struct, so the stored
    /// values are copies taken at construction.
    /// </summary>
    class SizeActionModel
    {
        public SizeActionModel(string key, Rectangle before, Rectangle after)
        {
            this.Key = key;
            this.OldRectangle = before;
            this.NewRectangle = after;
        }
        public string Key { get; set; }
        public Rectangle OldRectangle { get; set; }
        public Rectangle NewRectangle { get; set; }
    }
}
