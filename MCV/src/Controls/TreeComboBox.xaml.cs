/*
 * A WPF user control that shows a tree view inside a combo box drop-down, so the user can pick
 * nodes and get back a semicolon-joined value string and a comma-joined display name. The
 * constructor that takes a model builds a tree view bound to that model. When the popup template
 * initializes, the template's own tree view takes over that model and is wired for node clicks and
 * search. Node clicks, the OK button and SetLinkedCellValue all fill SelectedValues and
 * SelectedName, then SelectChangedItems copies the name into SelectedText and raises
 * TreeComboBoxSelectChanged. ExecuteAllItems reloads the tree data through a lazily created
 * connection, and in designer mode an open drop-down runs a nested dispatcher loop that closing
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using MCV.Controls.TreeView;
using MCV.Model;

namespace MCV.Controls
{
    /// <summary>
    /// TreeComboBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TreeComboBox : System.Windows.Controls.UserControl, IBaseControl
    {
        /// <summary>
        /// 텍스트 속성
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
            "SelectedText",
            typeof(System.String),
            typeof(TreeComboBox),
            new UIPropertyMetadata(System.String.Empty));

        /// <summary>
        /// 텍스트 속성
        /// </summary>
        public string SelectedText
        {
            // SelectedText is backed by TextProperty, registered under the name "SelectedText"; it
            // is the bindable display value, written from SelectedName in SelectChangedItems.
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// mText backs the plain Text property only and has no link to the SelectedText dependency
        /// property.
        /// </summary>
        string mText;

        public string Text
        {
            get
            {
                return this.mText;
            }
            set
            {
                this.mText = value;
            }
        }
        


        /// <summary>
        /// 이미지 필터
        /// </summary>
        Image FImgFilter = null;

        /// <summary>
        /// 텍스트 서치
        /// </summary>
        TextBox txtSearch = null;

        /// <summary>
        /// TreeView
        /// </summary>
        TreeViewControl FTreeView = null;

        /// <summary>
        /// mModel is set only when the constructor receives a TreeComboBoxModel; otherwise it stays
        /// null and Model returns null.
        /// </summary>
        TreeComboBoxModel mModel;
        public BaseControlModel Model
        {
            get { return this.mModel; }
        }

        /// <summary>
        /// Forwards to whichever tree view FTreeView currently holds: the instance built in the
        /// constructor before the popup initializes, the template's instance afterwards.
        /// </summary>
        public System.Data.DataTable DataTable
        {
            get {return this.FTreeView.DataTable;}
            set { this.FTreeView.DataTable = value; }
        }

        /// <summary>
        /// The getter returns null when no tree view exists, as with the parameterless constructor,
        /// instead of reading the model's option object.
        /// </summary>
        public TreeViewOption Options
        {
            get
            {
                if (this.FTreeView != null)
                    return this.FTreeView.Model.Option;
                return null;
            }
            set { this.FTreeView.Model.Option = value; }
        }

        public event System.EventHandler<EventArgs> TreeComboBoxSelectChanged;

        /// <summary>
        /// CanFindAll decides in the Loaded handler whether the template's btnSearch image is
        /// shown; the model constructor sets it true only for a MetaSource data source.
        /// </summary>
        public bool CanFindAll { get; set; }
        public String SelectedValues { get; set; }
        public String SelectedName{ get; set; }

        /// <summary>
        /// The find-all button's visibility is updated only when a ControlLoaded callback is
        /// assigned, because that code sits inside the same check.
        /// </summary>
        void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (this.ControlLoaded != null)
            {
                this.ControlLoaded();
                Image m_btnFindAll = (Image)GetControl("btnSearch");
                if (m_btnFindAll != null)
                {
                    if (CanFindAll == false)
                        m_btnFindAll.Visibility = Visibility.Collapsed;
                    else
                        m_btnFindAll.Visibility = Visibility.Visible;
                }
                
            }
        }

        /// <summary>
        /// 팝업이 열렸을때 발생되는 이벤트
        /// </summary>
        public TreeComboBoxModel.evtTreeComboBoxDropDownOpen evtDropDownOpen = null;
        /// <summary>
        /// ControlLoaded runs on Loaded before the find-all button's visibility is set.
        /// </summary>
        public TreeComboBoxModel.evtTreeComboBoxPopupInit ControlLoaded = null;

        public TreeComboBox()
        {
            InitializeComponent();
            // Every instance starts with a black font style, which getFontStyle returns until
            // FontStyleEx is replaced.
            FontStyleEx = new FontStyleEx();
            FontStyleEx.Color = new ColorEx(Colors.Black);
        }

        public TreeComboBox(BaseControlModel model)
            : this()
        {
            // A standalone tree view holds the model until the template exists;
            // Popup_Initialized_1 later swaps in the template's tree view and moves this model
            // onto it.
            FTreeView = new TreeViewControl();
            // The type test also excludes null; for any other model mModel stays null and
            // CanFindAll keeps its default of false.
            if (model != null && model is TreeComboBoxModel)
            {
                this.mModel = model as TreeComboBoxModel;
                this.FTreeView.TreeControlModel = this.mModel;

                
                // With no data source, CanFindAll is left at false.
                if (this.mModel._DataSource != null)
                {
                    if (this.mModel._DataSource.DataSourceType == enDataSourceType.MetaSource)
                    {
                        this.CanFindAll = true;
                    }
                    else
                    {
                        this.CanFindAll = false;
                    }
                }
            }
        }

        /// <summary>
        /// Created on the first ExecuteAllItems call that finds a Setting, then reused, so its
        /// ExecuteCompleted handler is attached only once.
        /// </summary>
        private IXRIRIA.ZENRELIO.Core.Data.DataSourceBase mConnection = null;
        /// <summary>
        /// 팝업 초기화 시 검색 텍스트박스와 트리뷰를 설정한다
        /// </summary>
        private void Popup_Initialized_1(object sender, EventArgs e)
        {
            try
            {
                // GetControl searches the combo box template, so these lookups work only after the
                // template has been applied.
                txtSearch = (TextBox)GetControl("txtSearch");
                TreeViewControl m_FTreeView = (TreeViewControl)GetControl("FTreeView");
                // The model must be copied from the placeholder tree view before the field is
                // reassigned, or the only reference to it would be lost.
                m_FTreeView.Model = this.FTreeView.Model;
                this.FTreeView = m_FTreeView;

                this.txtSearch.KeyDown += new KeyEventHandler(txtSearch_KeyDown);
               
                if (FImgFilter == null)
                    FImgFilter = new Image();

                ToggleButton m_togglebtn = (ToggleButton)GetControl("ToggleButton");
                if (m_togglebtn != null)
                {
                    Border border = (Border)m_togglebtn.Template.FindName("Border", m_togglebtn);
                    if (border != null)
                    {
                        // The toggle button's border is reset to a thickness of 1 when the popup
                        // initializes; setBorderStyle can change it later.
                        border.BorderThickness = new Thickness(1);
                    }
                }

                // From here on, node clicks come from the template's tree view.
                this.FTreeView.evtNodeClick += new System.EventHandler<EventArgs>(FTreeView_evtNodeClick);
                
                // Registers a class-wide handler for every Popup, with handledEventsToo set to
                // true, so focus moves that other handlers already handled still reach
                // OnPreviewGotKeyboardFocus.
                EventManager.RegisterClassHandler(
                    typeof(Popup), UIElement.PreviewGotKeyboardFocusEvent,
                    new KeyboardFocusChangedEventHandler(OnPreviewGotKeyboardFocus), true);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown; any step after the failing one is skipped,
                // so, for example, no events get wired if the text box is missing.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName,
                    IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SetActiveWindow(IntPtr hWnd);

        /// <summary>
        /// When any text box is about to get keyboard focus, the native window hosting it is
        /// activated through SetActiveWindow; other focus targets, or elements without an
        /// HwndSource, are ignored.
        /// </summary>
        private static void OnPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = e.NewFocus as System.Windows.Controls.Primitives.TextBoxBase;
            if (textBox != null)
            {
                var source = PresentationSource.FromVisual(textBox) as HwndSource;
                if (source != null)
                {
                    SetActiveWindow(source.Handle);
                }
            }
        }

        /// <summary>
        /// With no subscriber, nothing happens at all, and SelectedText is not updated either.
        /// </summary>
        private void SelectChangedItems()
        {
            if (TreeComboBoxSelectChanged != null)
            {
                this.SelectedText = this.SelectedName;
                TreeComboBoxSelectChanged(this, null);
            }
        }

        /// <summary>
        /// A click on a node sets the selection to that single node's value and name, raises the
        /// change and closes the drop-down; senders that are not nodes are ignored.
        /// </summary>
        void FTreeView_evtNodeClick(object sender, EventArgs e)
        {
            TreeViewNode m_node = (sender as TreeViewNode);
            if (m_node != null)
            {
                this.SetSelectedValues(m_node.Value, m_node.Name);
                this.SelectChangedItems();
                this.TreeCombo.IsDropDownOpen = false;
            }
        }

        public void SetSelectedValues(string values, string name)
        {
            this.SelectedValues = values;
            this.SelectedName = name;
        }

        /// <summary>
        /// comboBox의 드랍다운이 Open일때 발생되는 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDownOpened(object sender, EventArgs e)
        {
            // A read-only combo box is closed at once, so evtDropDownOpen is not raised for it.
            if (((System.Windows.Controls.ComboBox)sender).IsReadOnly == true)
            {
                ((System.Windows.Controls.ComboBox)sender).IsDropDownOpen = false;
            }
            else
            {
                if (this.evtDropDownOpen != null)
                {
                    this.evtDropDownOpen();
                }

                // In designer mode a nested dispatcher loop is started once the open handling has
                // finished. It keeps running until TreeCombo_DropDownClosed ends its frame,
                // so the two handlers must stay paired.
                if (this.Model.GetMatrixDesingerMode() == true)
                {
                    // The frame is kept in mDesignerFrame so TreeCombo_DropDownClosed can set
                    // Continue to false, which lets the posted PushFrame call return.
                    System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
                    this.mDesignerFrame = frame;
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        System.Windows.Threading.Dispatcher.PushFrame(frame);
                    }));
                }
            }
        }

        /// <summary>
        /// Non-null only while a designer-mode drop-down is open.
        /// </summary>
        private System.Windows.Threading.DispatcherFrame mDesignerFrame = null;

        private void TreeCombo_DropDownClosed(object sender, EventArgs e)
        {
            if (this.Model.GetMatrixDesingerMode() == true && this.mDesignerFrame != null)
            {
                this.mDesignerFrame.Continue = false;
                // Clearing the field makes a second close call do nothing.
                this.mDesignerFrame = null;
            }
        }

        /// <summary>
        /// 필터 버튼을 누르면 Filter()를 호출한다
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FImgFilter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Filters the tree by the current search text, the same as pressing Enter in the
            // search box.
            FTreeView.Filter(this.txtSearch.Text);
        }

        void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the filter; the key is marked handled so it goes no further.
            if (e.Key == Key.Return)
            {
                FTreeView.Filter(this.txtSearch.Text);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the first branch runs when AllNodes is null,
        /// or when it is empty and values is non-empty. It stores the raw values and name without
        /// touching any nodes, and an empty linkedValue2 falls back to values as the name.
        /// Otherwise every node is unchecked, then re-checked if its Value equals one of the
        /// ';'-separated parts. For example, "A;C" checks the nodes valued A and C and unchecks B.
        /// A null values with nodes present makes Split throw, which is logged, and no change is
        /// raised.
        /// </summary>
        public void SetLinkedCellValue(string values, string linkedValue2)
        {
            try
            {
                if (FTreeView.Model.AllNodes == null || FTreeView.Model.AllNodes != null && FTreeView.Model.AllNodes.Count == 0 && !string.IsNullOrEmpty(values))
                {
                    this.SelectedName = linkedValue2;
                    this.SelectedValues = values;
                    if (linkedValue2 == "")
                        this.SelectedName = values;
                }
                else
                {
                    string[] linkedValues = values.Split(';');
                    foreach (TreeViewNode m_node in FTreeView.Model.AllNodes)
                    {
                        m_node.Checked = false;
                        if (linkedValues != null)
                        {
                            foreach (string node in linkedValues)
                            {
                                if (node == m_node.Value)
                                {
                                    m_node.Checked = true;
                                }
                            }
                        }
                    }
                    this.SelectedValues = values;
                    // The name is rebuilt from the model's selected nodes, not taken from the
                    // caller's linkedValue2.
                    this.SelectedName = getSelectedName();
                }
                this.SelectChangedItems();
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Joins the selected nodes' values with ';', adding the separator only after the first
        /// entry. In MultipleLeafNode mode only leaves count: with parent P and leaves L1 and L2
        /// selected, that mode gives "L1;L2", while other modes give "P;L1;L2".
        /// </summary>
        public string getSelectedValues()
        {
            StringBuilder m_builder = new StringBuilder();
            List<TreeViewNode> nodes = FTreeView.Model.getSelectecNodes();
            if (nodes != null)
            {
                foreach (TreeViewNode m_node in nodes)
                {
                    if (this.FTreeView.Model.Option.SelectionType != enTreeNodeSelectionType.MultipleLeafNode)
                    {
                        if (m_builder.Length > 0)   m_builder.Append(";");
                        m_builder.Append(m_node.Value);
                    }
                    else
                    {
                        if (m_node.IsLeadfNode == true)
                        {
                            if (m_builder.Length > 0)   m_builder.Append(";");
                            m_builder.Append(m_node.Value);
                        }
                    }
                }
            }
            return m_builder.ToString();
        }

        /// <summary>
        /// Joins the selected nodes' names with ',' and applies no leaf filter, so in
        /// MultipleLeafNode mode the name list can include nodes whose values getSelectedValues
        /// leaves out.
        /// </summary>
        public string getSelectedName()
        {
            StringBuilder m_builder = new StringBuilder();
            List<TreeViewNode> nodes = FTreeView.Model.getSelectecNodes();
            if (nodes != null)
            {
                foreach (TreeViewNode m_node in nodes)
                {
                    if (m_builder.Length > 0)
                    {
                        m_builder.Append(",");
                    }
                    m_builder.Append(m_node.Name);
                }
            }
            return m_builder.ToString();
        }

        public void setSelectedValues(string values)
        {
        }

        /// <summary>
        /// 닫힘 버튼이 눌리 드랍다운을 닫음
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Reapplies the last committed SelectedValues through SetLinkedCellValue, which resets
            // the node check states to match that selection and drops checks that were never
            // confirmed, then closes.
            this.SetLinkedCellValue(this.SelectedValues, this.SelectedName);
            this.TreeCombo.IsDropDownOpen = false;
        }

        /// <summary>
        /// 확인 버튼이 눌리면 선택된 값과 이름을 반영하고 드랍다운을 닫음
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Commits the nodes checked right now: values and names are rebuilt from the tree, the
            // change is raised and the drop-down closes.
            SetSelectedValues(getSelectedValues(), getSelectedName());
            SelectChangedItems();
            TreeCombo.IsDropDownOpen = false;
        }

        /// <summary>
        /// 모두 검색 이미지 클릭시 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Reloads the full item list from the data source; the button is shown only when
            // CanFindAll is true.
            this.ExecuteAllItems();
        }
        public bool UnderLine
        {
            get;
            set;
        }

        public bool StrikeLine
        {
            get;
            set;
        }

        /// <summary>
        /// Applies the font settings to the template's txtSelect text block; a null style, or a
        /// missing toggle button, is ignored. The underline and strike flags are recorded on this
        /// control.
        /// </summary>
        public void setFontStyle(FontStyleEx style)
        {
            if (style != null)
            {
                ToggleButton m_togglebtn = (ToggleButton)GetControl("ToggleButton");
                if (m_togglebtn != null) 
                {
                    TextBlock m_txtSelect = (TextBlock)m_togglebtn.Template.FindName("txtSelect", m_togglebtn);
                    m_txtSelect.FontWeight = style.FontWeight;
                    m_txtSelect.FontFamily = style.FontFamily;
                    m_txtSelect.FontSize = style.FontSize;
                    m_txtSelect.FontStyle = style.FontStyle;

                    TextDecorationCollection decodeline = new TextDecorationCollection();
                    if (style.StrikeLine)
                        decodeline.Add(System.Windows.TextDecorations.Strikethrough);
                    if (style.UnderLine)
                        decodeline.Add(System.Windows.TextDecorations.Underline);
                    this.UnderLine = style.UnderLine;
                    this.StrikeLine = style.StrikeLine;

                    m_txtSelect.Foreground = new SolidColorBrush(style.Color.Color);
                }
            }
        }
        /// <summary>
        /// Sets the brush and thickness of the toggle button's template Border; does nothing if the
        /// button or the border is not found.
        /// </summary>
        public void setBorderStyle(Brush color, Thickness thickness)
        {
            ToggleButton m_togglebtn = (ToggleButton)GetControl("ToggleButton");
            if (m_togglebtn != null)
            {
                Border border = (Border)m_togglebtn.Template.FindName("Border", m_togglebtn);
                if (border != null)
                {
                    border.BorderBrush = color;
                    border.BorderThickness = thickness;
                }
            }
        }

        /// <summary>
        /// Sets the fill of the same template Border used by setBorderStyle.
        /// </summary>
        public void setBackGround(Brush color)
        {
            ToggleButton m_togglebtn = (ToggleButton)GetControl("ToggleButton");
            if (m_togglebtn != null)
            {
                Border border = (Border)m_togglebtn.Template.FindName("Border", m_togglebtn);
                if (border != null)
                    border.Background = color;
            }
        }
        /// <summary>
        /// Aligns the selected-text block inside the toggle button's template.
        /// </summary>
        public void setAlignmentUpdated(HorizontalAlignment horizon, VerticalAlignment vertical)
        {
            ToggleButton m_togglebtn = (ToggleButton)GetControl("ToggleButton");
            if (m_togglebtn != null)
            {
                TextBlock m_txtSelect = (TextBlock)m_togglebtn.Template.FindName("txtSelect", m_togglebtn);
                m_txtSelect.HorizontalAlignment = horizon;
                m_txtSelect.VerticalAlignment = vertical;
            }
        }

        public FontStyleEx FontStyleEx
        {
            get;
            set;
        }

        public FontStyleEx getFontStyle()
        {
            return FontStyleEx;
        }

        /// <summary>
        /// This handler and the three below drive the resize grip: the diagonal resize cursor shows
        /// while hovering and dragging and is cleared when the drag ends.
        /// </summary>
        private void onDragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb m_thumb = (Thumb)sender;
            m_thumb.Cursor = Cursors.SizeNWSE;
        }

        /// <summary>
        /// Expects the thumb to sit directly in a Grid whose parent is the Popup. Each delta is
        /// added to the popup size, and a change that would make either dimension negative is
        /// rejected as a whole: width 200 with HorizontalChange -250 gives -50, so neither width
        /// nor height changes.
        /// </summary>
        private void onDragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb m_thumb = (Thumb)sender;
            Grid m_grid = m_thumb.Parent as Grid;
            Popup m_popup = m_grid.Parent as Popup;

            double m_height = m_popup.Height + e.VerticalChange;
            double m_width = m_popup.Width + e.HorizontalChange;

            if (m_width >= 0 && m_height >= 0)
            {
                m_popup.Width = m_width;
                m_popup.Height = m_height;
            }
        }

        private void onDragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb m_thumb = (Thumb)sender;
            // Setting Cursor to null lets the thumb inherit its cursor again.
            m_thumb.Cursor = null;
        }

        private void Thumb_MouseEnter_1(object sender, MouseEventArgs e)
        {
            Thumb m_thumb = (Thumb)sender;
            m_thumb.Cursor = Cursors.SizeNWSE;
        }

        /// <summary>
        /// Callback for UpdateDataSourceDistinct. On failure, or with no connection (none is made
        /// while the document has no Setting), no query is sent and the table stays empty from
        /// ExecuteAllItems.
        /// </summary>
        void executeQuery(MATRIX.IDataSource ds, object tag, bool success, String err)
        {
            if (success == false || mConnection == null)
                return;

            // Runs the SQL prepared by UpdateDataSourceDistinct with this control as the requester
            // and no caching; the results come back through mConnection_ExecuteCompleted.
            mConnection.Execute(ds.ConnectionCode, ds.SQL,
                this, 0, IXRIRIA.ZENRELIO.Core.enCacheOption.NoCache,
                IXRIRIA.ZENRELIO.Core.enDBType.Default);
        }

        /// <summary>
        /// The connection is created only once, and only when the document has a Setting. The table
        /// is cleared before the distinct update is requested, with executeQuery as its callback.
        /// </summary>
        public void ExecuteAllItems()
        {
            if (mConnection == null && mModel.Parent.Parent.Setting != null)
            {
                mConnection = mModel.Parent.Parent.Setting.CreateConnection();
                mConnection.ExecuteCompleted += new EventHandler<IXRIRIA.ZENRELIO.Core.Data.RequestArgs>(mConnection_ExecuteCompleted);
            }            
            mModel.SetDataTable(null, false);
            mModel.Parent.WorkBookView.UpdateDataSourceDistinct(mModel._DataSource, this, executeQuery);                       
        }      

        void mConnection_ExecuteCompleted(object sender, IXRIRIA.ZENRELIO.Core.Data.RequestArgs e)
        {
            // The result is posted to the control's dispatcher, so the model is updated on its UI
            // thread whichever thread raises the event.
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                // On error the message is logged unless the request was canceled, and the table
                // stays cleared.
                if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                {
                    if (e.Status.IsCanceled == false) 
                    {
                        IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, "Connection_ExecuteError!! : " + e.Status.ErrorMessage);            
                    }                    
                }
                else
                {
                    mModel.SetDataTable(e.DataTable, false);
                }
            }));                        
        }

        /// <summary>
        /// Returns null when the template is not applied yet or has no element by that name;
        /// callers cast the result directly.
        /// </summary>
        public object GetControl(string strName)
        {
            return this.TreeCombo.Template.FindName(strName, this.TreeCombo);
        }

        /// <summary>
        /// Drops the model reference; Model returns null afterwards.
        /// </summary>
        public void Release()
        {
            mModel = null;
        }
    }
}
