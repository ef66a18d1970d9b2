/*
 * Shows the active worksheet of a document. It keeps one WorkSheetUI per sheet, places the active
 * one in FBorder and sizes row 1 of LayoutRoot from that sheet's Size. The Model setter subscribes
 * to the document's update, create, delete, activate and mode-change events. The update handler
 * reconciles the whole view list; the create, delete and activate handlers adjust it and call
 * updateActiveSheet. ActiveSheet follows one sheet's PropertyChanged so Size changes resize the
 * row, and in design mode mouse handlers let the user drag the bottom edge, writing the new height
 * back to Size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MCV.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;

namespace MCV.UI
{
    /// <summary>
    /// 工作页面面板
    /// </summary>
    public partial class WorkSheetPannel : UserControl
    {
        #region 成员变量

        /// <summary>
        /// 工作簿Model
        /// </summary>
        private Document mModel;

        /// <summary>
        /// 工作页面集合
        /// </summary>
        private List<WorkSheetUI> mWorkSheetList;

        /// <summary>
        /// 当前工作页面
        /// </summary>
        private WorkSheet activeSheet = null;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public WorkSheetPannel()
        {
            InitializeComponent();
            mWorkSheetList = new List<WorkSheetUI>();
        }

        #endregion

        #region Model

        /// <summary>
        /// 数据模型引用
        /// </summary>
        public Document Model
        {
            get
            {
                return mModel;
            }
            set
            {
                // Handlers are removed from the previous document before subscribing to the new
                // one, so only one document drives this panel.
                if (mModel != null)
                {
                    mModel.OnModelUpdated -= new EventHandler<ModelUpdatedArgs>(mModel_OnModelUpdated);
                    mModel.OnWorkSheetCreated -= new EventHandler<WorkSheetCreatedArgs>(mModel_OnWorkSheetCreated);
                    mModel.OnWorkSheetDeleted -= new EventHandler<WorkSheetDeletedArgs>(mModel_OnWorkSheetDeleted);
                    mModel.OnWorkSheetActivate -= new EventHandler<WorkSheetActivateArgs>(mModel_OnWorkSheetActivate);
                    mModel.OnDocumentModeChanged -= new EventHandler<DocumentModeChangeArgs>(mModel_OnDocumentModeChanged);
                }

                mModel = value;

                if (mModel != null)
                {
                    mModel.OnModelUpdated += new EventHandler<ModelUpdatedArgs>(mModel_OnModelUpdated);
                    mModel.OnWorkSheetCreated += new EventHandler<WorkSheetCreatedArgs>(mModel_OnWorkSheetCreated);
                    mModel.OnWorkSheetDeleted += new EventHandler<WorkSheetDeletedArgs>(mModel_OnWorkSheetDeleted);
                    mModel.OnWorkSheetActivate += new EventHandler<WorkSheetActivateArgs>(mModel_OnWorkSheetActivate);
                    mModel.OnDocumentModeChanged += new EventHandler<DocumentModeChangeArgs>(mModel_OnDocumentModeChanged);
                }
            }
        }

        /// <summary>
        /// 对PannerBox中的工作表进行增减处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mModel_OnModelUpdated(object sender, ModelUpdatedArgs e)
        {
            //检查被关闭的工作表，如存在则移除
            WorkSheetUI worksheetUI;
            // Walks backwards so RemoveAt does not skip the next entry. Views whose sheet key is
            // gone are released and dropped; the rest are rebound to the sheet object now stored
            // under their key.
            for (int i = mWorkSheetList.Count - 1; i >= 0; i--)
            {
                worksheetUI = mWorkSheetList[i];

                if (!mModel.WorkSheets.ContainsKey(worksheetUI.WorkSheet.Key))
                {
                    worksheetUI.Release();
                    mWorkSheetList.RemoveAt(i);
                }
                else
                {
                    worksheetUI.WorkSheet = this.Model.WorkSheets[worksheetUI.WorkSheet.Key] as WorkSheet;
                }
            }

            // The shown view is cleared and set again below, so with no active sheet the border
            // stays empty.
            FBorder.Child = null;
            //检查是否有新增工作表，设定当前工作表
            foreach (WorkSheet workSheet in mModel.WorkSheets)
            {
                worksheetUI = null;
                // Views are matched by reference to the sheet objects rebound above, and sheets
                // with no view get a new one appended. If several sheets are active, the last one
                // in document order ends up shown.
                foreach (WorkSheetUI item in mWorkSheetList)
                {
                    if (item.WorkSheet == workSheet)
                    {
                        worksheetUI = item;
                        break;
                    }
                }
                if (worksheetUI == null)
                {
                    worksheetUI = new WorkSheetUI(workSheet);
                    mWorkSheetList.Add(worksheetUI);
                }

                if (worksheetUI.WorkSheet.IsActive)
                {
                    FBorder.Child = worksheetUI;
                }
            }

            //更新显示工作区的初期高度
            if (mModel.ActiveSheet != null)
            {
                // Initial height: a Size of 0 uses the document's minimum height, a positive Size
                // is used as is, and no active sheet gives 80 px.
                if (mModel.ActiveSheet.Size == 0)
                    LayoutRoot.RowDefinitions[1].Height = new GridLength(mModel.ActiveSheet.getDocumentMinimumSize().Height);
                else
                    LayoutRoot.RowDefinitions[1].Height = new GridLength(mModel.ActiveSheet.Size);
            }
            else
            {
                LayoutRoot.RowDefinitions[1].Height = new GridLength(80);
            }

            // Re-attaches Size tracking to the current active sheet.
            ActiveSheet = Model.ActiveSheet;
        }

        /// <summary>
        /// 当前工作表
        /// </summary>
        public WorkSheet ActiveSheet
        {
            set
            {
                // Detaches from the previous sheet before attaching to the new one, so only one
                // sheet's Size changes resize the row. The property has no getter.
                if (activeSheet != null)
                {
                    activeSheet.PropertyChanged -= new PropertyChangedEventHandler(activeSheet_PropertyChanged);
                }

                activeSheet = value;

                if (activeSheet != null)
                {
                    activeSheet.PropertyChanged += new PropertyChangedEventHandler(activeSheet_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// ActiveSheet 属性变更（菜单激活工作表时）
        /// </summary>
        void updateActiveSheet()
        {
            ActiveSheet = Model.ActiveSheet;
            if (Model.ActiveSheet == null)
            {
                FBorder.Child = null;
            }
            else
            {
                //选中工作表
                foreach (WorkSheetUI worksheetUI in mWorkSheetList)
                {
                    // Shows the first view whose sheet is flagged active.
                    if (worksheetUI.WorkSheet.IsActive)
                    {
                        FBorder.Child = worksheetUI;
                        break;
                    }
                }

                if (mModel.ActiveSheet != null && mModel.ActiveSheet.Controls != null)
                {
                    // A sheet with controls uses its Size, or the minimum document height when
                    // Size is 0. A sheet without controls keeps a positive Size; otherwise both
                    // the row and the sheet's Size become 43. When the control list is null, the
                    // row is 43 px and Size is left unchanged.
                    if (mModel.ActiveSheet.Controls.Count > 0)
                    {
                        if (mModel.ActiveSheet.Size == 0)
                            LayoutRoot.RowDefinitions[1].Height = new GridLength(mModel.ActiveSheet.getDocumentMinimumSize().Height);
                        else
                            LayoutRoot.RowDefinitions[1].Height = new GridLength(mModel.ActiveSheet.Size);
                    }
                    else
                    {
                        if (mModel.ActiveSheet.Size > 0)
                        {
                            LayoutRoot.RowDefinitions[1].Height = new GridLength(mModel.ActiveSheet.Size);
                            mModel.ActiveSheet.Size = mModel.ActiveSheet.Size;
                        }
                        else
                        {
                            LayoutRoot.RowDefinitions[1].Height = new GridLength(43);
                            mModel.ActiveSheet.Size = 43;
                        }
                    }
                }
                else
                {
                    LayoutRoot.RowDefinitions[1].Height = new GridLength(43);
                }
            }


        }

        /// <summary>
        /// ActiveSheet 的 Size 属性变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void activeSheet_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Size changes matter. The row is set to the active sheet's Size plus 2, so Size
            // 200 gives 202 px, matching the minus 2 applied when a drag ends.
            if ("Size".Equals(e.PropertyName))
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.HighPerformance, "WorkSheetPannel activeSheet_PropertyChanged Size: " + (mModel.ActiveSheet.Size + 2).ToString());
                LayoutRoot.RowDefinitions[1].Height = new GridLength(mModel.ActiveSheet.Size + 2d);
            }
        }

        /// <summary>
        /// 当工作表被删除时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mModel_OnWorkSheetDeleted(object sender, WorkSheetDeletedArgs e)
        {
            WorkSheetUI worksheetUI = null;
            // Removes and releases only the first view bound to the deleted sheet instance, then
            // re-picks the shown sheet.
            for (int i = mWorkSheetList.Count - 1; i >= 0; i--)
            {
                worksheetUI = mWorkSheetList[i];

                if (worksheetUI.WorkSheet == e.Sheet)
                {
                    worksheetUI.Release();
                    mWorkSheetList.RemoveAt(i);
                    break;
                }
            }

            updateActiveSheet();
        }

        /// <summary>
        /// 当工作页增加时被触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mModel_OnWorkSheetCreated(object sender, WorkSheetCreatedArgs e)
        {
            // The new view is appended without checking for an existing view of the same sheet.
            WorkSheetUI worksheetUI = new WorkSheetUI(e.Sheet);
            mWorkSheetList.Add(worksheetUI);
            updateActiveSheet();
        }

        /// <summary>
        /// 当工作表被激活的时候触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mModel_OnWorkSheetActivate(object sender, WorkSheetActivateArgs e)
        {
            updateActiveSheet();
        }

        /// <summary>
        /// 工作簿设计模式修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mModel_OnDocumentModeChanged(object sender, DocumentModeChangeArgs e)
        {
            // Design mode shows 3 px margins on top and both sides, a WhiteSmoke background and a
            // 1 px border, and attaches the drag handlers. Runtime collapses the margins, uses
            // white and removes the handlers; removal works with new delegates because delegates
            // to the same method on the same instance compare equal.
            if (this.Model.IsDesignMode)
            {
                LayoutRoot.RowDefinitions[0].Height = new GridLength(3, GridUnitType.Pixel);
                LayoutRoot.ColumnDefinitions[0].Width = new GridLength(3, GridUnitType.Pixel);
                LayoutRoot.ColumnDefinitions[2].Width = new GridLength(3, GridUnitType.Pixel);

                #region 设置背景颜色

                BrushConverter brushConverter = new BrushConverter();
                LayoutRoot.Background = (Brush)brushConverter.ConvertFrom("WhiteSmoke"); ;

                #endregion

                FBorder.BorderThickness = new Thickness(1);

                this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(WorkSheetPannel_MouseLeftButtonDown);
                this.MouseMove += new System.Windows.Input.MouseEventHandler(WorkSheetPannel_MouseMove);
                this.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(WorkSheetPannel_MouseLeftButtonUp);
            }
            else
            {
                LayoutRoot.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Pixel);
                LayoutRoot.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                LayoutRoot.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);

                SolidColorBrush bgBrush = new SolidColorBrush(Colors.White);
                LayoutRoot.Background = bgBrush;

                FBorder.BorderThickness = new Thickness(0);

                this.MouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(WorkSheetPannel_MouseLeftButtonDown);
                this.MouseMove -= new System.Windows.Input.MouseEventHandler(WorkSheetPannel_MouseMove);
                this.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(WorkSheetPannel_MouseLeftButtonUp);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// True from a left press on the resize edge until its release; the move and button-up
        /// handlers act on it.
        /// </summary>
        private bool mDragging = false;

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WorkSheetPannel_MouseMove(object sender, MouseEventArgs e)
        {
            if (mDragging)
            {
                // While dragging, the row follows the pointer's Y within FBorder, accepted only
                // from 10 px up to the panel's height minus 3.
                Point pos = e.GetPosition(FBorder);
                if (pos.Y >= 10 && pos.Y <= this.ActualHeight - 3)
                {
                    LayoutRoot.RowDefinitions[1].Height = new GridLength(pos.Y);
                }
            }
            else
            {
                //判断是否需要变更鼠标样式
                Point pos = e.GetPosition(FBorder);
                // When not dragging, the resize cursor appears within 5 px of FBorder's bottom
                // edge; a 200 px border gives 195 to 205. Mouse-down checks for this cursor to
                // start a drag.
                if (pos.Y >= FBorder.ActualHeight - 5 && pos.Y <= FBorder.ActualHeight + 5)
                {
                    this.Cursor = Cursors.ScrollNS;
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
        }

        /// <summary>
        /// 鼠标左键弹起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WorkSheetPannel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (mDragging)
            {
                // Ending a drag stores the row height minus 2 as Size, so 300 px becomes 298. If
                // the sheet then raises a Size change, the row is set back to 300.
                this.ReleaseMouseCapture();
                if (mModel.ActiveSheet != null)
                    mModel.ActiveSheet.Size = LayoutRoot.RowDefinitions[1].Height.Value - 2;
                mDragging = false;
            }
        }

        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WorkSheetPannel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (mDragging) return;

            if (this.Cursor == Cursors.ScrollNS)
            {
                mDragging = true;
                // Capturing the mouse keeps move and up events arriving when the pointer leaves
                // the panel.
                this.CaptureMouse();
            }
        }
        #endregion
    }
}
