/*
 * Holds a MatrixSchemaExplorer reference and an activation flag on top of a base item; callers set
 * both as plain fields with no checks, and the constructors just pass an id and name to the base.
 */
using DevExpress.XtraTreeList;
using IxriRia.Meta.Const;

namespace IxriRia.Meta.UserControl
{
    public class MatrixSchemaExplorerItem :IxriRia.Meta.Base.BaseItem
    {
        /// <summary>
        /// Null until a caller assigns it, since no constructor sets it.
        /// </summary>
        private MatrixSchemaExplorer FSchemaExplorer;
        private bool FActivate;
        public MatrixSchemaExplorer SchemaExplorer 
        {
            get {
                return FSchemaExplorer;
            }
            set {
                FSchemaExplorer = value;
            }
        }
        public bool Activate 
        {
            get {
                return FActivate;
            }
            set {
                FActivate = value;
            }
        }
        public MatrixSchemaExplorerItem():base()
        {
        }
        public MatrixSchemaExplorerItem(string id):base(id)
        {            
        }
        public MatrixSchemaExplorerItem(string id,string name):base(id,name)
        {            
        }
    }
}
