/*
 * A panel that hosts one DBSchemaView per database connection and shows only the one loaded last.
 * InitDataLoader must run first: it builds the shared DataLoader that ReadConnection uses and that
 * each new view receives. LoadSchema caches views by connection code, so returning to a connection
 * reuses its view instead of loading its schema again. Double-clicks in any view are raised again
 * through SchemaNodeDoubleClick.
 */
#region using

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace MatrixReportEditor
{
    /// <summary>
    /// 数据库Schema面板
    /// </summary>
    public class UIDBSchemaView : UserControl
    {
        public UIDBSchemaView()
        {
            InitializeComponent();
        }

        ~UIDBSchemaView()
        {
            this.DataLoader = null;
        }

        /// <summary>
        /// Created by InitDataLoader and shared by every DBSchemaView; null until then.
        /// </summary>
        private DataLoader mDataLoader;
        public DataLoader DataLoader { get => mDataLoader; private set => mDataLoader = value; }

        //*********************************************** [DataLoader] *****************************************************
        private KeyValueCollection mExecuteingSchmaList = new KeyValueCollection();
        #region
        /// <summary>
        /// Raised with the inner view as sender and its event args unchanged, whichever
        /// connection's view was clicked.
        /// </summary>
        public event EventHandler<TableScriptClickEventArgs> SchemaNodeDoubleClick;
        #endregion


        //*********************************************** [DataLoader] *****************************************************
        #region

        /// <summary>
        /// 初始化DataLoader
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="serviceURL"></param>
        public void InitDataLoader(DocumentModel doc, string serviceURL)
        {
            try
            {
                // The record limit of 500 is set here and the user identity comes from the
                // document; a failure is only logged, which can leave DataLoader null or partly
                // set up.
                this.DataLoader = new DataLoader();
                this.DataLoader.ConnectionOption = new ConnectionOptionInfo();
                this.DataLoader.ConnectionOption.MaxRecordCount = 500;

                this.DataLoader.ConnectionOption.ServiceURL = serviceURL;
                this.DataLoader.ConnectionOption.RepositoryDbType = doc.RepositoryDbType;
                this.DataLoader.ConnectionOption.UserCode = doc.UserCode;
                this.DataLoader.ConnectionOption.UserDeptPathInfo = doc.DeptCode;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("UIDBSchemaView.InitDataLoader()",ex);
            }
        }

        public void ReadConnection(KeyValueCollection collection)
        {
            // Fills the caller's collection; throws if InitDataLoader has not yet set DataLoader.
            this.DataLoader.getConnectionList(collection);
        }

        public void LoadSchema(string connectionCode)
        {
            // Any exception is swallowed, leaving the views as they were at the point of failure.
            try
            {
                // A null or empty code leaves the current view unchanged.
                if (string.IsNullOrEmpty(connectionCode)) return;

                DBSchemaView schemaView = null;
                //执行过Schema的连接
                if (this.mExecuteingSchmaList.ContainsKey(connectionCode))
                {
                    // The Tag of the cached key item holds the view for this code.
                    schemaView = this.mExecuteingSchmaList[connectionCode].Tag as DBSchemaView;

                    //使连接节点视图可见
                    foreach (Control cc in this.Controls)
                    {
                        // Only the selected view is made visible and docked to fill; every other
                        // child is hidden and undocked.
                        if (cc == schemaView)
                        {
                            cc.Visible = true;
                            cc.Dock = DockStyle.Fill;
                        }
                        else
                        {
                            cc.Visible = false;
                            cc.Dock = DockStyle.None;
                        }
                    }
                }
                else
                {
                    //使连接节点视图加载SchemaView
                    schemaView = new DBSchemaView();
                    KeyValueItem item = new KeyValueItem(connectionCode);
                    item.Tag = schemaView;
                    // Registered under the connection code so later calls reuse this view.
                    this.mExecuteingSchmaList.Add(item);

                    // The view gets this panel's DataLoader, so InitDataLoader must run before the
                    // first load.
                    schemaView.DataLoader = this.DataLoader;
                    schemaView.LoadSchema(connectionCode);

                    // Re-raises the inner view's double-click through this panel's own event.
                    schemaView.SchemaNodeDoubleClick += (object sender, TableScriptClickEventArgs e) =>
                    {
                        if (this.SchemaNodeDoubleClick != null)
                        {
                            this.SchemaNodeDoubleClick(sender, e);
                        }
                    };

                    this.Controls.Add(schemaView);

                    //使连接节点视图可见
                    foreach (Control cc in this.Controls)
                    {
                        if (cc == schemaView)
                        {
                            cc.Visible = true;
                            cc.Dock = DockStyle.Fill;
                        }
                        else
                        {
                            cc.Visible = false;
                            cc.Dock = DockStyle.None;
                        }
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(7F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "UIDBSchemaView";
            this.Size = new Size(402, 525);
            this.ResumeLayout(false);
        }
    }
}
