/*
 * Keeps a list of execution plans in step with the plan tab pages shown by FTabView. The
 * constructor wraps each existing ExecutePlan in a PlanTabPage, hands itself to FTabView as its
 * model, and creates a first plan when there is none. CreateTab and DeleteTab change TabPages and
 * ExecutePlanList.ExecuteList together and raise the matching events, so the two lists stay
 * parallel. ActiveTab switches activation from the previous page to the new one.
 */
using IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls.Tab;
using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    /// <summary>
    /// UIBatchManager.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UIBatchManager : UserControl, ITabModel
    {
        //DataSet CommonPackage
        public ExecutePlanList ExecutePlanList = null;

        //Datasets
        private ITabPage mActiveTab = null;

        //Service
        private String ServerURL = string.Empty;
        /// <summary>
        /// These connection and user values are passed unchanged to every PlanTabPage this control
        /// creates.
        /// </summary>
        private String UserCode = string.Empty;
        private String Depts = string.Empty;
        private String Mtxrpty = string.Empty;

        public WinCRUDMain WinMain = null;

        public UIBatchManager(String serverURL, String userCode, String depts, String mtxrpty, ExecutePlanList executePlanList, WinCRUDMain winMain)
        {
            InitializeComponent();
            this.ExecutePlanList = executePlanList;
            ServerURL = serverURL;
            UserCode = userCode;
            Depts = depts;
            Mtxrpty = mtxrpty;
            this.WinMain = winMain;

            //1. Load Dataset
            if (this.ExecutePlanList.ExecuteList == null) this.ExecutePlanList.ExecuteList = new List<ExecutePlan>();

            //2. Reset Page
            TabPages = new List<ITabPage>();
            if (this.ExecutePlanList != null && executePlanList.ExecuteList != null)
            {
                // Every existing plan gets its own page, in list order, and all pages share the
                // same service settings.
                foreach (ExecutePlan ep in executePlanList.ExecuteList)
                {
                    TabPages.Add(new PlanTabPage(ep, serverURL, userCode, depts, mtxrpty, winMain));
                }
            }

            // This is assigned before the fallback CreateTab below, so the view's model is already
            // in place when that first tab is added and activated.
            this.FTabView.Model = this;

            //3. Set initial page.
            if (TabPages.Count < 1)
            {
                // Create new one
                CreateTab();
            }
           
        }

        /// <summary>
        /// Always true, so the view may always offer a new tab.
        /// </summary>
        public bool CanCreateTab
        {
            get { return true; }
        }

        public List<ITabPage> TabPages
        {
            get;
            set;
        }
        
        public event EventHandler<OnTabPageEventArgs> OnTabPageCreated;
        public event EventHandler<OnTabPageEventArgs> OnTabPageDeleted;
        public event EventHandler<OnTabPageEventArgs> OnActiveTabChanged;

        /// <summary>
        /// Tries header plus "1" first, then counts up until no page caption matches. With captions
        /// PLAN_1 and PLAN_2 present, i goes 1 (PLAN_1 again), 2 (PLAN_2), then 3, and PLAN_3 is
        /// returned. Every entry in TabPages must be a PlanTabPage, or the foreach cast throws.
        /// </summary>
        private String getUniquePlanName(String header)
        {
            int i = 0;
            String name = header + "1";
            while (true)
            {
                bool found = false;
                foreach (PlanTabPage tabpage in TabPages)
                {
                    if (name.Equals(tabpage.Caption))
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    i++;
                    name = string.Format(header + "{0}", i);
                }
                else
                {
                    break;
                }
            }
            return name;
        }

        /// <summary>
        /// The page is added and OnTabPageCreated fires before the page becomes active, so
        /// listeners see the new page before the activation event. The new plan is appended to
        /// ExecuteList last.
        /// </summary>
        public ITabPage CreateTab()
        {
            //DataSet새로 만들기.
            ExecutePlan ep = new ExecutePlan();
            ep.Name = getUniquePlanName("PLAN_");
            PlanTabPage planTabPage = new PlanTabPage(ep, ServerURL, UserCode, Depts, Mtxrpty,WinMain);

            TabPages.Add(planTabPage);
            if (OnTabPageCreated != null)
            {
                OnTabPageCreated(this, new OnTabPageEventArgs(planTabPage));
            }
            ActiveTab = planTabPage;
            this.ExecutePlanList.ExecuteList.Add(ep);

            return planTabPage;
        }

        public void DeleteTab(ITabPage tab)
        {

            // If the user answers No, neither TabPages nor ExecuteList changes.
            MessageBoxResult result = MessageBox.Show(LanguageManager.msgRemoveDataset, LanguageManager.Menu_Delete, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                TabPages.Remove(tab);

                if (OnTabPageDeleted != null)
                {
                    OnTabPageDeleted(this, new OnTabPageEventArgs(tab));
                }

                PlanTabPage ptp = tab as PlanTabPage;
                // Only a PlanTabPage carries a plan model, so only then is the matching plan
                // removed from the shared list.
                if (ptp != null) this.ExecutePlanList.ExecuteList.Remove(ptp.PlanModel);
            }
        }

        public ITabPage ActiveTab
        {
            get { return mActiveTab; }
            // The previous page is deactivated before the new one is activated. Assigning null
            // deactivates the current page and raises no event. Reassigning the same page
            // deactivates it, reactivates it and raises the event again.
            set
            {
                if (mActiveTab != null)
                {
                    (mActiveTab as PlanTabPage).SetActivate(false);
                }
                mActiveTab = value;
                if (mActiveTab != null)
                {
                    (mActiveTab as PlanTabPage).SetActivate(true);
                    if (OnActiveTabChanged != null)
                    {
                        OnActiveTabChanged(this, new OnTabPageEventArgs(mActiveTab));
                    }
                }
            }
        }
        
    }
}
