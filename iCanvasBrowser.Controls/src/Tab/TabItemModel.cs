/*
 * Holds the tab strip's data: a list of tab models with one selected item, plus per-tab state that
 * views follow through property-change notifications. Selection history is kept on a stack, so
 * closing the active tab can return to the most recently selected tab that is still open. Creating
 * and closing tabs raise OnCollectionChanged with CreatedList or DeletedList filled in; listeners
 * may set Cancel to stop a close, while NewTab does not check it. Post requests travel in
 * BrowserPostData, from which a model takes its URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace iCanvasBrowser.Controls.Tab
{
    /// <summary>
    /// Tab条目列表
    /// </summary>
    public class TabItemList : List<TabItemModel>
    {
        /// <summary>
        /// Previously selected tabs, most recent on top; it may hold closed tabs and repeats, which
        /// CloseTab skips when popping.
        /// </summary>
        private Stack<TabItemModel> mSelectTabOrder;
        public TabItemList()
        {
            mSelectTabOrder = new Stack<TabItemModel>();
        }
        TabItemModel mSelectedItem;
        public TabItemModel SelectedItem
        {
            get
            {
                return mSelectedItem;
            }
            set
            {
                // Reselecting the current item only re-asserts IsActive and raises no event.
                if (mSelectedItem == value)
                {
                    mSelectedItem.IsActive = true;
                }
                else
                {
                    // The outgoing item is deactivated and pushed so it can be restored later;
                    // every real change raises OnSelectedItemChanged after the new item is
                    // activated.
                    if (mSelectedItem != null)
                    {
                        mSelectedItem.IsActive = false;
                        mSelectTabOrder.Push(mSelectedItem);
                    }
                    mSelectedItem = value;
                    if (mSelectedItem != null)
                    {
                        mSelectedItem.IsActive = true;
                    }
                    if (OnSelectedItemChanged != null) OnSelectedItemChanged(this, new TabItemEventArgs(SelectedItem));

                }
                
            }
        }
       
        /// <summary>
        /// 新建一个数据
        /// </summary>
        /// <returns></returns>
        public TabItemModel NewTab(string url,BrowserEventArgs args,bool isCustom)
        {
            TabItemModel model = new TabItemModel();
            model.IsCustomPage = isCustom;
            // Caption starts as "Untitle" until a page sets a title.
            model.Caption = "Untitle";

            this.Add(model);
            // An empty url leaves URL null. With post data, PostData is set instead of URL, which
            // copies TargetURL into the URL field without the http prefix rule and without a URL
            // notification.
            if (string.IsNullOrEmpty(url))
            {
                
            }
            else
            {
                if (args != null && args.PostData != null)
                {
                    model.PostData = args.PostData;
                }
                else
                {
                    model.URL = url;
                }
            }
            // The new tab is selected before OnCollectionChanged fires, so listeners already see
            // it as SelectedItem; Cancel on these args is not checked.
            this.SelectedItem = model;
            if (OnCollectionChanged != null)
            {
                CollectionChangeArgs oArgs = new CollectionChangeArgs();
                oArgs.CreatedList.Add(model);
                OnCollectionChanged(this, oArgs);

            }
            return model;
        }
        public void CloseTab(TabItemModel model)
        {
            // Models not in the list are ignored.
            if (IndexOf(model) < 0) return;
            if (OnCollectionChanged != null)
            {
                CollectionChangeArgs args = new CollectionChangeArgs();
                args.DeletedList.Add(model);
                OnCollectionChanged(this, args);
                // A listener can veto the close; then nothing is removed and the selection is
                // untouched.
                if (args.Cancel) return;
               
            }
            this.Remove(model);
            // Only closing the active tab moves the selection. Entries are popped until one is
            // still in the list, e.g. after selecting A, B, C, closing C selects B; tabs closed
            // earlier are discarded as they are reached. If none matches, SelectedItem is left as
            // it was.
            if (model.IsActive)
            {
                if (Count >0)
                {
                    TabItemModel lastTab = null;
                    while (mSelectTabOrder.Count > 0)
                    {
                        lastTab = mSelectTabOrder.Pop();
                        if (lastTab != null && this.Contains(lastTab))
                        {
                            this.SelectedItem = lastTab;
                            break;
                        }
                    }
                }
            }
        }
        public void CloseAll()
        {
            if (OnCollectionChanged != null)
            {
                CollectionChangeArgs args = new CollectionChangeArgs();
                // All tabs go into one event, so a single Cancel keeps every tab.
                foreach (TabItemModel model in this)
                {
                    args.DeletedList.Add(model);
                }
                OnCollectionChanged(this,args);
                if (args.Cancel) return;
            }
            // Setting SelectedItem to null deactivates the old item, raises OnSelectedItemChanged
            // with null and pushes that item onto the stack, so the stack has to be cleared
            // afterwards.
            this.Clear();
            if (mSelectedItem != null) this.SelectedItem = null;
            mSelectTabOrder.Clear();
        }
        public event EventHandler<TabItemEventArgs> OnSelectedItemChanged;
        public event EventHandler<CollectionChangeArgs> OnCollectionChanged;
    }
    /// <summary>
    /// 集合变更事件参数
    /// </summary>
    public class CollectionChangeArgs : EventArgs
    {
        private bool mCancel;

        /// <summary>
        /// Read only by CloseTab and CloseAll after the handlers have run.
        /// </summary>
        public bool Cancel
        {
            get { return mCancel; }
            set { mCancel = value; }
        }

        private List<TabItemModel> mCreatedList;

        public List<TabItemModel> CreatedList
        {
            get { return mCreatedList; }
            set { mCreatedList = value; }
        }
        private List<TabItemModel> mDeletedList;

        public List<TabItemModel> DeletedList
        {
            get { return mDeletedList; }
            set { mDeletedList = value; }
        }
        public CollectionChangeArgs()
        {
            // Both lists start empty and non-null, so handlers can add to or read them without
            // checks.
            this.CreatedList = new List<TabItemModel>();
            this.DeletedList = new List<TabItemModel>();
        }
        


    }
    /// <summary>
    /// 单个Tab条目数据
    /// </summary>
    public class TabItemModel : INotifyPropertyChanged
    {
        private string mCaption;

        public string Caption
        {
            get
            {
                // Never returns null; an unset caption reads as an empty string.
                return mCaption == null ? "" : mCaption;
            }
            set
            {
                mCaption = value;
                NotifyPropertyChanged("Caption");
            }
        }
        private bool mIsCustomPage;
        /// <summary>
        /// 是否是自定义的页面
        /// </summary>
        public bool IsCustomPage
        {
            // A plain field with no change notification.
            get { return mIsCustomPage; }
            set { mIsCustomPage = value; }
        }
        private string mURL;
        public string URL
        {
            get
            {
                return mURL;
            }
            set
            {
                if (mURL == value) return;
                if (!string.IsNullOrEmpty(value))
                {
                    if (!value.StartsWith("http"))
                    {
                        value = "http://" + value;
                    }
                }
                mURL = value;
                NotifyPropertyChanged("URL");
            }
        }
        private BrowserPostData mPostData;
        public BrowserPostData PostData
        {
            get
            {
                return mPostData;
            }
            set
            {
                // Also overwrites the URL field with TargetURL directly, bypassing the URL setter,
                // so only PostData is notified; setting null leaves the URL as it was.
                mPostData = value;
                if (mPostData != null)
                {
                    mURL = mPostData.TargetURL;
                }
                NotifyPropertyChanged("PostData");
            }
        }
        private string mDisplayURL;

        public string DisplayURL
        {
            get
            {
                // Falls back to URL while no display address has been set, or when it was set to
                // empty.
                return string.IsNullOrEmpty(mDisplayURL) ? mURL : mDisplayURL;
            }
            set
            {
                if (mDisplayURL == value) return;
                if (!string.IsNullOrEmpty(value))
                {
                    if (!value.StartsWith("http"))
                    {
                        value = "http://" + value;
                    }
                }
                mDisplayURL = value;
                NotifyPropertyChanged("DisplayURL");
            }
        }
        private bool mIsActive;

        public bool IsActive
        {
            get { return mIsActive; }
            set
            {
                // Notifies on every set, including the re-assertion TabItemList makes when the
                // same item is selected again.
                mIsActive = value;
                NotifyPropertyChanged("IsActive");
            }
        }
        private string mIConURL;
        public string IConURL
        {
            get
            {
                return mIConURL;
            }
            set
            {
                // Notifies only on an actual change.
                if (mIConURL == value) return;
                mIConURL = value;
                NotifyPropertyChanged("IConURL");
            }
        }
        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

    /// <summary>
    /// Browser的Post数据参数
    /// </summary>
    public class BrowserPostData
    {
        private string mTargetFrameName;

        public string TargetFrameName
        {
            get { return mTargetFrameName; }
            set { mTargetFrameName = value; }
        }
        private string mTargetURL;

        public string TargetURL
        {
            get { return mTargetURL; }
            set { mTargetURL = value; }
        }        
        private byte[] mPostData;

        public byte[] PostData
        {
            get { return mPostData; }
            set { mPostData = value; }
        }        
        private string mHeaders;        

        public string Headers
        {
            get { return mHeaders; }
            set { mHeaders = value; }
        }
        public BrowserPostData(string url, byte[] postData, string header, string targetFrameName)
        {
            this.TargetURL = url;
            this.PostData = postData;
            this.Headers = header;
            // TargetFrameName is set only when the given name contains ']', keeping the text after
            // the first one, e.g. "[x]main" gives "main"; otherwise it stays null.
            if (!string.IsNullOrEmpty(targetFrameName))
            {
                if (targetFrameName.IndexOf(']') >= 0)
                    this.TargetFrameName = targetFrameName.Substring(targetFrameName.IndexOf(']') + 1);
            }

        }

    }

}
