/*
 * Shows one WorkSheet model as a WPF view, with a canvas of control elements inside a scroll
 * viewer and root grid, and implements IWorkSheetView over that canvas. The WorkSheet setter keeps
 * the document-mode and size events attached to the current model. Mode changes create or remove a
 * SelectionPannel overlay, and size changes recompute the scroll bars and the root-grid size. A
 * right-click stores the pointer position in pt, which the context-menu handlers use to pick the
 * control under it or to place a new one. Opening properties puts every sheet into design mode,
 * and closing the property window turns it off again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MCV.Common;
using System.Windows.Interop;
using MCV.UI.DesignTool;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Model;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace MCV.UI
{
	/// <summary>
	/// WorkSheetUI.xaml 的交互逻辑
	/// </summary>
	public partial class WorkSheetUI : UserControl,IWorkSheetView
	{
        public const double WorkSheetDefaultSize = 43;
        /// <summary>
        /// Design-time selection overlay. It exists only while both host designer mode and sheet
        /// design mode are on, and is null otherwise.
        /// </summary>
        private SelectionPannel mSelectionPannel;
        private WorkSheet mWorkSheet;
        /// <summary>
        /// Control picked from the Properties menu before the overlay existed. It is handed to the
        /// overlay when the overlay is created and then cleared.
        /// </summary>
        MCV.Model.BaseControlModel selectControl;
	    /// <summary>
	    /// Position of the last right-button release, relative to this view, read by the
	    /// context-menu handlers.
	    /// </summary>
	    private Point pt;

        public WorkSheetUI()
		{
			this.InitializeComponent();
         
		}

        /// <summary>
        /// WorkSheet must be assigned before the mode handler is called directly, because that
        /// handler reads mWorkSheet.Parent. Passing null sender and args works because the handler
        /// uses neither.
        /// </summary>
        public WorkSheetUI(MCV.Model.WorkSheet sheet)
        {
            InitializeComponent();

            // The language is set before lblMultiControl is read, so the header text follows the
            // configured language code.
            LanguageManager.SetLanguage(OptionSetting.LanguageCode);

            MultiControl.Header = LanguageManager.lblMultiControl;
            MultiControlEdit.Header = "Properties";
            btnControlAdd.Header = "Add";

            WorkSheet = sheet;
            // Gives the model a reference back to this view through IWorkSheetView.
            sheet.WorkSheetView = this;//控件的属性设置，菜单动态
            sheet.PropertyChanged += new PropertyChangedEventHandler(sheet_PropertyChanged);//設計畫面、設計属性画面同步
            mWorkSheet_OnDocumentModeChanged(null, null);
            this.SizeChanged += new SizeChangedEventHandler(WorkSheetUI_SizeChanged);
            if (WorkSheet.BackColor != null && WorkSheet.BackColor.Color != null)
            {
                FRootGrid.Background = new SolidColorBrush(WorkSheet.BackColor.Color);
            }

            // Outside designer mode the root grid gets no context menu, so a right-click offers
            // nothing.
            if(!WorkSheet.Parent.Setting.MATRIXViewer.IsDesignerMode)
                FRootGrid.ContextMenu = null;
        }

        /// <summary>
        /// 属性値変更時の処理
        /// 設計画面、設計属性画面同じに
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void sheet_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A BackColor change rebuilds the grid brush the same way the constructor does, and
            // only when a colour is present.
            if ("BackColor".Equals(e.PropertyName))
            {
                if (WorkSheet.BackColor != null && WorkSheet.BackColor.Color != null)
                {
                    FRootGrid.Background = new SolidColorBrush(WorkSheet.BackColor.Color);
                }
            }
            // A Size change re-sends the sheet to the enclosing ucDesigner's property display. Any
            // exception there is swallowed, so a failing refresh never interrupts the property
            // change.
            if ("Size".Equals(e.PropertyName))
            {
                try
                {
                    // Returns null when this view is not hosted inside a ucDesigner, and then the
                    // refresh is skipped.
                    ucDesigner uD = FindVisualParent<ucDesigner>(this);
                    if (uD != null)
                        uD.setPropertieObject(this.WorkSheet);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 查找指定类型的父节点
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="child"></param>
        /// <returns></returns>
        public static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            //获取父节点
            DependencyObject obj = VisualTreeHelper.GetParent(child);
            //已经到了根节点，没有符合要求的对象，返回null
            if (obj == null)
                return null;

            //查找匹配的父节点
            T parent = obj as T;
            // The method recurses once per ancestor, so the nearest ancestor of type T is
            // returned. The starting child itself is never tested.
            if (parent != null)
            {
                return parent;
            }
            else
            {
                return FindVisualParent<T>(obj);
            }
        }

        #region IWorkSheetView 成员

        /// <summary>
        /// Null whenever the selection overlay is absent, that is, outside design mode.
        /// </summary>
        public MCV.UI.DesignTool.IDesignerSelection Selection
        {
            get
            { return mSelectionPannel; }
        }

        /// <summary>
        /// Matches by model Key rather than by element reference. Elements whose Tag is not a
        /// BaseControlModel are skipped. The loop runs backwards so RemoveAt does not shift indexes
        /// still to be visited, and every element with a matching key is removed, not only the
        /// first.
        /// </summary>
        public void RemoveControl(MCV.Model.BaseControlModel model)
        {
            //已经加到页面上面的控件
            FrameworkElement element;
            for (int i = Pannel.Children.Count - 1; i >= 0; i--)
            {
                element = Pannel.Children[i] as FrameworkElement;

                if (element == null)
                {
                    continue;
                }
                if (element.Tag == null || !(element.Tag is BaseControlModel))
                {
                    continue;
                }
                if ((element.Tag as BaseControlModel).Key == model.Key)
                {
                    Pannel.Children.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Delegates to the overlay, so it relies on design mode having created one.
        /// </summary>
        public void Select(List<MCV.Model.BaseControlModel> models)
        {
            mSelectionPannel.Select(models);
        }

        #endregion

        #region IWorkSheetView 成员



        /// <summary>
        /// Alias of FLayoutCanvas. All control elements added or removed by this view live here.
        /// </summary>
        public Canvas Pannel
        {
            get { return FLayoutCanvas; }
        }

        /// <summary>
        /// Clears every canvas child, control or not, and hides both scroll bars. The selection
        /// overlay lives in FRootGrid and is not touched here.
        /// </summary>
        public void Release()
        {
            FLayoutCanvas.Children.Clear();
            FScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            FScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
        }

        #endregion


        public WorkSheet WorkSheet
        {
            get
            {
                return mWorkSheet;
            }
            set
            {
                // The handlers are detached from the previous sheet before being attached to the
                // new one, so a replaced sheet's events stop reaching this view. Assigning null
                // only detaches.
                if (mWorkSheet != null)
                {
                    mWorkSheet.OnDocumentModeChanged -= new EventHandler<DocumentModeChangeArgs>(mWorkSheet_OnDocumentModeChanged);
                    mWorkSheet.OnDocumentSizeChanged -= new EventHandler<WorkSheetSizeEventArgs>(mWorkSheet_OnDocumentSizeChanged);
                }
                mWorkSheet = value;
                if (mWorkSheet != null)
                {
                    mWorkSheet.OnDocumentModeChanged += new EventHandler<DocumentModeChangeArgs>(mWorkSheet_OnDocumentModeChanged);
                    mWorkSheet.OnDocumentSizeChanged += new EventHandler<WorkSheetSizeEventArgs>(mWorkSheet_OnDocumentSizeChanged);
                }
            }
        }

        public void AddControl(IBaseControl ctl)
        {
            // Only IBaseControl implementations that are FrameworkElements reach the canvas. Any
            // others are ignored without error.
            FrameworkElement element = ctl as FrameworkElement;
            if (element != null)
            {
                Pannel.Children.Add(element);
            }
        }

        public void RemoveControl(IBaseControl ctl)
        {
            FrameworkElement element = ctl as FrameworkElement;
            // Removes by element reference and does nothing if the element is not on the canvas.
            if (element != null && Pannel.Children.Contains(element))
            {
                Pannel.Children.Remove(element);
            }
        }

        public void ClearControls()
		{
			// A backward loop keeps the remaining indexes valid while removing. Children that are
			// not IBaseControl, such as helper visuals, stay on the canvas.
			for(int i = Pannel.Children.Count - 1; i >= 0; i--)
			{
				UIElement element = Pannel.Children[i];
				if(element is IBaseControl)
				{
					Pannel.Children.Remove(element);
				}
			}
		}

		void mWorkSheet_OnDocumentModeChanged(object sender, DocumentModeChangeArgs e)
		{
			Document doc = mWorkSheet.Parent;
            // The overlay is wanted only when the host control is in designer mode and this sheet
            // is in design mode. The inner null check stops repeated calls from stacking overlays.
            if (doc.WorkBookView.ControlHost.IsDesignerMode && mWorkSheet.IsDesignMode)
            {
                if (mSelectionPannel == null)
                {
                    mSelectionPannel = new MCV.UI.DesignTool.SelectionPannel(this);

                    mSelectionPannel.OnSelectionChanged += new EventHandler<SelectionChangeEventArgs>(mSelectionPannel_OnSelectionChanged);

                    FRootGrid.Children.Add(mSelectionPannel);
                    //修改设计属性菜单打开为控件属性页面上
                    this.FRootGrid.ContextMenuOpening -=new ContextMenuEventHandler(this.FRootGrid_ContextMenuOpening);
                    // Applies a control chosen through the Properties menu before this overlay
                    // existed, then clears it so it is applied only once.
                    if (selectControl != null)
                    {
                        mSelectionPannel.Select(selectControl);
                        selectControl = null;
                    }
                }
            }
            else
            {
                if (mSelectionPannel != null)
                {
                    // The overlay is unhooked, released and removed from the grid before the
                    // reference is dropped, so a discarded overlay no longer forwards selection
                    // changes.
                    mSelectionPannel.OnSelectionChanged -= new EventHandler<SelectionChangeEventArgs>(mSelectionPannel_OnSelectionChanged);
                    mSelectionPannel.Release();
                    FRootGrid.Children.Remove(mSelectionPannel);
                    mSelectionPannel = null;
                }
                //修改设计属性菜单打开为控件属性页面上
                this.FRootGrid.ContextMenuOpening += new ContextMenuEventHandler(this.FRootGrid_ContextMenuOpening);

            }
		}
        private void FRootGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Re-applies the configured language every time the menu opens, so the language
            // resources match the current setting.
            LanguageManager.SetLanguage(OptionSetting.LanguageCode);
        }
        void mSelectionPannel_OnSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // Forwards overlay selection changes to the workbook model, which notifies the rest of
            // the application.
            this.mWorkSheet.WorkBookView.Model.NotifyOnSelectionChanged(e);
        }

		private void mWorkSheet_OnDocumentSizeChanged(object sender, WorkSheetSizeEventArgs e)
		{
            DoCalculateDocumentSize();
		}
		private void WorkSheetUI_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Skips empty or zero-sized layouts, for example while collapsed, so sizes are never
			// computed from a zero viewport.
			if(e.NewSize.IsEmpty || e.NewSize.Width == 0 || e.NewSize.Height == 0)return;
			DoCalculateDocumentSize();
		}

        /// <summary>
        /// Fits the root grid to the viewport or to the sheet's minimum size, whichever is larger,
        /// and decides which scroll bars to show. A bar that is shown takes 17 px from the other
        /// dimension, which is why the visibility checks run twice.
        /// </summary>
        private void DoCalculateDocumentSize()
        {
            try
            {
                double width = FScrollViewer.ActualWidth;
                double height = FScrollViewer.ActualHeight;
                // Hidden during the recalculation. The finally block restores Visible even when an
                // exception is logged.
                this.Visibility = Visibility.Hidden;

                System.Windows.Size ss = WorkSheet.getDocumentMinimumSize();
                if (ss.Width > width)
                {
                    // The horizontal bar appears in design mode or when the host asks for
                    // condition-viewer scroll bars. The vertical bar appears only in design mode.
                    if (WorkSheet.WorkBookView.Model.IsDesignMode || WorkSheet.WorkBookView.ControlHost.ShowConditionViewerScrollBar)
                    {
                        FScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                        height -= 17;
                    }
                }
                else
                {
                    FScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                }

                if (ss.Height > height)
                {
                    if (WorkSheet.WorkBookView.Model.IsDesignMode)
                    {
                        FScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                        width -= 17;
                    }
                }
                else
                {
                    FScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                }

                // Second pass: a bar shown in the first pass may make the other one necessary.
                // Example: viewport 800x600, minimum 790x610. The first pass keeps the horizontal
                // bar hidden (790 ≤ 800), then shows the vertical bar, leaving width 783. Here 790
                // > 783, so the horizontal bar is shown too and height drops to 583.
                if (FScrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Hidden)
                {
                    if (ss.Width > width)
                    {
                        if (WorkSheet.WorkBookView.Model.IsDesignMode || WorkSheet.WorkBookView.ControlHost.ShowConditionViewerScrollBar)
                        {
                            FScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                            height -= 17;
                        }
                    }
                }

                if (FScrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Hidden)
                {
                    if (ss.Height > height)
                    {
                        if (WorkSheet.WorkBookView.Model.IsDesignMode)
                        {
                            FScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                            width -= 17;
                        }
                    }
                }
                // Skipped when the deductions leave no usable area. The grid then takes the larger
                // of the minimum size and the remaining viewport, so it fills the view yet scrolls
                // when the content is bigger.
                if (width > 0 && height > 0)
                {
                    System.Windows.Size size = WorkSheet.CalculateSize(new System.Windows.Size(width, height));
                    FRootGrid.Width = Math.Round(Math.Max(ss.Width, width));         //Gridleft（1.0）和Canvas（0.0）的left坐标不是相同，导致不能正确显示，取整来规整
                    FRootGrid.Height = Math.Round(Math.Max(ss.Height, height));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                this.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 正式実行用画面のサイズを取得
        /// </summary>
        /// <returns></returns>
        public System.Windows.Size getViewerSize()
        {
            // Rendered size from the last layout pass, which is zero before the grid has been laid
            // out.
            return new System.Windows.Size(FRootGrid.ActualWidth, FRootGrid.ActualHeight);
        }

        #region 右键菜单

        /// <summary>
        /// Targets the control under the last right-click, or the sheet itself when none is hit. It
        /// switches this sheet into design mode and opens the property window. Every sheet of the
        /// document is then put into design mode. Closing the WPF window reverses this through
        /// PropertyWindow_WPFClosed.
        /// </summary>
        private void MProperty_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Viewer uV = FindVisualParent<Viewer>(this);
                if (uV != null)
                {
                    MCV.Model.BaseControlModel model = getPointControl(pt);
                    if (model != null)
                    {
                        uV.setPropertieObject(model);
                        // Kept so the mode handler below can select it in the overlay it creates.
                        selectControl = model;//設計プロパティ画面で、コントローラ選択状態で表示させる
                    }
                    else
                        uV.setPropertieObject(WorkSheet);

                    mWorkSheet.IsDesignMode = true;

                    // Calling the mode handler directly creates the overlay, when the host is in
                    // designer mode, and applies selectControl.
                    mWorkSheet_OnDocumentModeChanged(null, null);

                    uV.ShowPropertyWindow(model);

                    uV.Document.WorkBookView.IsRuntimeDesign = true;
                    uV.Document.WorkBookView.propertyWPFWindow = uV.PropertyWPFWindow;
                    // Closing the property window is what resets design mode and queues the data
                    // clear.
                    uV.PropertyWPFWindow.Closed += new EventHandler(PropertyWindow_WPFClosed);
                    Document doc = mWorkSheet.Parent;
                    foreach (WorkSheet ws in doc.WorkSheets)
                    {
                        ws.IsDesignMode = true;
                    }
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString()); }  
        }

        /// <summary>
        /// Windows Forms counterpart of PropertyWindow_WPFClosed, performing the same reset and
        /// data clear.
        /// </summary>
        void PropertyWindow_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                mWorkSheet.IsDesignMode = false;

                Viewer uV = FindVisualParent<Viewer>(this);
                if (uV != null)
                {
                    uV.Document.WorkBookView.IsRuntimeDesign = false;
                    uV.Document.WorkBookView.propertyWindow = null;
                }

                WorkBookUI wU = uV.Document.WorkBookView as WorkBookUI;
                RefreshComponent rC = null;
                if (wU != null)
                    rC = wU.RefreshComponent;
                // 20160420 表示初期化にリフレッシュタイミングを考慮 start
                List<RefreshItem> items = new List<RefreshItem>();
                // 20160420 表示初期化にリフレッシュタイミングを考慮 end

                Document doc = mWorkSheet.Parent;
                foreach (WorkSheet ws in doc.WorkSheets)
                { 
                    ws.IsDesignMode = false;

                    foreach (BaseControlModel model in ws.Controls)
                    {
                        if (model!=null&&model is IDataSourceSupport)
                        {
                            // 20160420 表示初期化にリフレッシュタイミングを考慮 start
                                 items.Add(new RefreshItem(model as IDataSourceSupport, enRefreshSource.AfterRefresh));
                            // 20160420 表示初期化にリフレッシュタイミングを考慮 end
                        }

                    }
                }
                // 20160420 表示初期化にリフレッシュタイミングを考慮 start
                if(rC!=null)
                rC.ControlDataClear(items);
                // 20160420 表示初期化にリフレッシュタイミングを考慮 end
            }
            catch (Exception ex) { MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString()); }
        }


        /// <summary>
        /// Reverses the Properties action. It clears design mode on every sheet, turns off runtime
        /// design on the workbook view and drops its window reference. Every data-source control is
        /// collected as an AfterRefresh item so the RefreshComponent can clear its data.
        /// </summary>
        void PropertyWindow_WPFClosed(object sender, EventArgs e)
        {
            try
            {
                mWorkSheet.IsDesignMode = false;

                Viewer uV = FindVisualParent<Viewer>(this);
                if (uV != null)
                {
                    uV.Document.WorkBookView.IsRuntimeDesign = false;
                    uV.Document.WorkBookView.propertyWindow = null;
                }

                // The RefreshComponent exists only when the workbook view is a WorkBookUI.
                // Otherwise design mode is still reset but no data clear happens.
                WorkBookUI wU = uV.Document.WorkBookView as WorkBookUI;
                RefreshComponent rC = null;
                if (wU != null)
                    rC = wU.RefreshComponent;
                // 20160420 表示初期化にリフレッシュタイミングを考慮 start
                List<RefreshItem> items = new List<RefreshItem>();
                // 20160420 表示初期化にリフレッシュタイミングを考慮 end

                Document doc = mWorkSheet.Parent;
                foreach (WorkSheet ws in doc.WorkSheets)
                {
                    ws.IsDesignMode = false;

                    foreach (BaseControlModel model in ws.Controls)
                    {
                        // Only controls that implement IDataSourceSupport are queued for the
                        // clear.
                        if (model != null && model is IDataSourceSupport)
                        {
                            // 20160420 表示初期化にリフレッシュタイミングを考慮 start
                            items.Add(new RefreshItem(model as IDataSourceSupport, enRefreshSource.AfterRefresh));
                            // 20160420 表示初期化にリフレッシュタイミングを考慮 end
                        }

                    }
                }
                // 20160420 表示初期化にリフレッシュタイミングを考慮 start
                if (rC != null)
                    rC.ControlDataClear(items);
                // 20160420 表示初期化にリフレッシュタイミングを考慮 end
            }
            catch (Exception ex) { MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString()); }
        }

        //设计选中的那一个控件
        private BaseControlModel getPointControl(Point pt)
        {
            // Scans all controls of the document, not only this sheet's. A selected control is
            // hit-tested with its margin-inclusive rectangle and wins at once when its selection
            // frame shows a non-arrow cursor. Otherwise the hit with the highest ZIndex wins. On a
            // tie the control with the higher list index is kept, because the backward scan
            // reaches it first.
            Document actDoc = mWorkSheet.Parent;
            // Coordinates are truncated for the System.Drawing rectangles; for example, 12.9
            // becomes 12.
            System.Drawing.Point drawPt = new System.Drawing.Point((int)pt.X, (int)pt.Y);
            BaseControlModel mostmodel = null;
            for (int i = actDoc.Controls.Count - 1; i >= 0; i--)
            {
                BaseControlModel model = actDoc.Controls[i];
                if (model.IsSelected)
                {
                    if (model.RectangleWidthMargin.Contains(drawPt))
                    {
                        if (model.SelectionRect != null && model.SelectionRect.Cursor != Cursors.Arrow)
                        {
                            return model;
                        }
                        else
                        {
                            if (mostmodel == null)
                            {
                                mostmodel = model;
                            }
                            else
                            {
                                if (mostmodel.ZIndex < model.ZIndex)
                                {
                                    mostmodel = model;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (model.Rectangle.Contains(drawPt))
                    {
                        if (mostmodel == null)
                        {
                            mostmodel = model;
                        }
                        else
                        {
                            if (mostmodel.ZIndex < model.ZIndex)
                            {
                                mostmodel = model;
                            }
                        }
                    }
                }

            }

            return mostmodel;
        }

        private void FRootGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Stored only. The menu handlers read it later for hit-testing and for placing new
            // controls.
            pt = e.GetPosition(this);
        }

        private void MAddControl_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            // Opens the modal add-control dialog for the whole document. Errors are logged, not
            // shown to the user.
            Document actDoc = mWorkSheet.Parent;
            MCV.Controls.ControlAddWindow cA = new MCV.Controls.ControlAddWindow(actDoc);
            cA.ShowDialog();
            }
            catch (Exception ex) { MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString()); }
        }

        private void AddControl_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu item's Tag names the kind of control to create. An unknown tag leaves
                // model null and nothing is added. A null Tag throws, and the catch below logs it.
                MenuItem item = sender as MenuItem;
                Document actDoc = mWorkSheet.Parent;
                BaseControlModel model = null;

                List<BaseControlModel> newmodels = new List<BaseControlModel>();

                #region choose type
                if (item == null)
                    return;
                if (actDoc == null)
                    return;

                switch (item.Tag.ToString())
                {
                    case "Label":
                        model = actDoc.CreateControl(typeof(MCV.Controls.LabelControlModel));
                        break;
                    case "TextBox":
                        model = actDoc.CreateControl(typeof(MCV.Controls.TextBoxExModel));
                        break;
                    case "NumberBox":
                        model = actDoc.CreateControl(typeof(MCV.Controls.NumberBoxModel));
                        break;
                    case "MaskTextBox":
                        model = actDoc.CreateControl(typeof(MCV.Controls.MaskBoxExModel));
                        break;
                    case "ComboBox":
                        model = actDoc.CreateControl(typeof(MCV.Controls.SelectComboBoxModel));
                        break;
                    case "MultiComboBox":
                        model = actDoc.CreateControl(typeof(MCV.Controls.MultiComboBoxModel));
                        break;
                    case "TreeComboBox":
                        model = actDoc.CreateControl(typeof(MCV.Controls.TreeComboBoxModel));
                        break;
                    case "File":
                        model = actDoc.CreateControl(typeof(MCV.Controls.PickListModel));
                        break;
                    case "Daily":
                        model = actDoc.CreateControl(typeof(MCV.Controls.DatePickerModel));
                        break;
                    case "DailyFromTo":               
                        model = actDoc.CreateControl(typeof(MCV.Controls.DatePickerBetweenModel));
                        break;
                    case "Monthly":
                        model = actDoc.CreateControl(typeof(MCV.Controls.MDatePickerModel));
                        break;
                    case "MonthlyFromTo":
                        model = actDoc.CreateControl(typeof(MCV.Controls.MDatePickerBetweenModel));
                        break;
                    case "Weekly":
                        model = actDoc.CreateControl(typeof(MCV.Controls.WeekDatePickerModel));
                        break;
                    case "WeeklyFromTo":
                        model = actDoc.CreateControl(typeof(MCV.Controls.WeekDatePickerBetweenModel));
                        break;
                    case "Year":
                        model = actDoc.CreateControl(typeof(MCV.Controls.YearDatePickerModel));
                        break;
                    case "YearFromTo":
                        model = actDoc.CreateControl(typeof(MCV.Controls.YearDatePickerBetweenModel));
                        break;
                    case "Button":
                        model = actDoc.CreateControl(typeof(MCV.Controls.ButtonExModel));
                        break;
                    case "CheckBox":
                        model = actDoc.CreateControl(typeof(MCV.Controls.CheckBoxModel));
                        break;
                    case "RadioButton":
                        model = actDoc.CreateControl(typeof(MCV.Controls.RadioButtonModel));
                        break;
                    case "Image":
                        model = actDoc.CreateControl(typeof(MCV.Controls.ImageModel));
                        break;
                }
                #endregion

                if (model != null)
                {
                    // The right-click position relative to this view is used as the new control's
                    // left and top.
                    model.Left = pt.X;
                    model.Top = pt.Y;
                    newmodels.Add(model);

                    // Design mode is turned on before selecting, so the active sheet's view has an
                    // overlay to select into.
                    actDoc.ActiveSheet.IsDesignMode = true;

                    actDoc.ActiveSheet.WorkSheetView.Selection.Select(newmodels);

                    // Uses the active sheet's view, which may not be this one, to open the
                    // property window for the new control.
                    WorkSheetUI WS = actDoc.ActiveSheet.WorkSheetView as WorkSheetUI;
                    WS.ShowViewerPropertyWindow(model);//设计属性画面页面切换显示属性
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString()); }

        }

        /// <summary>
        /// With the default null, the window opens with no selected object. Attaching the Closed
        /// handler means closing the window resets design mode and queues the data clear.
        /// </summary>
        public void ShowViewerPropertyWindow(object selectedObject = null)
        {
            Viewer uV = FindVisualParent<Viewer>(this);
            if (uV != null)
            {
                uV.ShowPropertyWindow(selectedObject);
                uV.PropertyWPFWindow.Closed += new EventHandler(PropertyWindow_WPFClosed);
            }

        }

        #endregion
    }
}
