using System;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls.Tab
{
    /// <summary>The tab page that was created, deleted or activated.</summary>
    public class OnTabPageEventArgs : EventArgs
    {
        public ITabPage TabPage { get; private set; }

        public OnTabPageEventArgs(ITabPage tabPage)
        {
            TabPage = tabPage;
        }
    }
}
