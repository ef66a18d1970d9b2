using System.ComponentModel;
using DevExpress.XtraTreeList.Nodes;
using IxriRia.Meta.Const;
using IxriRia.Meta.Doc;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Property-grid wrapper of the meta field a tree node holds (node.Tag); edits go straight to the field of
    /// the document.
    /// </summary>
    public class MetaFieldItemEntity : IBaseEntity
    {
        private TreeListNode mNode = null;
        private MetaFieldItem mItem = null;
        private MetaFieldDocument mDocument = null;

        public MetaFieldItemEntity(TreeListNode node, MetaFieldDocument document)
        {
            mNode = node;
            mItem = node.Tag as MetaFieldItem;
            mDocument = document;
        }

        [Browsable(false)]
        public MetaFieldDocument Document
        {
            get { return mDocument; }
        }

        [Category("Data"), Description("Id")]
        public string Id
        {
            get { return mItem.Id; }
        }

        [Category("Data"), Description("Name")]
        public string Name
        {
            get { return mItem.Name; }
            set { mItem.Name = value; }
        }

        [Category("Data"), Description("Description")]
        public string Description
        {
            get { return mItem.Description; }
            set { mItem.Description = value; }
        }

        [Category("Data"), Description("FieldType")]
        public enMetaFieldType FieldType
        {
            get { return mItem.FIeldType; }
        }

        [Category("Data"), Description("Formula")]
        public string Formula
        {
            get { return mItem.FormulaDisplay; }
        }

        [Category("Format"), Description("DefaultFormat")]
        public string DefaultFormat
        {
            get { return mItem.DefaultFormat; }
            set { mItem.DefaultFormat = value; }
        }

        [Category("Format"), Description("ToolTip")]
        public string ToolTip
        {
            get { return mItem.ToolTip; }
            set { mItem.ToolTip = value; }
        }

        [Category("Data"), Description("LabelField")]
        [TypeConverter(typeof(IxriRia.Meta.UserControl.PropertieClass.Converters.BaseFieldSelectEditor))]
        public string LabelField
        {
            get { return mItem.LabelField; }
            set { mItem.LabelField = value; }
        }

        [Category("Data"), Description("Hidden")]
        public bool Hidden
        {
            get { return mItem.Hidden; }
            set { mItem.Hidden = value; }
        }
    }
}
