using IxriRia.Meta.Base;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Pairs a base item with one meta-field explorer panel and an active flag, as MatrixSchemaExplorerItem does
    /// for the schema explorer.
    /// </summary>
    public class MatrixMetaFieldExplorerItem : BaseItem
    {
        private MatrixMetaFieldExplorer FMetaFieldExplorer;
        private bool FActivate;

        public MatrixMetaFieldExplorer MetaFieldExplorer
        {
            get { return FMetaFieldExplorer; }
            set { FMetaFieldExplorer = value; }
        }

        public bool Activate
        {
            get { return FActivate; }
            set { FActivate = value; }
        }

        public MatrixMetaFieldExplorerItem()
        {
        }

        public MatrixMetaFieldExplorerItem(string id, string name) : base(id, name)
        {
        }
    }
}
