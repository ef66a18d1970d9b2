/*
 * Draws a selection frame around one control model on a design canvas and reports which resize or
 * move action a mouse position means. Setting Model hooks the model's PropertyChanged, registers
 * this frame as the model's SelectionRect and places the frame from the model's bounds. Mouse
 * moves over the frame only update the cursor; the owner can call getMouseActionByPosition itself
 * to get the action. Release unhooks the model and drops the controller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MCV.Model;
using MCV.Common;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.UI.DesignTool
{
    /// <summary>
    /// SelectionRect.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectionRect : UserControl
    {
        #region Constructor
        public SelectionRect()
        {
            InitializeComponent();

        }

        public SelectionRect(SelectionPannel controller, BaseControlModel control)
            : this()
        {
            mSelectionController = controller;
            Model = control;

            this.MouseMove += new MouseEventHandler(SelectionRect_MouseMove);
        }

        private SelectionPannel mSelectionController;

        /// <summary>
        /// Grab band width in device-independent units. The frame is this much wider and taller
        /// than the control, half on each side: a model at left 100 with width 50 gets a frame at
        /// left 97 with width 56.
        /// </summary>
        private const double RESIZER_SIZE = 6;
        #endregion

        #region Properties
        private BaseControlModel mModel;

        public BaseControlModel Model
        {
            get
            {
                return mModel;
            }
            set
            {
                // The previous model is unhooked first, so its later changes no longer move this
                // frame.
                if (mModel != null)
                {
                    mModel.PropertyChanged -= mModel_PropertyChanged;
                }

                mModel = value;

                if (mModel != null)
                {
                    mModel.SelectionRect = this;
                    // The frame is placed before the handler is hooked, so it starts at the
                    // model's current bounds and later changes arrive one property at a time.
                    updateByModel();
                    mModel.PropertyChanged += mModel_PropertyChanged;
                }
            }
        }
        #endregion

        #region  Methods

        private void mModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the edge or size that changed is reapplied, and other property names are
            // ignored; the case labels must match the model's property names exactly.
            switch (e.PropertyName)
            {
                case "Left":
                    this.SetValue(Canvas.LeftProperty, mModel.Left - RESIZER_SIZE / 2);
                    break;
                case "Top":
                    this.SetValue(Canvas.TopProperty, mModel.Top - RESIZER_SIZE / 2);
                    break;
                case "Width":
                    this.Width = mModel.Width + RESIZER_SIZE;
                    break;
                case "Height":
                    this.Height = mModel.Height + RESIZER_SIZE;
                    break;
                default:
                    break;
            }
        }

        private void updateByModel()
        {
            if (mModel != null)
            {
                this.SetValue(Canvas.LeftProperty, mModel.Left - RESIZER_SIZE / 2);
                this.SetValue(Canvas.TopProperty, mModel.Top - RESIZER_SIZE / 2);
                this.Width = mModel.Width + RESIZER_SIZE;
                this.Height = mModel.Height + RESIZER_SIZE;
            }
        }
        #endregion

        private void SelectionRect_MouseMove(object sender, MouseEventArgs e)
        {
            // The position is taken relative to this frame, as the zone tests expect. Only the
            // cursor change is wanted here, so the returned action is discarded and any exception
            // is logged.
            try
            {
                Point p = e.GetPosition(this);

                //スケーリングアクション判定
                this.getMouseActionByPosition(p, this);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Tests the left band first, then the right band, then the middle, each split into top,
        /// bottom and middle rows. In a 56×36 frame, point (2,2) gives ResizeLeftTop, (54,18) gives
        /// ResizeRightMiddle, and (30,20) falls through as Move with the arrow cursor. In a frame
        /// narrower than 12 the left band wins.
        /// </summary>
        public enMouseMoveAction getMouseActionByPosition(Point pt, FrameworkElement cursorElement)
        {
            enMouseMoveAction tAction = enMouseMoveAction.Move;
            Cursor tCursor = Cursors.Arrow;

            //左端
            if (pt.X <= RESIZER_SIZE)
            {
                if (pt.Y <= RESIZER_SIZE)
                {
                    tAction = enMouseMoveAction.ResizeLeftTop;
                    tCursor = Cursors.SizeNWSE;
                }
                else if (pt.Y >= this.ActualHeight - RESIZER_SIZE)
                {
                    tAction = enMouseMoveAction.ResizeLeftBottom;
                    tCursor = Cursors.SizeNESW;
                }
                else
                {
                    tAction = enMouseMoveAction.ResizeLeftMiddle;
                    tCursor = Cursors.SizeWE;
                }
            }
            //右端
            else if (pt.X >= this.ActualWidth - RESIZER_SIZE)
            {
                if (pt.Y <= RESIZER_SIZE)
                {
                    tAction = enMouseMoveAction.ResizeRightTop;
                    tCursor = Cursors.SizeNESW;
                }
                else if (pt.Y >= this.ActualHeight - RESIZER_SIZE)
                {
                    tAction = enMouseMoveAction.ResizeRightBottom;
                    tCursor = Cursors.SizeNWSE;
                }
                else
                {
                    tAction = enMouseMoveAction.ResizeRightMiddle;
                    tCursor = Cursors.SizeWE;
                }
            }
            //中央
            else
            {
                if (pt.Y <= RESIZER_SIZE)
                {
                    tAction = enMouseMoveAction.ResizeCenterTop;
                    tCursor = Cursors.SizeNS;
                }
                else if (pt.Y >= this.ActualHeight - RESIZER_SIZE)
                {
                    tAction = enMouseMoveAction.ResizeCenterBottom;
                    tCursor = Cursors.SizeNS;
                }
            }

            // The cursor is changed only when an element is passed; with null the action is
            // returned and no cursor is touched.
            if (cursorElement != null)
            {
                cursorElement.Cursor = tCursor;
            }

            return tAction;
        }

        /// <summary>
        /// Clearing Model goes through its setter, which unhooks PropertyChanged so the model no
        /// longer moves this frame.
        /// </summary>
        public void Release()
        {
            mSelectionController = null;
            Model = null;
        }
    }
}
