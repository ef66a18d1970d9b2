/*
 * Event data for a navigation in a tab. The tab's model and target URL are set at construction and
 * Handled starts false. Post data and the HTML document stay null until a caller assigns them.
 */
using System;
using mshtml;

namespace iCanvasBrowser.Controls.Tab
{
    public class BrowserEventArgs : EventArgs
    {
        private string url;
        private bool handled;
        private BrowserPostData postdata;
        private TabItemModel model;
        private HTMLDocument document;

        public BrowserEventArgs(TabItemModel model , string url)
        {
            this.Model = model;
            this.TargetURL = url;
            this.Handled = false;
        }

        public string TargetURL
        {
            get { return url; }
            set { url = value; }
        }

        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }

        public BrowserPostData PostData
        {
            get { return postdata; }
            set { postdata = value; }
        }

        public TabItemModel Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// The property is spelled Dcoument, and callers must use that name.
        /// </summary>
        public HTMLDocument Dcoument
        {
            get { return document; }
            set { document = value; }
        }
        
    }
}
