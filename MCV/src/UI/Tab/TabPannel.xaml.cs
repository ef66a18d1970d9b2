/*
 * Hosts the tab strip for a document's worksheets. It creates, removes and rebuilds TabItem
 * controls in response to the model's events, keeps an add-tab button as the last child, and shows
 * side columns when the tabs are wider than the visible area. Pressing the left button on a tab
 * captures the mouse and starts a drag. Moving the mouse shows a ghost label and marks the tab
 * under the pointer with a left or right drop side. Releasing either reorders the sheets in the
 * model and rebuilds the strip, or just activates the clicked tab. Each TabItem added here gets
 * the same three mouse handlers, which are removed before the tab is discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using MCV.Common;
using MCV.Model;
using MCV.Collection;

namespace MCV.UI.Tab
{
    /// <summary>
    /// Interaction logic for TabPannel.xaml
    /// </summary>
    public partial class TabPannel : UserControl
    {
        private Model.Document mModel;
        private AddTabItem mAddTabButton;
        /// <summary>
        /// Pointer position in this panel's coordinates when the button went down, used for the
        /// 10-unit threshold before the ghost appears.
        /// </summary>
        private Point mDragStartPoint;
        private bool visibleGhost = false;
        private bool bDragging = false;
        /// <summary>
        /// Tab being dragged; set on press and cleared on release after a drag.
        /// </summary>
        private TabItem mClickedTab = null;
        /// <summary>
        /// Tab currently showing a drop-side marker. It is reset on every move, so at most one tab
        /// is marked at a time.
        /// </summary>
        private TabItem mTargetOverItem = null;
        public TabPannel()
        {
            InitializeComponent();
            // The add button is created once and reused; addTabButton moves it back to the end
            // after every tab change.
            mAddTabButton = new AddTabItem();
            mAddTabButton.Width = 25;
            this.FTabItemPannel.Children.Add(mAddTabButton);
            this.SizeChanged += new SizeChangedEventHandler(TabPannel_SizeChanged);
        }

        void TabPannel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            checkSize();
        }
        private void checkSize(double width = 0)
        {
            // A width of 0 or NaN means no usable total was passed in, so the header grid's
            // measured width is used instead.
            if (width == 0 || double.IsNaN(width))
            {
                width = FHeaderGrid.ActualWidth;
            }
            // When the content is wider than the scroll viewer, the side columns at index 0 and 2
            // get 20 pixels and the view scrolls 300 units right on every call. Otherwise both
            // columns collapse to 0.
            if (width > FHeaderScroll.ActualWidth)
            {
                LayoutRoot.ColumnDefinitions[0].Width = new GridLength(20, GridUnitType.Pixel);
                LayoutRoot.ColumnDefinitions[2].Width = new GridLength(20, GridUnitType.Pixel);
                FHeaderScroll.ScrollToHorizontalOffset(FHeaderScroll.HorizontalOffset + 300);
            }
            else
            {
                LayoutRoot.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                LayoutRoot.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);
            }
        }
        public MCV.Model.Document Model
        {
            set
            {
                // Swapping models unhooks the old model's three events first, so a model that is
                // no longer shown cannot add or remove tabs. The add button receives the new value
                // even when it is null.
                if (mModel != null)
                {
                    mModel.OnModelUpdated -= mModel_OnModelUpdated;
                    mModel.OnWorkSheetCreated -= mModel_OnWorkSheetCreated;
                    mModel.OnWorkSheetDeleted -= mModel_OnWorkSheetDeleted;
                }
                mModel = value;
                if (mModel != null)
                {
                    mModel.OnModelUpdated += mModel_OnModelUpdated;
                    mModel.OnWorkSheetCreated += mModel_OnWorkSheetCreated;
                    mModel.OnWorkSheetDeleted += mModel_OnWorkSheetDeleted;
                }
                mAddTabButton.Model = value;
            }
            get
            {
                return mModel;
            }
        }

        /// <summary>
        /// bring the add tab button to last;
        /// </summary>
        private void addTabButton()
        {
            // Removing and re-adding moves the button to the last child; updateLayout then
            // rechecks overflow using the tab widths.
            FTabItemPannel.Children.Remove(mAddTabButton);
            FTabItemPannel.Children.Add(mAddTabButton);
            updateLayout();
        }

        void mModel_OnWorkSheetDeleted(object sender, MCV.Model.WorkSheetDeletedArgs e)
        {
            // Finds the deleted sheet's tab by comparing WorkSheet references. If no tab matches,
            // only the button position and layout are refreshed.
            MCV.UI.Tab.TabItem targetItem = null;
            foreach (UIElement item in FTabItemPannel.Children)
            {
                if (item is MCV.UI.Tab.TabItem)
                {
                    MCV.UI.Tab.TabItem tabItem = item as MCV.UI.Tab.TabItem;
                    if (tabItem.WorkSheet == e.Sheet)
                    {
                        targetItem = tabItem;
                        break;
                    }
                }
            }
            if (targetItem != null)
            {
                // Unhooking the handlers and calling Clear breaks the removed tab's links to this
                // panel and to its sheet.
                targetItem.MouseLeftButtonDown -= item_MouseLeftButtonDown;
                targetItem.MouseLeftButtonUp -= item_MouseLeftButtonUp;
                targetItem.MouseMove -= item_MouseMove;
                //delete item
                FTabItemPannel.Children.Remove(targetItem);
                targetItem.Clear();
            }
            addTabButton();
        }

        void mModel_OnWorkSheetCreated(object sender, MCV.Model.WorkSheetCreatedArgs e)
        {
            // New tabs are appended, then the add button is moved back behind them.
            MCV.UI.Tab.TabItem tabItem = new MCV.UI.Tab.TabItem(mModel, e.Sheet);
            FTabItemPannel.Children.Add(tabItem);
            tabItem.MouseLeftButtonDown += new MouseButtonEventHandler(item_MouseLeftButtonDown);
            tabItem.MouseLeftButtonUp += new MouseButtonEventHandler(item_MouseLeftButtonUp);
            tabItem.MouseMove += new MouseEventHandler(item_MouseMove);
            addTabButton();
        }
        private void updateLayout()
        {
            // Sums the Width property of every child, including the 25-wide add button. A child
            // whose Width was never set adds NaN, which turns the sum into NaN, and checkSize then
            // falls back to the grid's measured width.
            double totalWidth = 0;
            for (int i = 0; i < FTabItemPannel.Children.Count; i++)
            {
                FrameworkElement item = FTabItemPannel.Children[i] as FrameworkElement;
                totalWidth += item.Width;
            }
            checkSize(totalWidth);
        }

        private void mModel_OnModelUpdated(object sender, MCV.Model.ModelUpdatedArgs e)
        {
            // Rebuilds the whole strip: every old tab is detached and cleared, then one tab per
            // sheet is created in WorkSheets order. The drop handler also calls this directly with
            // null arguments, which are never read.
            foreach (UIElement item in FTabItemPannel.Children)
            {
                if (item is MCV.UI.Tab.TabItem)
                {
                    MCV.UI.Tab.TabItem tabItem = item as MCV.UI.Tab.TabItem;
                    tabItem.MouseLeftButtonDown -= item_MouseLeftButtonDown;
                    tabItem.MouseLeftButtonUp -= item_MouseLeftButtonUp;
                    tabItem.MouseMove -= item_MouseMove;
                    tabItem.Clear();
                }
            }
            // Clearing the children also removes the add button; addTabButton puts it back at the
            // end.
            FTabItemPannel.Children.Clear();
            foreach (MCV.Model.WorkSheet sheet in mModel.WorkSheets)
            {
                MCV.UI.Tab.TabItem tabItem = new MCV.UI.Tab.TabItem(mModel, sheet);
                FTabItemPannel.Children.Add(tabItem);
                tabItem.MouseLeftButtonDown += new MouseButtonEventHandler(item_MouseLeftButtonDown);
                tabItem.MouseLeftButtonUp += new MouseButtonEventHandler(item_MouseLeftButtonUp);
                tabItem.MouseMove += new MouseEventHandler(item_MouseMove);
            }
            addTabButton();
        }
        public bool Dragging
        {
            set
            {
                bDragging = value;
            }
            get
            {
                return bDragging;
            }
        }
        void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TabItem item = sender as TabItem;
            if (item == null) return;
            // Capturing the mouse keeps MouseMove and MouseLeftButtonUp arriving at this tab after
            // the pointer leaves it, which the drag depends on.
            item.CaptureMouse();
            bDragging = true;
            mDragStartPoint = e.GetPosition(this);
            mClickedTab = item;
        }
        void item_MouseMove(object sender, MouseEventArgs e)
        {
            if (bDragging)
            {
                Point currentPoint = e.GetPosition(this);
                // The ghost stays hidden until the pointer has moved more than 10 units
                // horizontally from the press; once shown, it follows every move. It sits 25 units
                // left of the pointer (clamped at 0) and 25 units above the panel, so a pointer at
                // X=100 puts it at (75, -25).
                if (!visibleGhost)
                {
                    if (Math.Abs(mDragStartPoint.X - e.GetPosition(this).X) > 10)
                    {
                        this.ShowHideGhost(true, new Point(Math.Max(0, currentPoint.X - 25), -25), mClickedTab.WorkSheet.Value);
                    }
                }
                else
                {
                    this.ShowHideGhost(true, new Point(Math.Max(0, currentPoint.X - 25), -25), mClickedTab.WorkSheet.Value);
                }
                // The previous marker is cleared before each hit test, so a tab the pointer has
                // left does not keep its thick border.
                if (mTargetOverItem != null)
                {
                    mTargetOverItem.DragOverNone();
                    mTargetOverItem = null;
                }
                HitTestResult result = VisualTreeHelper.HitTest(this, currentPoint);
                if (result != null && result.VisualHit != null)
                {
                    // The visual under the pointer is passed to Utility.HitTestFindControl to
                    // obtain a TabItem as the drop target.
                    mTargetOverItem = Utility.HitTestFindControl<TabItem>(result.VisualHit);
                    if (mTargetOverItem != null)
                    {
                        if (mClickedTab != mTargetOverItem)
                        {
                            // A pointer in the left half of the target marks a drop before it,
                            // otherwise after it. Hovering over the dragged tab itself marks
                            // nothing.
                            if (e.GetPosition(mTargetOverItem).X < mTargetOverItem.ActualWidth / 2)
                            {
                                mTargetOverItem.DragOverLeft();
                            }
                            else
                            {
                                mTargetOverItem.DragOverRight();
                            }
                        }
                        else
                        {
                            mTargetOverItem = null;
                        }
                    }
                }
            }
        }
        void item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TabItem item = sender as TabItem;
                if (item == null) return;
                bool dragProc = false;
                // A press and release without a marked target still passes this check, but
                // mTargetOverItem is null, so only activation happens below.
                if (bDragging && this.mClickedTab != null)
                {
                    bDragging = false;
                    item.ReleaseMouseCapture();
                    if (mTargetOverItem != null)
                    {
                        // Builds the new order in one pass: the source is skipped at its own index
                        // and inserted beside the target at the target's index. With sheets
                        // A,B,C,D, dropping A on the right half of C gives B,C,A,D, and on the
                        // left half gives B,A,C,D.
                        int sourceIndex = mModel.WorkSheets.IndexOf(mClickedTab.WorkSheet.Key);
                        int destIndex = mModel.WorkSheets.IndexOf(mTargetOverItem.WorkSheet.Key);
                        KeyValueCollection tempCollection = new KeyValueCollection();
                        for (int i = 0; i < this.Model.WorkSheets.Count; i++)
                        {
                            if (sourceIndex == i)
                            {
                                continue;
                            }
                            else if (destIndex == i)
                            {
                                if (mTargetOverItem.DragOverType == 1) // left
                                {
                                    tempCollection.Add(mClickedTab.WorkSheet);
                                    tempCollection.Add(mTargetOverItem.WorkSheet);
                                }
                                else
                                {
                                    tempCollection.Add(mTargetOverItem.WorkSheet);
                                    tempCollection.Add(mClickedTab.WorkSheet);
                                }
                            }
                            else
                            {
                                tempCollection.Add(this.Model.WorkSheets[i]);
                            }
                        }
                        //sort items.
                        this.Model.WorkSheets = tempCollection;
                        dragProc = true;
                        mTargetOverItem.DragOverNone();
                        // The dragged sheet is saved before the rebuild, because the rebuild
                        // clears mClickedTab and sets its WorkSheet to null.
                        WorkSheet clickedWorkSheet = mClickedTab.WorkSheet;
                        this.mModel_OnModelUpdated(null, null);
                        Model.SetActiveWorkSheet(clickedWorkSheet, false);
                    }
                    mClickedTab = null;
                    mTargetOverItem = null;
                }
                if (dragProc == false)
                {
                    // When nothing was reordered, releasing simply activates the sender tab's
                    // sheet.
                    Model.SetActiveWorkSheet(item.WorkSheet, false);
                }
            }
            catch (Exception ex)
            {
                // Errors during reordering or activation are logged rather than rethrown.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.exception, ex.ToString());
            }
            // Runs after both success and a logged error, so the ghost is hidden. The early return
            // for a sender that is not a TabItem skips this.
            ShowHideGhost(false, new Point(0, 0), string.Empty);
        }
        private void ShowHideGhost(bool visible, Point pt, string text)
        {
            if (visible == false)
            {
                // visibleGhost mirrors the ghost's visibility so MouseMove knows whether the
                // 10-unit threshold has already been passed.
                visibleGhost = visible;
                FGhostBorder.Visibility = Visibility.Collapsed;
            }
            else
            {
                visibleGhost = visible;
                FGhostBlock.Text = text;
                FGhostBorder.SetValue(Canvas.LeftProperty, pt.X);
                FGhostBorder.SetValue(Canvas.TopProperty, pt.Y);
                FGhostBorder.Visibility = Visibility.Visible;
            }
        }
        private void btnPre_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Each arrow click scrolls by 100 units; the left arrow clamps the offset at 0.
            FHeaderScroll.ScrollToHorizontalOffset(Math.Max(0, FHeaderScroll.HorizontalOffset - 100));
        }

        private void btnNext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FHeaderScroll.ScrollToHorizontalOffset(FHeaderScroll.HorizontalOffset + 100);
        }
    }

}
