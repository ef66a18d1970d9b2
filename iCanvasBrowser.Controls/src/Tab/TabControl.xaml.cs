/*
 * Shows browser tabs as header controls in FTabHeaderPannel and content controls in
 * FTabBodyPannel, kept in step with the TabItemList model collection. The list's
 * collection-changed event drives the UI: contents of deleted models are closed, and a refusal
 * cancels the delete; only then are their headers removed. Created models get a new header and
 * content with their events wired, and the plus button is kept last. Header widths are fitted in
 * two phases: step 1 resets widths at once, and a 300 ms one-shot timer runs step 2 after layout
 * to shrink headers when the strip overflows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace iCanvasBrowser.Controls.Tab
{
    public partial class TabControl : UserControl
    {
        /// <summary>
        /// Raised after the panels have been synced to a collection change, with the same
        /// arguments; it is not raised when a content refuses to close.
        /// </summary>
        public event EventHandler<CollectionChangeArgs> 
                OnItemChanged;

        public event EventHandler<TabItemEventArgs>
                OnSelectedItemChanged;
 
        /// <summary>
        /// Runs step 2 of the header fitting one interval after each Start, once the new layout has
        /// given the controls their ActualWidth values.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer mUpdateTimer;

        public TabControl()
        {
            InitializeComponent();

            mUpdateTimer = new System.Windows.Threading.DispatcherTimer();
            mUpdateTimer.Interval = TimeSpan.FromMilliseconds(300);
            mUpdateTimer.Tick += new EventHandler(MUpdateTimer_Tick);


            TabPages = new TabItemList();
            TabPages.OnCollectionChanged += 
                new EventHandler<CollectionChangeArgs>(TabPages_OnCollectionChanged);
            TabPages.OnSelectedItemChanged += 
                new EventHandler<TabItemEventArgs>(TabPages_OnSelectedItemChanged);

            // The collection handlers are attached first, so this startup tab gets its header and
            // content through TabPages_OnCollectionChanged.
            TabPages.NewTab(Utility.getCommandParamURL(), null, false);

            this.SizeChanged += new SizeChangedEventHandler(TabControl_SizeChanged);
        }


        private void MUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Disabling the timer on the first tick makes each Start produce a single step 2 run.
            mUpdateTimer.IsEnabled = false;
            UpdateTabSizeStep2();
        }

        private void TabControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateTabSizeStep1();
            mUpdateTimer.Start();
        }

        private void TabPages_OnSelectedItemChanged(object sender, TabItemEventArgs e)
        {
            if (OnSelectedItemChanged != null)
            {
                OnSelectedItemChanged(sender, e);
            }

            UpdateTabSizeStep1();
            mUpdateTimer.Start();

            // Moves the PropertyChanged subscription to the newly selected model.
            CurrentItem = e.Model;
        }


        private TabItemModel mCurrentItem;

        public TabItemModel CurrentItem
        {
            set
            {
                // The old model is unsubscribed first, so tabs selected earlier no longer raise
                // this handler.
                if (mCurrentItem != null)
                    mCurrentItem.PropertyChanged -=
                        new PropertyChangedEventHandler(CurrentItem_PropertyChanged);
                mCurrentItem = value;

                if (mCurrentItem != null)
                {
                    mCurrentItem.PropertyChanged +=
                        new PropertyChangedEventHandler(CurrentItem_PropertyChanged);
                }
               
            }
        }

        private void CurrentItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void TabPages_OnCollectionChanged(object sender, CollectionChangeArgs e)
        {
            TabItemHeader header = null;
            TabItemContent content = null;

            //delete
            if (e.DeletedList != null && e.DeletedList.Count > 0)
            {
                object item;
                // Walking backwards keeps the indexes still to be visited valid while children are
                // removed.
                for (int n = FTabBodyPannel.Children.Count - 1; n >= 0; n--)
                {
                    item = FTabBodyPannel.Children[n];
                    if (item is TabItemContent)
                    {
                        content = item as TabItemContent;
                        if (e.DeletedList.Contains(content.Model))
                        {
                            // Contents removed earlier in this loop stay removed even if a later
                            // one refuses to close.
                            if (content.Close())
                            {
                                content.Dispose();
                                FTabBodyPannel.Children.Remove(item as UIElement);
                            }
                            else
                            {
                                // Returning here leaves every header in place and skips the size
                                // update and OnItemChanged.
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                }


                // Headers are removed only after all matching contents have agreed to close.
                for (int n = FTabHeaderPannel.Children.Count - 1; n >= 0; n--)
                {
                    item = FTabHeaderPannel.Children[n];
                    if (item is TabItemHeader)
                    {
                        header = item as TabItemHeader;
                        if (e.DeletedList.Contains(header.Model))
                        {
                            header.Dispose();
                            FTabHeaderPannel.Children.Remove(item as UIElement);
                        }
                    }
                }

            }

            //create
            if (e.CreatedList != null && e.CreatedList.Count > 0)
            {
                foreach (TabItemModel model in e.CreatedList)
                {
                    header = new TabItemHeader(model);
                    header.OnCloseClick += new EventHandler<TabItemEventArgs>(Header_OnCloseClick);
                    header.OnActiveClick += new EventHandler<TabItemEventArgs>(Header_OnActiveClick);
                    FTabHeaderPannel.Children.Add(header);

                    content = new TabItemContent(model);

                    content.OnCreateNewWindow += new EventHandler<BrowserEventArgs>(Content_OnCreateNewWindow);
                    content.OnWindowClossed += new EventHandler<WindowClosingEventArgs>(Content_OnWindowClosed);
                    FTabBodyPannel.Children.Add(content);
                }

                //放到加号tab的前面
                FTabHeaderPannel.Children.Remove(FPlusTabButton);
                // An element can have only one parent panel, so the button is removed before being
                // added again at the end.
                FTabHeaderPannel.Children.Add(FPlusTabButton);
            }

            // Runs for both deletions and creations, since either can change the total header
            // width.
            UpdateTabSizeStep1();
            mUpdateTimer.Start();

            if (OnItemChanged != null)
            {
                OnItemChanged(this, e);
            }
        }

        /// <summary>
        /// A window closed from inside the page removes its model directly, without calling Close
        /// on the content from here.
        /// </summary>
        private void Content_OnWindowClosed(object sender, WindowClosingEventArgs e)
        {
            TabPages.CloseTab(e.Model);
        }

        private void UpdateTabSizeStep1()
        {
            // Widths go back to automatic only when the header strip is wider than the control, so
            // step 2 can compare each header's natural width.
            if (FTabHeaderPannel.ActualWidth > this.ActualWidth)
            {
                TabItemHeader header = null;
                object item;
                for (int n = 0; n < FTabHeaderPannel.Children.Count; n++)
                {
                    item = FTabHeaderPannel.Children[n];
                    if (item is TabItemHeader)
                    {
                        header = item as TabItemHeader;
                        header.Width = Double.NaN;
                    }
                }
            }
        }

        private void UpdateTabSizeStep2()
        {
            TabItemHeader header = null;
            if (FTabHeaderPannel.ActualWidth > this.ActualWidth)
            {
                object item;
                // 30 px is left free and the rest split over Children.Count - 1 slots. With
                // ActualWidth 830 and 5 children (4 headers plus the button): 800 / 4 = 200;
                // headers wider than 200 are set to 200, narrower ones keep their width.
                double width = this.ActualWidth - 30;
                width = Math.Round(width / (FTabHeaderPannel.Children.Count - 1));
                for (int n = 0; n < FTabHeaderPannel.Children.Count; n++)
                {
                    item = FTabHeaderPannel.Children[n];
                    if (item is TabItemHeader)
                    {
                        header = item as TabItemHeader;
                        if (header.ActualWidth > width)
                            header.Width = width;
                    }
                }
            }
        }


        private void Content_OnCreateNewWindow(object sender, BrowserEventArgs e)
        {
            // The new tab gets the custom-page flag of the tab that asked for it, and the event
            // arguments are passed on to NewTab.
            if (e.Model != null && e.Model.IsCustomPage)
                TabPages.NewTab(e.TargetURL, e, true);
            else
                TabPages.NewTab(e.TargetURL, e, false);

            // Marks the new-window request as handled by this control.
            e.Handled = true;
        }

        private void Header_OnActiveClick(object sender, TabItemEventArgs e)
        {
            TabPages.SelectedItem = e.Model;
        }

        /// <summary>
        /// The model is removed from TabPages only when its content's Close returns true; otherwise
        /// the tab stays open.
        /// </summary>
        private void Header_OnCloseClick(object sender, TabItemEventArgs e)
        {
            TabItemContent content = null;
            object item;
            for (int n = FTabBodyPannel.Children.Count - 1; n >= 0; n--)
            {
                item = FTabBodyPannel.Children[n];
                if (item is TabItemContent)
                {
                    content = item as TabItemContent;
                    if (e.Model == content.Model)
                    {
                        if (content.Close())
                        {
                            TabPages.CloseTab(e.Model);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls Close on each content from last to first and returns false at the first refusal,
        /// with no tab removed. Only after all of them agree is the list cleared and true returned.
        /// </summary>
        public Boolean CloseAll()
        {
            TabItemContent content = null;
            object item;
            for (int n = FTabBodyPannel.Children.Count - 1; n >= 0; n--)
            {
                item = FTabBodyPannel.Children[n];
                if (item is TabItemContent)
                {
                    content = item as TabItemContent;
                    if (!content.Close())
                        return false;
                }
            }


            TabPages.CloseAll();
            return true;
        }

        private TabItemList mTabPages;
        public TabItemList TabPages
        {
            get
            {
                return mTabPages;
            }
            set
            {
                mTabPages = value;
            }
        }

        /// <summary>
        /// With no tabs, a tab is opened for url first; then the selected tab, if any, is navigated
        /// by setting its URL.
        /// </summary>
        public void GoPage(string url)
        {
            if (TabPages.Count == 0)
            {
                TabPages.NewTab(url, null, true);
            }
            if (TabPages.SelectedItem != null)
            {
                TabPages.SelectedItem.URL = url;
            }
        }

        private void btnPlusTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The plus button opens a tab with no URL and marks its model as a custom page.
            TabItemModel model = TabPages.NewTab(null, null, true);
            model.IsCustomPage = true;
        }

        private void FPlusTabButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // The plus icon is visible only while the mouse is over the button.
            FPlusImageIcon.Visibility = System.Windows.Visibility.Hidden;
        }

        private void FPlusTabButton_MouseEnter(object sender, MouseEventArgs e)
        {
            FPlusImageIcon.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
