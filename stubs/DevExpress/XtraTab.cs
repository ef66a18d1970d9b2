// Stand-in for the DevExpress WinForms controls: called members only, built on the nearest WinForms control.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>A tab control whose pages are XtraTabPages.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage previousPage, pendingPage;

        public event TabPageChangedEventHandler SelectedPageChanged;

        /// <summary>The page shown; a page not added yet is selected once it is added.</summary>
        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { if (value != null && !TabPages.Contains(value)) pendingPage = value; else SelectedTab = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control == pendingPage) { pendingPage = null; SelectedTab = (TabPage)e.Control; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage page = SelectedTabPage;
            if (page == previousPage) return;
            var args = new TabPageChangedEventArgs(page);
            previousPage = page;
            SelectedPageChanged?.Invoke(this, args);
        }
    }

    /// <summary>A tab page that can be hidden from its tab control and shown again in its place.</summary>
    public class XtraTabPage : TabPage
    {
        private bool pageVisible = true;
        private TabControl owner;
        private int ownerIndex;

        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                if (value == pageVisible) return;
                pageVisible = value;
                if (!value && Parent is TabControl tabs)
                {
                    owner = tabs;
                    ownerIndex = tabs.TabPages.IndexOf(this);
                    tabs.TabPages.Remove(this);
                }
                else if (value && owner != null)
                {
                    owner.TabPages.Insert(Math.Min(ownerIndex, owner.TabPages.Count), this);
                    owner = null;
                }
            }
        }
    }

    public class TabPageChangedEventArgs : EventArgs
    {
        internal TabPageChangedEventArgs(XtraTabPage page) { Page = page; }
        public XtraTabPage Page { get; private set; }
    }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
}
