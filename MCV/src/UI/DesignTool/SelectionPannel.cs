using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.Model;
using MCV.UndoRedo.Actions;
using MCV.UndoRedo.FrameWork;

namespace MCV.UI.DesignTool
{
    /// <summary>
    /// Layer over a sheet's canvas in design mode. A click selects the control under the mouse
    /// (Ctrl adds or removes it), a drag on empty space selects by rectangle, a drag on a selection
    /// frame moves or resizes the selected controls. Adding, deleting, pasting, moving, resizing and
    /// z-order changes go through the sheet's undo stack.
    /// </summary>
    public class SelectionPannel : Canvas, IDesignerSelection
    {
        /// <summary>
        /// Copied controls as sheet XML, shared by all sheets so that controls can be pasted to
        /// another sheet.
        /// </summary>
        private static string sClipboard;

        private readonly WorkSheetUI mView;
        private readonly ActionManager mActions = new ActionManager();
        private readonly List<BaseControlModel> mSelected = new List<BaseControlModel>();
        private readonly List<MenuItem> mMenuItems = new List<MenuItem>();

        private Point mStart;
        private bool mDragging;
        private bool mChanged;
        private enMouseMoveAction mAction;
        private SelectionArea mArea;

        public SelectionPannel(WorkSheetUI view)
        {
            mView = view;
            Model = view.WorkSheet;
            Background = Brushes.Transparent;
            Focusable = true;

            Model.OnControlCreated += Model_OnControlCreated;
            Model.OnControlDeleted += Model_OnControlDeleted;

            MouseLeftButtonDown += SelectionPannel_MouseLeftButtonDown;
            MouseMove += SelectionPannel_MouseMove;
            MouseLeftButtonUp += SelectionPannel_MouseLeftButtonUp;
            KeyDown += SelectionPannel_KeyDown;

            AddMenuItem("CONTEXT_MENU_mCopy", "Copy", Copy);
            AddMenuItem("CONTEXT_MENU_mPaste", "Paste", Paste);
            AddMenuItem("CONTEXT_MENU_mDelete", "Delete", Delete);
            AddMenuItem("CONTEXT_MENU_mBringToFront", "Bring to Front", () => SetZIndex(mSelected.Max(x => x.ZIndex) + 1));
            AddMenuItem("CONTEXT_MENU_mSendToBack", "Send to Back", () => SetZIndex(mSelected.Min(x => x.ZIndex) - 1));
        }

        public WorkSheet Model { get; private set; }

        public event EventHandler<SelectionChangeEventArgs> OnSelectionChanged;

        public int SelectionCount
        {
            get { return mSelected.Count; }
        }

        /// <summary>
        /// Selects exactly the given controls and draws a frame around each.
        /// </summary>
        public void Select(List<BaseControlModel> models)
        {
            foreach (BaseControlModel model in mSelected)
            {
                model.IsSelected = false;
            }
            mSelected.Clear();
            Children.Clear();
            if (models != null)
            {
                foreach (BaseControlModel model in models)
                {
                    if (model == null || mSelected.Contains(model)) continue;
                    AddFrame(model);
                }
            }
            RaiseSelectionChanged();
        }

        public void Select(BaseControlModel model)
        {
            Select(new List<BaseControlModel> { model });
        }

        public void ClearSelection()
        {
            Select((List<BaseControlModel>)null);
        }

        public void Copy()
        {
            if (mSelected.Count == 0) return;
            WorkSheet sheet = new WorkSheet();
            foreach (BaseControlModel model in mSelected)
            {
                model.ReadFromElement();
                sheet.Controls.Add(model);
            }
            sClipboard = sheet.Serialize();
        }

        public void Cut()
        {
            Copy();
            Delete();
        }

        /// <summary>
        /// Adds the copied controls 10 points lower right, with new keys and names, and selects them.
        /// </summary>
        public void Paste()
        {
            if (!CanPaste()) return;
            List<BaseControlModel> models = new List<BaseControlModel>();
            foreach (BaseControlModel model in WorkSheet.DeSerialize(sClipboard).Controls)
            {
                model.Key = Utility.getUniqueKey("CTL");
                model.Left += 10;
                model.Top += 10;
                models.Add(model);
            }
            mActions.RecordAction(new CreateControlsAction(Model, models));
            Select(models);
        }

        public void Delete()
        {
            if (mSelected.Count == 0) return;
            List<BaseControlModel> models = new List<BaseControlModel>(mSelected);
            ClearSelection();
            mActions.RecordAction(new DeleteControlsAction(Model, models));
        }

        public void Undo()
        {
            mActions.Undo();
        }

        public void Redo()
        {
            mActions.Redo();
        }

        public bool CanPaste()
        {
            return !string.IsNullOrEmpty(sClipboard);
        }

        public bool CanUndo()
        {
            return mActions.CanUndo;
        }

        public bool CanRedo()
        {
            return mActions.CanRedo;
        }

        public void Release()
        {
            Model.OnControlCreated -= Model_OnControlCreated;
            Model.OnControlDeleted -= Model_OnControlDeleted;
            foreach (MenuItem item in mMenuItems)
            {
                mView.FRootGridContextMenu.Items.Remove(item);
            }
            mMenuItems.Clear();
            foreach (BaseControlModel model in mSelected)
            {
                model.IsSelected = false;
            }
            mSelected.Clear();
            Children.Clear();
        }

        private void AddFrame(BaseControlModel model)
        {
            SelectionRect frame = new SelectionRect(this, model);
            frame.BorderBrush = Brushes.DodgerBlue;
            frame.BorderThickness = new Thickness(1);
            frame.Background = Brushes.Transparent;
            Children.Add(frame);
            model.IsSelected = true;
            model.BackupControlSize();
            mSelected.Add(model);
        }

        private void RaiseSelectionChanged()
        {
            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(this, new SelectionChangeEventArgs(new List<BaseControlModel>(mSelected)));
            }
        }

        private void AddMenuItem(string resourceKey, string defaultText, Action action)
        {
            MenuItem item = new MenuItem();
            item.Header = LocalizationHelper.getString(resourceKey, defaultText);
            item.Click += (s, e) =>
            {
                try
                {
                    if (mSelected.Count > 0 || action == Paste) action();
                }
                catch (Exception ex)
                {
                    LogManager.WriteLog("SelectionPannel." + defaultText, ex);
                }
            };
            mMenuItems.Add(item);
            mView.FRootGridContextMenu.Items.Add(item);
        }

        private void SetZIndex(int zIndex)
        {
            mActions.RecordAction(new ZIndexAction(this, new List<BaseControlModel>(mSelected), zIndex));
        }

        /// <summary>
        /// A sheet adding controls hands over its undo step: it is run and kept here, and the new
        /// controls are selected.
        /// </summary>
        private void Model_OnControlCreated(object sender, CreateControlEventArgs e)
        {
            if (e.Action == null) return;
            e.Handled = true;
            mActions.RecordAction(e.Action);
            Select(e.Controls);
        }

        private void Model_OnControlDeleted(object sender, ControlListEventArgs e)
        {
            if (e.Controls != null && e.Controls.Any(mSelected.Contains))
            {
                Select(mSelected.Except(e.Controls).ToList());
            }
        }

        /// <summary>
        /// The control under the point, the one on top when several overlap.
        /// </summary>
        private BaseControlModel getControlAt(Point p)
        {
            return Model.Controls.OfType<BaseControlModel>()
                .Where(x => x.Visible && x.Rectangle.Contains((int)p.X, (int)p.Y))
                .OrderByDescending(x => x.ZIndex)
                .FirstOrDefault();
        }

        private SelectionRect getFrameAt(Point p)
        {
            foreach (SelectionRect frame in Children.OfType<SelectionRect>())
            {
                Point q = TranslatePoint(p, frame);
                if (q.X >= 0 && q.Y >= 0 && q.X <= frame.ActualWidth && q.Y <= frame.ActualHeight) return frame;
            }
            return null;
        }

        private void SelectionPannel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Focus();
                mStart = e.GetPosition(this);
                mChanged = false;
                SelectionRect frame = getFrameAt(mStart);
                BaseControlModel hit = getControlAt(mStart);
                if (frame != null && (Keyboard.Modifiers & ModifierKeys.Control) == 0)
                {
                    mAction = frame.getMouseActionByPosition(TranslatePoint(mStart, frame), null);
                }
                else if (hit != null)
                {
                    List<BaseControlModel> models = new List<BaseControlModel>();
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                    {
                        models.AddRange(mSelected);
                        if (!models.Remove(hit)) models.Add(hit);
                    }
                    else
                    {
                        models.Add(hit);
                    }
                    Select(models);
                    mAction = enMouseMoveAction.Move;
                }
                else
                {
                    ClearSelection();
                    mArea = new SelectionArea();
                    Children.Add(mArea);
                    mArea.UpdateRectangle(mStart, mStart);
                }
                foreach (BaseControlModel model in mSelected)
                {
                    model.BackupControlSize();
                }
                mDragging = true;
                CaptureMouse();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void SelectionPannel_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                Point p = e.GetPosition(this);
                if (!mDragging)
                {
                    SelectionRect frame = getFrameAt(p);
                    Cursor = frame == null ? Cursors.Arrow : null;
                    if (frame != null) frame.getMouseActionByPosition(TranslatePoint(p, frame), this);
                    return;
                }
                if (mArea != null)
                {
                    mArea.UpdateRectangle(mStart, p);
                    return;
                }
                double dx = Math.Round(p.X - mStart.X);
                double dy = Math.Round(p.Y - mStart.Y);
                if (dx == 0 && dy == 0) return;
                mChanged = true;
                foreach (BaseControlModel model in mSelected)
                {
                    Resize(model, model.BackupRectangle, dx, dy);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Moves or resizes one control from its bounds at the start of the drag.
        /// </summary>
        private void Resize(BaseControlModel model, System.Drawing.Rectangle from, double dx, double dy)
        {
            double left = from.X, top = from.Y, width = from.Width, height = from.Height;
            switch (mAction)
            {
                case enMouseMoveAction.Move:
                    left += dx; top += dy;
                    break;
                case enMouseMoveAction.ResizeLeftTop:
                    left += dx; width -= dx; top += dy; height -= dy;
                    break;
                case enMouseMoveAction.ResizeCenterTop:
                    top += dy; height -= dy;
                    break;
                case enMouseMoveAction.ResizeRightTop:
                    width += dx; top += dy; height -= dy;
                    break;
                case enMouseMoveAction.ResizeLeftMiddle:
                    left += dx; width -= dx;
                    break;
                case enMouseMoveAction.ResizeRightMiddle:
                    width += dx;
                    break;
                case enMouseMoveAction.ResizeLeftBottom:
                    left += dx; width -= dx; height += dy;
                    break;
                case enMouseMoveAction.ResizeCenterBottom:
                    height += dy;
                    break;
                case enMouseMoveAction.ResizeRightBottom:
                    width += dx; height += dy;
                    break;
            }
            model.setLeft(Math.Max(0, left));
            model.setTop(Math.Max(0, top));
            model.setWidth(Math.Max(1, width));
            model.setHeight(Math.Max(1, height));
        }

        private void SelectionPannel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!mDragging) return;
                mDragging = false;
                ReleaseMouseCapture();
                if (mArea != null)
                {
                    System.Drawing.Rectangle area = mArea.DisplayRectangle;
                    Children.Remove(mArea);
                    mArea = null;
                    Select(Model.Controls.OfType<BaseControlModel>().Where(x => x.Visible && area.IntersectsWith(x.Rectangle)).ToList());
                }
                else if (mChanged)
                {
                    mActions.AddDone(new SizeUpdateAction(this, new List<BaseControlModel>(mSelected)));
                    foreach (BaseControlModel model in mSelected)
                    {
                        model.BackupControlSize();
                    }
                    Model.CalculateDocumentSize();
                    RaiseSelectionChanged();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void SelectionPannel_KeyDown(object sender, KeyEventArgs e)
        {
            bool control = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            if (e.Key == Key.Delete) Delete();
            else if (control && e.Key == Key.C) Copy();
            else if (control && e.Key == Key.X) Cut();
            else if (control && e.Key == Key.V) Paste();
            else if (control && e.Key == Key.Z) Undo();
            else if (control && e.Key == Key.Y) Redo();
            else return;
            e.Handled = true;
        }
    }
}
