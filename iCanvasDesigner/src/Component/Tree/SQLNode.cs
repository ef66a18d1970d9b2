/*
 * Shows one DataSourceElement as a tree node. Id and Text come from the element's Key and Value.
 * The node listens to the element's PropertyChanged event: a new Value is copied into Text, and a
 * new Columns list rebuilds the child column nodes. Edits flow back through OnUpdateText, and
 * Dispose detaches the listener by clearing DataSource.
 */
using System;
using iCanvasDesigner.Models.API;
using System.ComponentModel;

namespace iCanvasDesigner.Component.Tree
{
    public class SQLNode : Node
    {
        /// <summary>
        /// dse must not be null, because Key and Value are read before DataSource attaches the
        /// listener.
        /// </summary>
        public SQLNode(TreeModel model, DataSourceElement dse) : base(model) {
            Id = dse.Key;
            Text = dse.Value;
            DataSource = dse;
            NodeType = enNodeType.SQL;
        }

        /// <summary>
        /// The image is fixed, and the setter discards any assignment, as the other overridden
        /// setters here do.
        /// </summary>
        public override string ExpandImage
        {
            get
            {
                return "DataBase.png";
            }
            set
            {
            }
        }

        public override string CollapsedImage
        {
            get
            {
                return "DataBase.png";
            }
            set
            {
            }
        }

        public override bool Editable
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Copies edited Text back into the element, but only when they differ, so a Value change
        /// echoed back through the PropertyChanged handler is not written again.
        /// </summary>
        public override void OnUpdateText()
        {
            if (mDataSource != null) {
                if (mDataSource.Value != Text) mDataSource.Value = Text;
            }                
        }

        private DataSourceElement mDataSource;
        public DataSourceElement DataSource {
            get {
                return mDataSource;
            }
            // Detaching from the old element before attaching to the new one means only the
            // current element can update this node; assigning null detaches and attaches nothing.
            set {
                if (mDataSource != null) { 
                    mDataSource .PropertyChanged-=new PropertyChangedEventHandler(mDataSource_PropertyChanged);
                }
                mDataSource = value;
                if (mDataSource != null) { 
                    mDataSource.PropertyChanged +=new PropertyChangedEventHandler(mDataSource_PropertyChanged);
                }
            }
        }

        void mDataSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value") {
                Text = mDataSource.Value;
            } else if (e.PropertyName == "Columns") {
                UpdateColumns();
                TreeVew.Update();
            }
        }

        /// <summary>
        /// Children are cleared first, so a null or empty Columns list leaves no column nodes. Each
        /// column key is upper-cased: key "amount" with value "Numeric" becomes child AMOUNT with
        /// measure.png, and any other value gets dimension.png.
        /// </summary>
        public void UpdateColumns() {
            Clear();
            if (mDataSource != null && mDataSource.Columns != null && mDataSource.Columns.Count > 0)
            {
                Node childNode;
                foreach (iCANVAS.Module.Data.KeyValueItem col in mDataSource.Columns)
                {
                    childNode = Add(col.Key.ToUpper(), col.Key.ToUpper());
                    childNode.NodeType = enNodeType.SQLColumn;
                    if (col.Value == "Numeric")
                    {
                        childNode.ExpandImage = "measure.png";
                        childNode.CollapsedImage = "measure.png";
                    }
                    else {
                        childNode.ExpandImage = "dimension.png";
                        childNode.CollapsedImage = "dimension.png";
                    }
                        
                } 
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            DataSource = null;
        }
    }
}
