/*
 * Shows a tree of aggregate functions and raises OnFunctionNodeClick when a node is
 * double-clicked. Each node's Tag holds a Functions object with a name, a type and an expression
 * template, and the event passes that object on. The constructor fills the tree once, with one
 * Aggregation folder and five child functions. Subscribers receive the template, whose {0}
 * placeholder marks where the argument goes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;




namespace IxriRia.Meta.UserControl.UICalculate
{
    public class UIFunctions : DevExpress.XtraEditors.XtraUserControl
    {
        private System.Windows.Forms.TreeView treeView;
        private System.ComponentModel.IContainer components = null;

        public UIFunctions()
        {
            InitializeComponent();
            fnInitTreeGrid(treeView);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(410, 447);
            this.treeView.TabIndex = 0;
            this.treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
            // 
            // UIFunctions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Name = "UIFunctions";
            this.Size = new System.Drawing.Size(410, 447);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Clears the tree and rebuilds it with each node's key and text equal to the function
        /// name; the folder node carries enFunctionType.Folder and an empty expression, the
        /// children enFunctionType.Aggreate.
        /// </summary>
        private void fnInitTreeGrid(TreeView tree)
        {
            tree.Nodes.Clear();
            System.Windows.Forms.TreeNode tnRoot,tnSub;
           
            tnRoot = tree.Nodes.Add("Aggregation", "Aggregation");
            tnRoot.Tag = new Functions("Aggregation", enFunctionType.Folder, "");

            tnSub = tnRoot.Nodes.Add("Average", "Average");
            // Templates mark the argument with {0}, so putting AMT in place of {0} in Sum({0})
            // gives Sum(AMT).
            tnSub.Tag = new Functions("Average", enFunctionType.Aggreate, "Average({0})");

            tnSub = tnRoot.Nodes.Add("Sum", "Sum");
            tnSub.Tag = new Functions("Sum", enFunctionType.Aggreate, "Sum({0})");

            tnSub = tnRoot.Nodes.Add("Count", "Count");
            tnSub.Tag = new Functions("Count", enFunctionType.Aggreate, " Count({0})");

            tnSub = tnRoot.Nodes.Add("Max", "Max");
            tnSub.Tag = new Functions("Max", enFunctionType.Aggreate, "Max({0})");

            tnSub = tnRoot.Nodes.Add("Min", "Min");
            tnSub.Tag = new Functions("Min", enFunctionType.Aggreate, "Min({0})");

            tnRoot.Expand();
        }

        /// <summary>
        /// Fires for every double-clicked node, including the Aggregation folder, so subscribers
        /// need Function.Type to tell a folder from a function; with no subscriber nothing happens.
        /// </summary>
        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (OnFunctionNodeClick != null)
            {
                OnFunctionNodeClick(sender, new OnFunctionNodeClickEventArgs(e.Node.Tag as Functions));
            }
        }


        public event EventHandler<OnFunctionNodeClickEventArgs> OnFunctionNodeClick;

    }

    /// <summary>
    /// Carries the Functions object taken from the clicked node's Tag.
    /// </summary>
    public class OnFunctionNodeClickEventArgs : EventArgs
    {
        private Functions mFunctions = null;
        public OnFunctionNodeClickEventArgs(Functions f)
        {
            mFunctions = f;
        }
        public Functions Function
        {
            get { return mFunctions; }
            set { mFunctions = value; }
        }
    }

    /// <summary>
    /// One tree entry: display name, folder or aggregate type, and its expression template.
    /// </summary>
    public class Functions
    {
        private string mName = "";
        private enFunctionType mType = enFunctionType.Aggreate;
        private string mExpression = "";
        public Functions(string nm, enFunctionType t, string exp)
        {
            mName = nm;
            mType = t;
            mExpression = exp;
        }

        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public enFunctionType Type
        {
            get 
            {
                return mType;
            }
            set 
            {
                mType = value;
            }
        }
        public string Expression
        {
            get
            {
                return mExpression;
            }
            set
            {
                mExpression = value;
            }
        }

    }
}
