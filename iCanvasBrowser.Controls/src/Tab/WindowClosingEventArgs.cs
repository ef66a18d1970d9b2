/*
 * Event data for a closing window: whether it is a child window, its tab model, and a Cancel flag
 * that starts false and that handlers may set.
 */
using System;

namespace iCanvasBrowser.Controls.Tab
{
    public class WindowClosingEventArgs : EventArgs
    {
        private bool isChild;
        private TabItemModel model;
        private bool cancel;

        public WindowClosingEventArgs(bool ischild , TabItemModel model)
        {
            this.IsChildWindow = ischild;
            this.Model = model;
            this.Cancel = false;
                
        }

        public bool IsChildWindow
        {
            get { return isChild; }
            set { isChild = value; }
        }

        public TabItemModel Model 
        {
            get { return model; }
            set { model = value; }
        }

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
    }
}
