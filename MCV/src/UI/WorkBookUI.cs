/*
 * Hosts a workbook document in a WPF control and acts as that document's view. The Model setter
 * connects the document's mode-change, sheet-activation and data-bind events to this control, and
 * passes the document to the sheet and tab panels. Most view operations forward to ControlHost,
 * which reads and writes cells, pivot fields, data sources and ranges. When no host is set, the
 * null-checked ones return null, false or nothing. At runtime, activating a sheet pushes control
 * values to sheet cells and pulls them back, and queues data-bound controls for RefreshComponent,
 * which also handles the public refresh calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Threading;
using MCV.Collection;
using MCV.Common;
using MCV.Model;
using MCV.MATRIX;
using System.Windows.Media;
using IXRIRIA.MATRIX.MultiLanguagePack;
using MCV.UI.Tab;
namespace MCV.UI
{
    /// <summary>
    /// 包含工作簿内容区域及页签栏区域
    /// </summary>
    public partial class WorkBookUI : UserControl, IWorkBookView
    {
        #region 成员变量

        /// <summary>
        /// Refresh engine built on this control's document; both the public refresh calls and the
        /// queue built on sheet activation go through it.
        /// </summary>
        private RefreshComponent mRefreshComponent;
        /// <summary>
        /// Runs against the same document, and only when InitWorkBook is called.
        /// </summary>
        private AuthorizationClient mAuthorityClient;
        /// <summary>
        /// Backing store for Model; assigning this field directly skips the event wiring and panel
        /// hand-off that the Model setter does.
        /// </summary>
        public Document mModel;

        #endregion


        #region 属性

        /// <summary>
        /// 页签隐藏
        /// </summary>
        public bool IsTabPannel { get; set; }

        /// <summary>
        /// 刷新处理对象
        /// </summary>
        public RefreshComponent RefreshComponent
        {
            get { return mRefreshComponent; }
        }

        /// <summary>
        /// ActiveX激活事件
        /// </summary>
        public event EventHandler<ControlArgument> OnControlEvent;

        /// <summary>
        /// Set on the first Loaded event, so the tab-row collapse runs once even if Loaded fires
        /// again when the control is re-added to a visual tree.
        /// </summary>
        private bool _loaded = false;

        #endregion


        #region 方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public WorkBookUI()
        {
            // InitializeComponent must run first, because the Model setter uses FGridMain,
            // FWorkSheetPannel and FTabPannel, which it creates.
            InitializeComponent();
            // Goes through the Model setter, so the new document gets this view, its event
            // handlers and the initial tab-row height before the refresh and authorization helpers
            // are built on it.
            this.Model = new Document(this);
            mRefreshComponent = new RefreshComponent(this.Model, this);
            mAuthorityClient = new AuthorizationClient(this.Model);
            this.Loaded += new RoutedEventHandler(WorkBookUI_Loaded);

            // 强制转换Thread.CurrentThread.CurrentCulture 为 "en-US" 后, 检索表达式中的正则匹配就不会因为区域差异而出现问题了。
            System.Threading.Thread.CurrentThread.CurrentCulture
                = new System.Globalization.CultureInfo("en-US");
            // The tab row is shown by default; set this to false before the control loads to hide
            // it.
            IsTabPannel = true;
        }

        void WorkBookUI_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded) return;

            _loaded = true;

            // Only collapses row 0. The mode-change handler also sets that row (23 px in design
            // mode, 0 otherwise), so whichever runs later decides its height.
            if (!IsTabPannel)
            {
                RowDefinition definition = FGridMain.RowDefinitions[0];
                definition.Height = new GridLength(0, GridUnitType.Pixel);
            }
        }

        #region IView 成员

        /// <summary>
        /// 取得单元格值
        /// </summary>
        /// <param name="initCell">单元格名称</param>
        /// <returns>返回单元格值</returns>
        public string getRangeValue(string initCell)
        {
            // A null or empty name returns an empty string without asking the host; any other name
            // is passed to ControlHost, which must then be set.
            if (string.IsNullOrEmpty(initCell))
                return string.Empty;
            else
            {
                string lString = ControlHost.getRangeValue(initCell);

                return lString;
            }
        }

        /// <summary>
        /// 检查是否为被关联关系的控件
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private bool CheckLinkedControl(BaseControlModel ctrl)
        {
            try
            {
                // Looks for ctrl among the controls listed by getAfterRefreshControls for every
                // IAfterRefreshSupport control that has a LinkedControl; the first name match
                // returns true.
                foreach (WorkSheet sheet in mModel.WorkSheets)
                {
                    if (sheet.Controls == null)
                        continue;

                    foreach (BaseControlModel model in sheet.Controls)
                    {
                        if (model is IAfterRefreshSupport)
                        {
                            IAfterRefreshSupport aftersupport = model as IAfterRefreshSupport;

                            if (aftersupport == null)
                                continue;

                            if (!string.IsNullOrEmpty(aftersupport.LinkedControl))
                            {
                                List<string> controllist = mRefreshComponent.getAfterRefreshControls(model as IAfterRefreshSupport);
                                foreach (string item in controllist)
                                {
                                    if (ctrl.Name == item)
                                        return true;
                                }
                            }
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any failure is logged and treated as not linked.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ExceptionLog, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 更新初始化值
        /// </summary>
        private void updateInitCellValues()
        {
            try
            {
                IInitCellSupport initSupport;

                List<IDataSourceSupport> refreshList = new List<IDataSourceSupport>();

                // With an active sheet, only that sheet is processed. With none, every sheet is
                // processed and refreshList keeps growing across them.
                foreach (WorkSheet sheet in mModel.WorkSheets)
                {
                    if (sheet == mModel.ActiveSheet || mModel.ActiveSheet == null)
                    {
                        IDataSourceSupport dataSoucreSupport;

                        foreach (BaseControlModel model in sheet.Controls)
                        {
                            // Linked-cell controls: a parameter-named control with a value first
                            // writes it to the host cell named after the control and to its linked
                            // cell. The linked cell is then re-read from the sheet, so the sheet
                            // value wins whenever LinkedCell is set.
                            if (model is ILinkedCellSupport)
                            {
                                ILinkedCellSupport linkedSupport = model as ILinkedCellSupport;

                                if (model.Name != null && IsParamString(model.Name))
                                {
                                    
                                    if (!string.IsNullOrEmpty(model.ControlValue))
                                    {
                                        ControlHost.setControlValue(new RangeValue(model.Name, model.ControlValue));
                                        linkedSupport.setLinkedCellValue(model.ControlValue);
                                    }

                                }

                                if (!string.IsNullOrEmpty(linkedSupport.LinkedCell))
                                    linkedSupport.setLinkedCellValue(getRangeValue(linkedSupport.LinkedCell));

                               initSupport = model as IInitCellSupport;
                                // A control gets data only when its init cell holds a value.
                                // Controls bound to a named data source are queued; DataRange
                                // controls are filled at once from that named range.
                                if (initSupport != null && !string.IsNullOrEmpty(ControlHost.getRangeValue(initSupport.InitCell)))
                                {
                                    dataSoucreSupport = model as IDataSourceSupport;
                                    if (dataSoucreSupport != null)
                                    {
                                        if (dataSoucreSupport._DataSource != null && !string.IsNullOrEmpty(dataSoucreSupport._DataSource.Name))
                                        {
                                            refreshList.Add(dataSoucreSupport);
                                        }
                                        //非数据源关联方式
                                        else if (!string.IsNullOrEmpty(dataSoucreSupport.DataRange))
                                        {
                                            // getListFillRange returns null when no host is set or
                                            // reading fails, and that null goes straight into
                                            // setDataTable.
                                            DataTable dt = getListFillRange(dataSoucreSupport.DataRange);
                                            var refreshItem = new RefreshItem(dataSoucreSupport);
                                            refreshItem.setDataTable(dt, refreshItem.IsSelectedAll);
                                        }
                                    }
                                }
                            }
                            else if (model is IInitCellSupport)
                            {
                                // Init-cell controls without a linked cell: a parameter-named
                                // control pushes its value to the host and the init cell even when
                                // that value is empty, unlike the linked branch. InitCell, if set,
                                // is then read back from the sheet.
                                initSupport = model as IInitCellSupport;

                                if (model.Name != null && IsParamString(model.Name))
                                {
                                    ControlHost.setControlValue(new RangeValue(model.Name, model.ControlValue));
                                    initSupport.setInitCellValue(model.ControlValue);
                                }

                                if (!string.IsNullOrEmpty(initSupport.InitCell))
                                    initSupport.setInitCellValue(getRangeValue(initSupport.InitCell));
                            }
                        }

                        // Runs after each processed sheet. With nothing queued, or in report cache
                        // mode, completion is signalled directly; otherwise the queued controls go
                        // to RefreshComponent.
                        if (refreshList.Count <= 0)
                        {
                            Model.NotifyOnRefreshComplete();
                        }
                        else
                        {
                            //缓存工作簿时不做刷新
                            if (!ControlHost.IsReportCacheMode())
                                mRefreshComponent.ControlsRefresh(refreshList);
                            else
                                Model.NotifyOnRefreshComplete();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ExceptionLog, ex.ToString());
                // Completion is still signalled after a logged failure, so listeners waiting on
                // the refresh are notified.
                Model.NotifyOnRefreshComplete();
            }
        }

        public static bool IsParamString(string paramName)
        {
            bool res = false;
            // Example: "VS_Year" lowercases to "vs_year" and matches; ":Region" matches through
            // the colon check; "Region" returns false. A null name throws, so callers check for
            // null first.
            if (paramName.ToLower().StartsWith(":vs_") || paramName.ToLower().StartsWith("vs_") || paramName.ToLower().StartsWith(":vn_") || paramName.ToLower().StartsWith("vn_"))
                res = true;

            if (paramName.StartsWith(":"))
                res = true;

            return res;
        }
        /// <summary>
        /// 取得连动控件的初始化单元格值
        /// </summary>
        private void updateLinkedCellValues()
        {

        }

        /// <summary>
        /// 控件发生改变
        /// </summary>
        /// <param name="control"></param>
        public void ControlValueChanged(BaseControlModel control)
        {
            // Does nothing without subscribers. Otherwise the changed control is the sender, and
            // its name and current value are copied into the argument.
            if (OnControlEvent != null)
            {
                ControlArgument arg = new ControlArgument();
                arg.ControlName = control.Name;
                arg.ControlValue = control.ControlValue;
                OnControlEvent(control, arg);
            }
        }

        /// <summary>
        /// 同步当前工作表
        /// </summary>
        public void SyncActiveWorkSheet()
        {

        }

        public void InitWorkBook()
        {
            // Clears every sheet's IsActive flag before running the authorization client.
            foreach (WorkSheet wSheets in this.Model.WorkSheets)
            {
                wSheets.IsActive = false;
            }
            mAuthorityClient.Execute();
        }

        /// <summary>
        /// 控件刷新
        /// </summary>
        /// <param name="id">控件ID</param>
        public void ControlRefresh(string id, bool isSelectedAll = false)
        {
            // This and the next three refresh members only forward to the RefreshComponent created
            // in the constructor.
            mRefreshComponent.ControlRefresh(id, isSelectedAll);
        }

        /// <summary>
        /// 刷新控件
        /// </summary>
        /// <param name="controls">控件集合</param>
        public void doRefresh(string controls)
        {
            mRefreshComponent.doRefresh(controls);
        }

        /// <summary>
        /// 刷新后处理
        /// </summary>
        /// <param name="ctl">刷新控件</param>
        public void AfterRefresh(IAfterRefreshSupport ctl)
        {
            mRefreshComponent.AfterRefresh(ctl);
        }

        /// <summary>
        /// 停止刷新
        /// </summary>
        public void Cancel()
        {
            mRefreshComponent.Cancel();
        }

        #endregion

        #region EVENT
        /// <summary>
        /// 工作表被激活
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Model_OnWorkSheetActivate(object sender, WorkSheetActivateArgs e)
        {
            // Runtime only: activating a sheet in design mode leaves control and cell values
            // alone.
            if (!Model.IsDesignMode)
            {
                if (Model.ActiveSheet != null)
                {
                    if (!ControlHost.HidePrevSheetConditionControl)
                    {
                        // Compares against the static Document.PrevSheetName, so activating the
                        // sheet with that name skips the reinit. When the host hides the previous
                        // sheet's condition controls, every activation reinitializes.
                        if (Document.PrevSheetName != Model.ActiveSheet.Name)
                            updateInitCellValues();
                    }
                    else
                        updateInitCellValues();
                }
            }
        }

        #endregion

      

        #region IView 成员

        /// <summary>
        /// 硬件友好接口
        /// </summary>
        public IControlHostView ControlHost { get; set; }

        /// <summary>
        /// 数据模型
        /// </summary>
        public MCV.Model.Document Model
        {
            get { return mModel; }
            set
            {
                // Handlers come off the old document first so its events no longer reach this
                // view; this.Model here still returns that old document.
                if (mModel != null)
                {
                    mModel.OnDocumentModeChanged -= new EventHandler<DocumentModeChangeArgs>(mModel_OnDocumentModeChanged);
                    this.Model.OnWorkSheetActivate -= new EventHandler<WorkSheetActivateArgs>(Model_OnWorkSheetActivate);
                    mModel.OnDataBindEnd -= new EventHandler<DataBindEndArgs>(mModel_OnDataBindEnd);
                }

                mModel = value;

                if (mModel != null)
                {
                    mModel.WorkBookView = this;
                    mModel.OnDocumentModeChanged += new EventHandler<DocumentModeChangeArgs>(mModel_OnDocumentModeChanged);
                    this.Model.OnWorkSheetActivate += new EventHandler<WorkSheetActivateArgs>(Model_OnWorkSheetActivate);
                    mModel.OnDataBindEnd += new EventHandler<DataBindEndArgs>(mModel_OnDataBindEnd);
                    // Called with null arguments to apply the current mode's tab-row height right
                    // away.
                    mModel_OnDocumentModeChanged(null, null);
                }

                // The panels receive the new document even when it is null.
                FWorkSheetPannel.Model = mModel;
                FTabPannel.Model = mModel;
            }
        }

        /// <summary>
        /// IRuntimeDesignSupport接口的桥阶方法
        /// </summary>
        public Boolean IsRuntimeDesign
        {
            // These bridge properties read and write ControlHost without a null check, so it must
            // be set before they are used.
            get { return ControlHost.IsRuntimeDesign; }
            set { ControlHost.IsRuntimeDesign = value; }
        }

        /// <summary>
        /// IRuntimeDesignSupport接口的桥阶方法
        /// </summary>
        public object propertyWindow
        {
            get { return ControlHost.propertyWindow; }
            set { ControlHost.propertyWindow = value; }
        }

        /// <summary>
        /// IRuntimeDesignSupport接口的桥阶方法
        /// </summary>
        public object propertyWPFWindow
        {
            get { return ControlHost.propertyWPFWindow; }
            set { ControlHost.propertyWPFWindow = value; }
        }

        void mModel_OnDataBindEnd(object sender, DataBindEndArgs e)
        {
            try
            {
                if (e.Control is IDataSourceSupport)
                {
                    if ((e.Control as IDataSourceSupport).RefreshType == enRefreshType.Initialize)
                    {
                    }
                    else
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ExceptionLog, ex.ToString());
            }
        }

        void mModel_OnDocumentModeChanged(object sender, DocumentModeChangeArgs e)
        {
            // Reads mModel, so it needs a document; the setter calls it only when one is set. Row
            // 0 is 23 px high in design mode and collapsed otherwise.
            if (mModel.IsDesignMode)
            {
                FGridMain.RowDefinitions[0].Height = new GridLength(23, GridUnitType.Pixel);
            }
            else
            {
                FGridMain.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// 获取工作簿表名称清单
        /// </summary>
        /// <returns></returns>
        public List<string> getWorkSheetNames()
        {
            // Returns null, not an empty list, when no host is set.
            if (ControlHost != null)
            {
                return ControlHost.getWorkSheetNames();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 激活工作簿工作表
        /// </summary>
        /// <param name="code">工作表代码</param>
        /// <param name="name">工作表名称</param>
        public void setActiveWorkSheet(string code, string name)
        {
            if (ControlHost != null)
            {
                ControlHost.setActiveWorkSheet(code, name);
            }
        }

        /// <summary>
        /// 激活工作簿工作表
        /// </summary>
        public void setActiveWorkSheet(string name)
        {
            // Finds the sheet by display name among the document's key/value entries and sends its
            // key as the code. For example, an entry with Key "S1" and Value "Sales" gives
            // setActiveWorkSheet("S1", "Sales"). With no match, the host gets an empty code and
            // the name alone.
            foreach (KeyValueItem lWorkSheet in Model.WorkSheets)
            {
                if (lWorkSheet.Value == name)
                {
                    setActiveWorkSheet(lWorkSheet.Key, lWorkSheet.Value);
                    return;
                }
            }
            setActiveWorkSheet("", name);
        }

        /// <summary>
        /// 设置工作表指定单元格的值
        /// </summary>
        /// <param name="name">单元格</param>
        /// <param name="value">值</param>
        public void setRangeValue(string name, string value)
        {
            // Without a host nothing is written.
            if (ControlHost != null)
            {
                AutoResetEvent lResetEvent = null;
                ControlHost.setRangeValue(new RangeValue(name, value), lResetEvent);
                if (lResetEvent != null)
                    lResetEvent.WaitOne(1000);
            }
        }

        /// <summary>
        /// 设置工作表指定多个单元格的值(一个工作表)
        /// </summary>
        /// <param name="rangeList">单元格和值</param>
        public void setRangeValues(List<IRangeValue> rangeList)
        {
            if (ControlHost != null)
            {
                ControlHost.setRangeValues(rangeList);
            }
        }

        /// <summary>
        /// 获取工作表指定多个单元格的值(集合内一个工作表)
        /// </summary>
        /// <param name="ranges">单元格</param>
        /// <returns>返回结果集合</returns>
        public List<IRangeValue> getRangeValues(List<string> ranges)
        {
            if (ControlHost != null)
            {
                return ControlHost.getRangeValues(ranges);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 调用工作表宏
        /// </summary>
        /// <param name="macroName">宏名</param>
        /// <param name="controlName">控件名</param>
        /// <param name="value">值</param>
        public void MacroCall(string macroName, string controlName, string value)
        {
            if (ControlHost != null)
            {
                ControlHost.MacroCall(macroName, controlName, value);
            }
        }

        /// <summary>
        /// 单元格数据填充
        /// </summary>
        /// <param name="ds">DataSource</param>
        /// <param name="tag">回调函数参数值</param>
        /// <param name="action">回调函数</param>
        /// <returns>返回处理结果</returns>
        public bool UpdateDataSource(IDataSource ds, object tag, DataSourceFillDelegate action)
        {
            if (ControlHost != null)
            {
                // Returns the host's own result, or false when there is no host.
                if (ControlHost.UpdateDataSource(ds, tag, action))
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 加载去重字段数据
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="tag"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public bool UpdateDataSourceDistinct(DataSource ds, object tag, DataSourceFillDelegate action)
        {
            if (ControlHost != null)
            {
                // Unlike UpdateDataSource, the host's result is not checked: any present host
                // yields true.
                ControlHost.UpdateDataSource(ds, tag, action);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 生成DataTable对象(Excel单元格数据填充指定名区域)
        /// </summary>
        /// <param name="range">区域名</param>
        /// <returns>返回 DataTable</returns>
        public DataTable getListFillRange(string range)
        {
            try
            {
                // Returns null when no host is set or the host throws; the exception is logged.
                if (ControlHost != null)
                {
                    return ControlHost.getListFillRange(range);
                }
                return null;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ExceptionLog, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 生成字段值DataTable对象
        /// </summary>
        /// <param name="fieldName">字段名称</param>
        /// <param name="enableAll">是否包含TOPIC</param>
        /// <returns></returns>
        public DataTable getPivotFieldItems(string fieldName, bool enableAll)
        {
            try
            {
                if (ControlHost != null)
                {
                    // The host's item list becomes a one-column table named COLUMN, one row per
                    // item in order; ["A", "B"] gives two rows. Null comes back when there is no
                    // host, the host returns null, or an exception is logged.
                    List<string> items = ControlHost.getPivotFieldItems(fieldName, enableAll);
                    if (items != null)
                    {
                        DataTable dt = new DataTable();
                        dt.Columns.Add("COLUMN", typeof(string));

                        foreach (string item in items)
                        {
                            dt.Rows.Add(new object[] { item });
                        }
                        return dt;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ExceptionLog, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 设置数据透视指定字段的值
        /// </summary>
        /// <param name="fieldName">字段名称</param>
        /// <param name="fieldValue">字段值</param>
        public void setPivotFieldValue(string fieldName, string fieldValue)
        {
            if (ControlHost != null)
            {
                ControlHost.setPivotFieldValue(fieldName, fieldValue);
            }
        }

        /// <summary>
        /// 获取数据源清单
        /// </summary>
        /// <returns></returns>
        public KeyValueCollection getDataSourceList()
        {
            // Always returns a collection, empty when there is no host. Each host entry is rebuilt
            // as a DataSource with its name, description, connection code, SQL, type and columns.
            KeyValueCollection dsList = new KeyValueCollection();
            if (ControlHost != null)
            {
                DataSource ds;
                IControlHostView host = ControlHost;
                var dss = host.getDataSourceList();
                foreach (var item in dss)
                {
                    ds = new DataSource(item.Name, item.Description);
                    ds.ConnectionCode = item.ConnectionCode;
                    ds.SQL = item.SQL;
                    ds.DataSourceType = item.DataSourceType;
                    ds.Columns = item.Columns;
                    dsList.Add(ds);
                }
            }
            return dsList;
        }

        /// <summary>
        /// 获取Excel单元格区域
        /// </summary>
        /// <param name="type">区域类型</param>
        /// <param name="beforeRangeName">之前选定的Range</param>
        /// <param name="tag">回调函数参参数值</param>
        /// <param name="action">回调函数</param>
        public void getExcelRange(enExcelRangeType type, string beforeRangeName, object tag, ExcelRangeSelectDelegate action)
        {
            try
            {
                PropertyWPFWindow pWPFWindow = null;
                int l = 0;
                try
                {
                    // The property window is found on an ancestor: three Parent levels up in
                    // design mode, two at runtime. It is read through that ancestor's
                    // PropertyWPFWindow property.
                    DependencyObject model = null;
                    if (this.Model.IsDesignMode)
                        model = ((this.Parent as FrameworkElement).Parent as FrameworkElement).Parent;
                    else
                        model = (this.Parent as FrameworkElement).Parent as FrameworkElement;

                    if (model != null)
                        pWPFWindow = (PropertyWPFWindow)InvokeHelper.GetPropertyValue(model, "PropertyWPFWindow");

                    if (pWPFWindow != null)
                    {
                        // The left position is saved as an int, so a fractional Left such as 120.6
                        // comes back as 120. The window is set to Left = -10000 while the host
                        // selects the range.
                        l = (int)pWPFWindow.Left;
                        pWPFWindow.Left = -10000;
                    }
                }
                catch
                {

                }

                // Failures while finding the window are swallowed above, so range selection still
                // runs. The window is put back afterwards, and the outer catch swallows any other
                // error.
                if (ControlHost != null)
                {
                    ControlHost.getExcelRange(type, beforeRangeName, tag, action);
                }
                if (pWPFWindow != null)
                    pWPFWindow.Left = l;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 硬件友好接口
        /// 边框属性接口
        /// </summary>
        /// <param name="borderColor"></param>
        /// <param name="borderThickness"></param>
        public void UpdateBorderStyle(System.Windows.Media.Color borderColor, Thickness borderThickness)
        {

        }

        public void ShowPropertyWindow(bool isShow)
        {

        }

        #endregion

        #endregion
    }
}
