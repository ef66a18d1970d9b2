/*
 * Lets the user review, enable or disable, and reorder the field list of a SimpleDataset. On open
 * it copies the dataset's existing fields. If there are none, it runs the dataset's query and
 * collects the returned column names; name-defined variables in the query are first bound through
 * the main view model callback. _mappingFields is the shared working list: every load path fills
 * it, BindingFieldListItemSource wraps its entries and rebinds the list box, and OK assigns it
 * back to DataSet.Fields. Dragging moves all selected fields above or below the hovered field,
 * with a ghost border following the pointer.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using IXRIRIA.MATRIX.QueryEditor.Common;
using IXRIRIA.MATRIX.QueryEditor.Helper.Manager;
using IXRIRIA.MATRIX.QueryEditor.Helper.Parser;
using IXRIRIA.MATRIX.QueryEditor.ViewModels;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;
using IXRIRIA.ZENRELIO.Core.Util;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IXRIRIA.MATRIX.QueryEditor.UI.Forms
{
    /// <summary>
    /// FieldPropertyWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FieldPropertyWindow : MetroWindow
    {
        #region ---- Constructors ----
        /// <summary>
        /// The dataset being edited. Its Fields property is written only by SaveColumns, which runs
        /// when OK is clicked.
        /// </summary>
        public SimpleDataset DataSet { get; set; }
        /// <summary>
        /// Main frame view model that supplies the variable-check callback and the range-name
        /// callback used by this window.
        /// </summary>
        private QueryEditorMainFrameViewModel _viewModel;

        /// <summary>
        /// field_ViewModel must exist before InitializeWindow runs, because InitializeWindow makes
        /// it the DataContext. Any exception is only logged, so the window can still open partly
        /// initialized.
        /// </summary>
        public FieldPropertyWindow(SimpleDataset dataSet, QueryEditorMainFrameViewModel viewModel)
        {
            try
            {
                InitializeComponent();
                this.DataSet = dataSet;
                this._viewModel = viewModel;
                this.field_ViewModel = new FieldPropertyWindowViewModel();

                InitializeWindow();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion

        #region ---- Properties ----
        /// <summary>
        /// Working list of fields that all loading, reordering and saving goes through. It is a
        /// separate collection from DataSet.Fields until SaveColumns assigns it.
        /// </summary>
        private ObservableCollection<SimpleFieldModel> _mappingFields = new ObservableCollection<SimpleFieldModel>();
        public FieldPropertyWindowViewModel field_ViewModel { get; set; }
        #endregion

        #region ---- Methods ----
        public void InitializeWindow()
        {
            try
            {
                this.DataContext = field_ViewModel;

                // Null or empty Fields triggers a query of the database for column names instead
                // of a copy of the existing fields.
                if (this.DataSet.Fields != null && this.DataSet.Fields.Count > 0)
                {
                    this._mappingFields = new ObservableCollection<SimpleFieldModel>(this.DataSet.Fields);
                }
                else
                {
                    SetFieldsInfo();
                }

                // SetFieldsInfo() adds columns through a dispatcher BeginInvoke that can run after
                // this call. That posted action then appends the names and binds the list again.
                BindingFieldListItemSource();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Replaces each entry of _mappingFields with a new SimpleFieldModelViewModel built from it
        /// and gives it a 1-based Index. For three fields the Indexes are 1, 2 and 3. The items go
        /// into a new collection that becomes the ItemsSource, so later changes to _mappingFields
        /// appear only after this method runs again.
        /// </summary>
        public void BindingFieldListItemSource()
        {
            try
            {
                var list = new ObservableCollection<SimpleFieldModelViewModel>();
                int i = 0;
                for (int j = 0; j < this._mappingFields.Count; j++)
                {
                    // The wrapper is written back into _mappingFields, so the list box items and
                    // the working list hold the same objects. This lets selected items be found
                    // and removed in _mappingFields during a drop.
                    this._mappingFields[j] = new SimpleFieldModelViewModel(this._mappingFields[j]);
                    SimpleFieldModelViewModel item = this._mappingFields[j] as SimpleFieldModelViewModel;
                    item.Index = ++i;
                    list.Add(item);
                }
                this.FieldListBox.ItemsSource = list;
                this.FieldListBox.UpdateLayout();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the working list with one field per name, keeping duplicates and the array's
        /// order. A null array only clears the list. Callers must call BindingFieldListItemSource
        /// afterwards to update the display.
        /// </summary>
        private void SetFieldsInfo(string[] fields)
        {
            try
            {
                if (fields == null)
                {
                    this._mappingFields.Clear();
                }
                else
                {
                    this._mappingFields.Clear();
                    foreach (var field in fields)
                    {
                        // Null and empty names are skipped. Names that contain only whitespace are
                        // still added.
                        if (field == string.Empty || field == null) continue;

                        this._mappingFields.Add(new SimpleFieldModel(field));
                    }
                }
            }
            catch (Exception ex)
            { MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, ex.ToString()); }
        }

        /// <summary>
        /// Runs the dataset's query on the repository connection and appends one field per result
        /// column to _mappingFields. It does not clear the list first; RefreshColumns clears it
        /// before calling. The calling thread is blocked until the completion handler signals or
        /// 2000 ms pass.
        /// </summary>
        private void SetFieldsInfo()
        {
            var resetEvent = new AutoResetEvent(false);

            try
            {
                var connection = DatabaseManager.GetConnection(this.DataSet.RepoProperty.ServerURL, this.DataSet.RepoProperty.UserID);

                connection.ExecuteCompleted += delegate (object s, RequestArgs e)
                {
                    try
                    {
                        // A non-success status adds nothing. The finally block still signals the
                        // event, so the wait ends at once.
                        if (e.Status.Code != enErrorCode.SUCCESS) { return; }

                        var data_table = e.DataTable;

                        if (data_table != null)
                        {
                            var names = new List<string>();
                            // Only the column names are used; the rows of the result table are
                            // ignored.
                            foreach (DataColumn column in data_table.Columns)
                            {
                                string name_field = column.ColumnName;
                                names.Add(name_field);
                            }
                            // The names are copied out first. The list changes and the rebind are
                            // then posted to the window's dispatcher, because the working
                            // collection is bound to UI controls.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                foreach (var name_field in names)
                                {
                                    _mappingFields.Add(new SimpleFieldModel(name_field));
                                }
                                BindingFieldListItemSource();
                            }));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(global::IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                    finally
                    {
                        resetEvent.Set();
                    }
                };
                //지금 Property에 있는 QueryString에서 바인딩할 변수가 있는 경우 그에 맞는 Default 값을 넣어준다.
                //QueryString에 바인딩될 변수가 포함되어 있으면 실행이 안될수도 있음
                bool isNVarchar = false;
                // Only the DBSQLServer2008N DBMS type binds string variable values as NVARCHAR.
                if (this.DataSet.DBMSType == (int)enDBType.DBSQLServer2008N)
                    isNVarchar = true;
                var query_string = NameDefineVariableBindSQL(this.DataSet.QueryString, isNVarchar);
                connection.Execute(this.DataSet.DBMSCode, query_string, null, 1, enModuleType.Query, enLogType.HEADER, "", "", "");
                // Waits at most 2000 ms. If no result arrives by then the method returns, and a
                // later completion still fills the list through the posted dispatcher action.
                resetEvent.WaitOne(2000);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(global::IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// SQL에 변수로 바인딩될 NAME 정의 Parameter를 찾아,
        /// 해당 값을 Dialog를 통하여 Check후 SQL에 바인딩을 한다.
        /// </summary>
        /// <param name="query_string">바인딩 대상 SQL</param>
        /// <param name="isNVarchar">문자열 값을 NVARCHAR 형식으로 바인딩할지 여부</param>
        /// <returns>변수가 바인딩된 SQL</returns>
        private string NameDefineVariableBindSQL(string query_string, bool isNVarchar = false)
        {
            // If parsing or binding throws, this initial string.Empty is what gets returned and
            // executed.
            string query_changed_string = string.Empty;
            ObservableCollection<Variable> variables = null;
            try
            {
                variables = SQLParser.GetNameDefineVariables(query_string);

                if (variables != null && variables.Count > 0)
                {
                    // The list is passed by ref, so the callback can fill in values or replace the
                    // collection before the variables are bound into the SQL.
                    this._viewModel.CheckNameDefineVariablesCallback(ref variables);

                    query_changed_string = SQLParser.GetNameDefineVariablesBindSQL(query_string, variables, isNVarchar);
                }
                else
                {
                    // A query with no name-defined variables is returned unchanged.
                    query_changed_string = query_string;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(global::IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("QueryEditorTabItem::NameDefineVariableBindSQL::{0}", ex.ToString()));
            }
            return query_changed_string;
        }

        #endregion

        #region ---- Events ----
        /// <summary>
        /// Sets the checkbox to three states from the selection. It is null when enabled and
        /// disabled items are mixed, true when every counted item is enabled, and false when all
        /// are disabled or nothing is selected. For example, 2 enabled and 1 disabled gives null.
        /// It also shows the selected field name in txtFieldName.
        /// </summary>
        private void FieldListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           // count_f counts selected fields that are enabled, and count_t counts those that are
           // disabled.
           int count_f = 0;
           int count_t = 0;

            foreach (var items in FieldListBox.SelectedItems)
            {
                var field = items as SimpleFieldModel;
                if (field != null)
                {
                    if (field.IsEnabled)
                    {
                        count_f += 1;   
                    }
                    else { count_t += 1; }

                    // Once both kinds have been seen the result is fixed as mixed, so the rest of
                    // the selection need not be scanned.
                    if (count_f > 0 && count_t > 0)
                    {
                        break;
                    }
                }
            }

            if (count_f > 0 && count_t > 0)
            {
                chkIsEnabled.IsChecked = null;

            }
            else if(count_f > 0)
            {
                chkIsEnabled.IsChecked = true;

            }
            else
            {
                chkIsEnabled.IsChecked = false;
            }

            if (this.FieldListBox.SelectedItems.Count == 1)
            {
               var property = this.FieldListBox.SelectedItem as SimpleFieldModel;
               if(property != null)
               {
                    txtFieldName.Text = property.Name;
               }

            }
            else if (this.FieldListBox.SelectedItems.Count > 1)
            {
               var property = this.FieldListBox.SelectedItem as SimpleFieldModel;
               if (property != null)
               {
                  // With several items selected, SelectedItem is the first one selected. The text
                  // is its name plus the count formatted with N0; for example, name Amount and 3
                  // selected gives "Amount (...3)".
                  txtFieldName.Text = string.Format("{0} (...{1:N0})",property.Name, this.FieldListBox.SelectedItems.Count);
               }
            }
            else 
            {
               txtFieldName.Text = "";
            }
        }

        /// <summary>
        /// Enables every selected item that is a SimpleFieldModelViewModel; other items are
        /// skipped.
        /// </summary>
        private void ChkIsEnabled_Checked(object sender, RoutedEventArgs e)
        {
            foreach (var items in FieldListBox.SelectedItems)
            {
                var field = items as SimpleFieldModelViewModel;
                if (field != null)
                {
                    field.setEnabled(true);
                }
            }
        }

        /// <summary>
        /// Disables every selected item that is a SimpleFieldModelViewModel; other items are
        /// skipped.
        /// </summary>
        private void ChkIsEnabled_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (var items in FieldListBox.SelectedItems)
            {
                var field = items as SimpleFieldModelViewModel;
                if (field != null)
                {
                    field.setEnabled(false);
                }
            }
        }

        /// <summary>
        /// Only OK stores the working list into the dataset. Cancel closes without touching
        /// DataSet.Fields.
        /// </summary>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            SaveColumns();

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Empties the field list without querying again, unlike Refresh.
        /// </summary>
        private void BtnInitColumns_Click(object sender, RoutedEventArgs e)
        {
             InitColumns();
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshColumns();
        }

        /// <summary>
        /// Window position saved before it is moved off screen, so it can be put back afterwards.
        /// </summary>
        private double currentLeft;
        private double currentTop;
        private void BtnExcelRange_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window is moved far off screen while the range-name callback runs, then put
                // back at its saved position, also when the callback throws.
                this.currentLeft = this.Left;
                this.currentTop = this.Top;

                this.Left = -10000;
                this.Top = -10000;
               string[] rangeNames  =  this._viewModel.GetRangeNamesClickCallback();
                this.Left = this.currentLeft;
                this.Top = this.currentTop;

                // A null result leaves the current fields alone. A non-null array replaces them,
                // and an empty array clears them. Exceptions here are swallowed without being
                // logged.
                if(rangeNames != null)
                {  
                    SetFieldsInfo(rangeNames);
                    BindingFieldListItemSource();
                }
            }
            catch (Exception)
            {
             
            }
            finally
            {
                this.Left = this.currentLeft;
                this.Top = this.currentTop;
            }
        }

        /// <summary>
        /// Clears the list before querying, because SetFieldsInfo() only appends. The final rebind
        /// can run before the query's columns arrive; the posted dispatcher action rebinds again
        /// when they do.
        /// </summary>
        private void RefreshColumns()
        {
            try
            {
                this._mappingFields.Clear();
                SetFieldsInfo();
                BindingFieldListItemSource();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void InitColumns()
        {
            try
            {
                this._mappingFields.Clear();

                BindingFieldListItemSource();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Assigns the working collection itself, with its current order and its
        /// SimpleFieldModelViewModel entries, to the dataset.
        /// </summary>
        private void SaveColumns()
        {
            try
            {
                this.DataSet.Fields = this._mappingFields;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion

        #region Dragable List

        #region ---- Fields ----

        /// <summary>
        /// 드래그앤 드랍 이벤트 발생 시에 마우스를 누른 시점의 아이템을 저장하기 위한 변수
        /// </summary>
        private SimpleFieldModel mMouseDownItem;

        /// <summary>
        /// 드래그앤 드랍 이벤트 발생 시에 이벤트가 처음 발생한 아이템의 속성을 저장하기 위한 객체변수
        /// </summary>
        private System.Windows.Controls.Border mMouseMoveUpItem;

        /// <summary>
        /// 드래그 앤 드랍 하고자 하는 방향이 먼저어디인지를 확인할 수 있는 Flag. 
        /// </summary>
        /// <remarks>
        /// True 위로가는 상황
        /// False 아래로 가는 상황
        /// </remarks>
        private bool moveToUp;

        /// <summary>
        /// 드래그앤 드랍 이벤트 발생 시에 마우스가 닿은 지점의 아이템을 저장하기 위한 변수
        /// </summary>
        private SimpleFieldModel mHitTestItem;

        /// <summary>
        /// 드래그앤 드랍 이벤트 발생 시에 이동시키려는 아이템을 저장하번 변수
        /// </summary>
        /// <remarks>
        /// 선택된 항목을 모두 이동시킬 수 있음.
        /// </remarks>
        List<SimpleFieldModel> mSelectedList;

        #endregion


        /// <summary>
        /// Starts a drag. A press with exactly Ctrl or exactly Shift returns, so the list box
        /// handles multi-selection as usual. Pressing an unselected item makes it the only
        /// selection. Pressing an already selected item keeps the whole selection, so all selected
        /// fields move together.
        /// </summary>
        private void FieldItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Keyboard.Modifiers == ModifierKeys.Control) return;
                if (Keyboard.Modifiers == ModifierKeys.Shift) return;

                FrameworkElement ele = sender as FrameworkElement;
                if (ele == null) return;

                mMouseDownItem = ele.DataContext as SimpleFieldModel;
                if (mMouseDownItem == null) return;
                
                if (!FieldListBox.SelectedItems.Contains(mMouseDownItem))
                {
                    FieldListBox.SelectedItems.Clear();
                    FieldListBox.SelectedItems.Add(mMouseDownItem);
                }

                // Mode 0 builds the ghost content and takes a snapshot of the selection into
                // mSelectedList, which the move and drop steps rely on.
                ShowGhostBorder(e.GetPosition(FieldListBox), 0);

                // Capturing the mouse routes later move and up events to the pressed element, even
                // when the pointer is over other items.
                ele.CaptureMouse();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// While dragging, moves the ghost and marks the target item's top or bottom edge. The
        /// result is recorded in mHitTestItem and moveToUp for the drop.
        /// </summary>
        private void FieldItem_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (mMouseDownItem == null)
                    return;

                // Under mouse capture the sender is the pressed element, so the item actually
                // under the pointer is found by hit testing. The sender is used only as a
                // fallback.
                Border canvasItem = FieldBorderAt(e.GetPosition(FieldListBox)) ?? sender as Border;
                if (canvasItem == null) return;

                // Cleared first, so hovering over one of the dragged items leaves no drop target.
                mHitTestItem = null;
                Point currentPos = e.GetPosition(LayoutRoot);

                // Clears the edge marker from the previously hovered item before a new one is
                // drawn.
                if (mMouseMoveUpItem != null)
                {
                    mMouseMoveUpItem.BorderThickness = new System.Windows.Thickness(0, 0, 0, 0);
                }
                

                //시작점이 top-left 이므로 마우스 포인트에서 x축은 조금 옮겨서 Drag가 시작지점에서 마우스 손가락에 가려지지 않게 도와준다.
                ShowGhostBorder(new Point(currentPos.X + 10, currentPos.Y), 1);

                //SelectedItems에 포함된 미리보기 항목을 체크하여, 표시창 내부에 해당하는 항목을 다르게 설정한다.
                SimpleFieldModel field = canvasItem.DataContext as SimpleFieldModel;
                // Hovering over any of the dragged items turns the ghost gray and returns early
                // with no target, so releasing there moves nothing.
                foreach (var items in mSelectedList)
                {
                    if (items.Equals(field))
                    {
                        ghostBorder.Background = new SolidColorBrush(Colors.DarkGray);
                        return;
                    }
                }
                ghostBorder.Background = new SolidColorBrush(Colors.White);

                //현재 마우스의 상하단으로 이벤트 처리를 한다.
                Point mousePosition = e.GetPosition(canvasItem);

                //boderHeight /2를 통해서 마우스의 상하단을 설정함.
                if ((canvasItem.ActualHeight / 2) > mousePosition.Y)
                {
                    // Upper half of the item: with an ActualHeight of 24, a pointer Y of 5 is
                    // below 12, so a top bar is drawn and the drop goes before the item.
                    canvasItem.BorderBrush = new SolidColorBrush(Colors.LightBlue);
                    canvasItem.BorderThickness = new Thickness(0, 7, 0, 0);
                    moveToUp = true;
                }
                else //변경할 Element is Down.
                {
                    // Lower half: a bottom bar is drawn and the drop goes after the item.
                    canvasItem.BorderBrush = new SolidColorBrush(Colors.LightBlue);
                    canvasItem.BorderThickness = new Thickness(0, 0, 0, 7);
                    moveToUp = false;
                }
                mMouseMoveUpItem = canvasItem;

                mHitTestItem = canvasItem.DataContext as SimpleFieldModel;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Walks up the visual tree from the element under the point to the first Border whose
        /// DataContext is a SimpleFieldModel. Returns null when no such Border is found.
        /// </summary>
        private Border FieldBorderAt(Point pt)
        {
            DependencyObject hit = FieldListBox.InputHitTest(pt) as DependencyObject;
            while (hit is Visual && !(hit is Border && ((Border)hit).DataContext is SimpleFieldModel))
                hit = VisualTreeHelper.GetParent(hit);
            return hit as Border;
        }

        /// <summary>
        /// Ends a drag: releases capture, hides the ghost, then moves the selection next to the
        /// target. Dropping on the pressed item, on any selected item, or with no target changes
        /// nothing.
        /// </summary>
        private void FieldItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FrameworkElement ele = sender as FrameworkElement;
                if (ele == null) return;

                ele.ReleaseMouseCapture();
                ShowGhostBorder(new Point(), 2);

                if (mMouseDownItem == null)
                    return;

                if (mMouseMoveUpItem != null)
                {
                    mMouseMoveUpItem.BorderThickness = new System.Windows.Thickness(0, 0, 0, 0);
                }

                //HitTest가 CurrentItem이면 Return
                if (mHitTestItem == mMouseDownItem)
                {
                    mMouseDownItem = null;
                    return;
                }

                //HitTest가 있는 경우에만 실행.
                if (mHitTestItem != null)
                {
                  
                    foreach (var items in mSelectedList)
                    {
                        if (items.Equals(mHitTestItem))
                        {
                            mMouseDownItem = null;
                            return;
                        }
                    }

                   
                    // Example: list A,B,C,D,E with B and C dragged onto the lower half of E.
                    // Removing the dragged items gives A,D,E; E's index is 2, and 3 after the
                    // increment. Inserting C then B at 3 gives A,D,E,B,C.
                    foreach (var items in mSelectedList)
                    {
                        _mappingFields.Remove(items);
                    }

                    // If the target is no longer in the list, the moved items are added at the
                    // end.
                    int hitTestItemIndex = _mappingFields.IndexOf(mHitTestItem);
                    if (hitTestItemIndex >= 0)
                    {
                        if (!moveToUp)
                            hitTestItemIndex++;                       

                        // Inserting in reverse at a fixed index keeps the moved items in
                        // mSelectedList order, which is the order they were selected, not their
                        // earlier list order.
                        for (int i = mSelectedList.Count - 1; i >= 0; i--)
                        {
                            _mappingFields.Insert(hitTestItemIndex, mSelectedList[i]);
                        }
                      
                    }
                    else
                    {
                        foreach (var item in mSelectedList)
                        {
                            _mappingFields.Add(item);
                        }
                    }                  
                                  
                    FieldListBox.SelectedItems.Clear();
                    foreach (var items in mSelectedList)
                    {                      
                        FieldListBox.SelectedItems.Add(items);
                    }

                    // Cleared after a drop. The next mouse down builds it again through
                    // ShowGhostBorder mode 0.
                    mSelectedList = null;

                    BindingFieldListItemSource();
                }
            }
            catch (Exception) { }
            finally
            {
                // Always reset, so mouse moves without a new press do nothing because
                // FieldItem_MouseMove returns when mMouseDownItem is null.
                mMouseDownItem = null;
                mHitTestItem = null;
            }
        }
        #endregion

        #region Dragable List
        /// <summary>
        /// Forwards a release over the list box to the item handler, using the container of the
        /// selected item. The event args are passed as null because that handler never reads them.
        /// </summary>
        private void FieldListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FrameworkElement ele = FieldListBox.ItemContainerGenerator.ContainerFromItem(FieldListBox.SelectedItem) as FrameworkElement;
                FieldItem_MouseLeftButtonUp(ele, null);
            }
            catch (Exception) { }
        }

        void FieldListBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FieldListBox.Focus();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// wk selects the action: 0 builds the ghost content and the mSelectedList snapshot, 1
        /// moves the ghost to pt and shows it, and 2 hides it. pt is only used in mode 1, and text
        /// only when nothing is selected in mode 0.
        /// </summary>
        private void ShowGhostBorder(Point pt, int wk, string text = "")
        {
            try
            {
                if (wk == 0)
                {
                    mSelectedList = new List<SimpleFieldModel>();
                    StackPanel sp = new StackPanel();
                    sp.Orientation = Orientation.Vertical;
                    sp.IsHitTestVisible = false;
                    sp.Width = 150;
                    Panel.SetZIndex(sp, 20);

                    if (FieldListBox.SelectedItems.Count > 0)
                    {
                        for (int i = 0; i < FieldListBox.SelectedItems.Count; i++)
                        {
                            SimpleFieldModelViewModel value = FieldListBox.SelectedItems[i] as SimpleFieldModelViewModel;
                            TextBlock textblock = new TextBlock();
                            Panel.SetZIndex(textblock, 20);
                            textblock.IsHitTestVisible = false;
                            textblock.Text = value.Name;
                            textblock.Margin = new Thickness(2, 0, 0, 0);
                            sp.Children.Add(textblock);

                            // The snapshot keeps the SelectedItems order, which is the order the
                            // items are reinserted on drop.
                            mSelectedList.Add(value);
                        }
                    }
                    else
                    {
                        TextBlock textblock = new TextBlock();
                        Panel.SetZIndex(textblock, 20);
                        textblock.Text = text;
                        textblock.Margin = new Thickness(2, 0, 0, 0);
                        sp.Children.Add(textblock);
                        textblock.IsHitTestVisible = false;
                    }
                    ghostBorder.Child = sp;
                }
                else if (wk == 1)
                {
                    // The ghost is placed with Canvas.Left and Canvas.Top at the point passed by
                    // FieldItem_MouseMove, which is measured relative to LayoutRoot.
                    ghostBorder.SetValue(Canvas.LeftProperty, pt.X);
                    ghostBorder.SetValue(Canvas.TopProperty, pt.Y);
                    ghostBorder.Visibility = Visibility.Visible;
                }
                else if (wk == 2)
                {
                    ghostBorder.Visibility = Visibility.Collapsed;
                }

                Panel.SetZIndex(ghostBorder, 20);
            }
            catch (Exception) { }
        }

        #endregion
    }
}
