/*
 * Keeps a WPF tab control in step with the dataset list of a QueryEditorMainFrameViewModel. On
 * load it takes the view model from DataContext, builds one trailing add-tab item, and subscribes
 * to dataset collection changes. Datasets that are added or removed then open or close editor
 * tabs, which are always inserted just before that trailing item. Selecting a tab writes the
 * matching dataset back to SelectedDataset. Each method catches its own exceptions and logs them
 * through MTXTrace instead of rethrowing.
 */
namespace IXRIRIA.MATRIX.QueryEditor.UI.Panels
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.Specialized;

    using IXRIRIA.MATRIX.QueryEditor.Common;
    using IXRIRIA.MATRIX.QueryEditor.Control;
    using IXRIRIA.MATRIX.QueryEditor.Helper;
    using IXRIRIA.MATRIX.MultiLanguagePack;
    using IXRIRIA.ZENRELIO.Core.Util;
    using IXRIRIA.ZENRELIO.Core.Common;
    using IXRIRIA.ZENRELIO.Core.Data;
    using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;
    using IXRIRIA.MATRIX.QueryEditor.ViewModels;

    /// Interaction logic for EditorPanel.xaml
    public partial class EditorPanel : UserControl
    {
        /// <summary>
        /// The count includes the trailing add-tab item, so with only that one present AddTab
        /// allows ten dataset tabs (10 + 1 = 11).
        /// </summary>
        public const int limitTabCount = 11;
        public int LimitTabCount { get { return EditorPanel.limitTabCount; } }
        /// <summary>
        /// Cleared when a selection change leaves SelectedTab null; the next selection that lands
        /// on the last (add) tab is then cancelled once instead of shown.
        /// </summary>
        bool tabFocus = true;
        //- DataSource -/
        private QueryEditorMainFrameViewModel _viewModel = null;
        /// <summary>
        /// Replaced in EditorPanel_Loaded from DataContext; every other method reads it without a
        /// null check.
        /// </summary>
        public QueryEditorMainFrameViewModel ViewModel { get { return _viewModel; } set { _viewModel = value; } }

        /// <summary>
        /// 생성자
        /// </summary>
        public EditorPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// editor panel 초기화
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditorPanel_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If DataContext is not this view model type, ViewModel becomes null, the calls
                // below throw, the exceptions are logged and no tabs are built.
                this.ViewModel = this.DataContext as QueryEditorMainFrameViewModel;

                // Must run before any AddTab, because AddTab's Move assumes the add-tab item is
                // already last in TabItems.
                CreateTab();
                (ViewModel.DatasetItems as INotifyCollectionChanged).CollectionChanged += DatasetCollectionChanged;

                if (ViewModel.DatasetItems.Count > 0)
                {
                    // Only the first dataset is opened at load, and only when it is not a
                    // DIMENSION; later additions use the stricter FACT test below.
                    if (ViewModel.DatasetItems[0].DataType != enDataType.DIMENSION)
                    {
                        ViewModel.SelectedDataset = ViewModel.DatasetItems[0];
                        AddTab(ViewModel.DatasetItems[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("EditorPanel::EditorPanel_Loaded::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// DatasetTabCollection CollectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatasetCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SimpleDataset dataset = null;

            try
            {
                if (e.Action == NotifyCollectionChangedAction.Remove) // delete
                {
                    // Only OldItems[0] is read, so each Remove notification closes at most one
                    // tab; other actions such as Reset are ignored.
                    dataset = e.OldItems[0] as SimpleDataset;
                    RemoveTab(dataset);
                }
                else if (e.Action == NotifyCollectionChangedAction.Add) // insert
                {
                    dataset = e.NewItems[0] as SimpleDataset;

                    // Non-FACT datasets are kept in DatasetItems but get no editor tab.
                    if (dataset.DataType == enDataType.FACT)
                    {
                        AddTab(dataset);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("EditorPanel::DatasetCollectionChanged::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// editor panel tab control selection changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if(ViewModel.SelectedTab == null)
                {
                    tabFocus = false;
                    return;
                }

                // With tabs [A, B, +] the add tab is index 2 = Count - 1; choosing it right after
                // a null selection deselects everything rather than opening it.
                if ((sender as TabControl).SelectedIndex == ViewModel.TabItems.Count - 1 && !tabFocus)
                {
                    (sender as TabControl).SelectedIndex = -1;
                    tabFocus = true;
                    return;
                }
                else
                {
                    tabFocus = true;
                }

                // Tabs whose DataContext type is not named SimpleDataset return here and leave
                // SelectedDataset unchanged.
                if (ViewModel.SelectedTab.DataContext.GetType().Name.EqualsCIC("SimpleDataset"))
                {
                    SimpleDataset selectedDataset = ViewModel.SelectedTab.DataContext as SimpleDataset;

                    foreach (SimpleDataset dataset in ViewModel.DatasetItems)
                    {
                        // Matched by Code rather than by reference, because the tab's DataContext
                        // and the item in DatasetItems need not be the same object.
                        if (dataset.Code.EqualsCIC(selectedDataset.Code))
                        {
                            // Skips assigning an equal dataset again, so the setter is not run for
                            // a selection that has not changed.
                            if (ViewModel.SelectedDataset != null && ViewModel.SelectedDataset.Equals(dataset))
                            {
                                break;
                            }

                            ViewModel.SelectedDataset = dataset;
                            break;
                        }
                    }
                }
                else
                    return;
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("EditorPanel::TabControl_SelectionChanged::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// editor tab을 생성한다.
        /// </summary>
        public void CreateTab()
        {
            QueryEditorTabItem newTabItem = null;

            try
            {
                // This item, with its editor and dataset areas collapsed and only its add button
                // visible, becomes the trailing add tab; each call adds another one.
                newTabItem = new QueryEditorTabItem();
                newTabItem.MainViewModel = this.ViewModel;

                ViewModel.TabItems.Add(newTabItem);
                //query result tab을 제거
                newTabItem.EditArea.Visibility = Visibility.Collapsed;
                newTabItem.DSTab.Visibility = Visibility.Collapsed;
                newTabItem.AddTab.Visibility = Visibility.Visible;

                newTabItem.Focus();
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("EditorPanel::CreateTab::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// dataset을 기준으로 새로운 editor tab을 생성한다.
        /// </summary>
        /// <param name="dataset">dataset 정보</param>
        public void AddTab(SimpleDataset dataset)
        {
            QueryEditorTabItem tabItem = null;
            Thickness margin = new Thickness(0, 0, 0, 0);

            try
            {
                // When the limit is reached the user sees a message and no tab is created or
                // focused.
                if (ViewModel.TabItems.Count < LimitTabCount)
                {
                    // A dataset that already has a tab, matched by Code, is only focused, so there
                    // are no duplicate tabs.
                    tabItem = FindTab(dataset);

                    if (tabItem == null)
                    {
                        tabItem = new QueryEditorTabItem(dataset, ViewModel.DBRepositoryProperty.LanguageCode);
                        tabItem.MainViewModel = this.ViewModel;
                        tabItem.OnClosed += delegate
                        {
                            #region 탭 삭제 기능
                            // Count - 2 is the last editor tab before the add tab. With [A, B, +]
                            // and B selected, selection moves to A; if only one editor tab exists,
                            // the index becomes -1.
                            if (this.QueryTab.SelectedIndex == ViewModel.TabItems.Count - 2)
                                this.QueryTab.SelectedIndex -= 1;

                            ViewModel.TabItems.Remove(tabItem);
                            #endregion
                        };

                        //add dataset in listbox
                        ViewModel.TabItems.Add(tabItem);
                        // After Add the new tab sits after the add tab ([A, +, B]); moving index
                        // Count-2 to Count-1 restores [A, B, +].
                        ViewModel.TabItems.Move(ViewModel.TabItems.Count - 2, ViewModel.TabItems.Count - 1);
                        // The last item here is the add tab, whose add button gets a zero border.
                        ViewModel.TabItems[ViewModel.TabItems.Count - 1].AddTab.BorderThickness = margin;
                    }

                    tabItem.Focus();
                }
                else
                {
                    MessageBoxEx.Show(LanguageManager.qelimitMaxTabCount, MessageBoxButton.OK, ViewModel.Owner);
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("EditorPanel::AddTab::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// dataset을 기준으로 tab을 삭제한다.
        /// </summary>
        /// <param name="dataset">dataset 정보</param>
        public void RemoveTab(SimpleDataset dataset)
        {
            QueryEditorTabItem tabItem = null;

            try
            {
                // Matches with Equals on DataContext, not by Code as FindTab does; if nothing
                // matches, tabItem stays null and the Remove below finds nothing to remove.
                foreach(QueryEditorTabItem eachItem in ViewModel.TabItems)
                {
                    if(eachItem.DataContext.Equals(dataset))
                    {
                        tabItem = eachItem;
                        break;
                    }
                }

                ViewModel.TabItems.Remove(tabItem);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("EditorPanel::RemoveTab::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// dataset을 기준으로 tab을 찾는다.
        /// </summary>
        /// <param name="dataset">dataset 정보</param>
        public QueryEditorTabItem FindTab(SimpleDataset dataset)
        {
            QueryEditorTabItem findTab = null;

            try
            {
                // Tabs whose DataContext is not a SimpleDataset, such as the add tab, are skipped.
                foreach(QueryEditorTabItem tab in ViewModel.TabItems)
                {
                    SimpleDataset each = tab.DataContext as SimpleDataset;

                    if (each == null)
                        continue;

                    if(each.Code.EqualsCIC(dataset.Code))
                    {
                        findTab = tab;
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("EditorPanel::FindTab::{0}", ex.ToString()));
            }

            // Null both when no tab has the dataset's Code and when the search threw.
            return findTab;
        }

        /// <summary>
        /// 새로운 쿼리 탭을 비활성화 한다.
        /// </summary>
        /// <param name="ableTab">false : 비활성, true : 활성</param>
        public void EnableAddTab(bool ableTab)
        {
            try
            {
                bool enable = ableTab; //false : 비활성, true : 활성

                //QueryTab (WPF TabControl)를 비활성화 한다
                if (ViewModel.TabItems.Count > 1)
                {
                    // Stops before the last index so the trailing add tab is never disabled here.
                    for (int ii = 0; ii < ViewModel.TabItems.Count - 1 ; ii++)
                    {
                        ViewModel.TabItems[ii].IsEnabled = enable; //QueryTabItem
                        ViewModel.TabItems[ii].queryEditor.IsEnabled = enable;
                        ViewModel.TabItems[ii].queryResultView.IsEnabled = enable; //QueryResultViewPanel
                    }
                }

                // Runs even when Count is 1, so the add tab stays enabled whatever ableTab is;
                // with an empty collection the index is -1 and the exception is logged.
                ViewModel.TabItems[ViewModel.TabItems.Count - 1].IsEnabled = true; //+ 탭 버튼은 활성화 한다.
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("EditorPanel::EnableAddTab::{0}", ex.ToString()));
            }
        }
    }
}
