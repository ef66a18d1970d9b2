/*
 * Adds to BaseItem a link to an InputSchemaExplorer and an Activate flag, both stored as given
 * with no checks or side effects.
 */
using System.Windows.Forms; 
 
using IxriRia.Meta.Base; 

namespace IxriRia.Meta.UserControl
{
    public class InputSchemaExplorerItem : BaseItem
    {
        private InputSchemaExplorer FSchemaExplorer;
        public InputSchemaExplorer SchemaExplorer
        {
            get { return FSchemaExplorer; }
            set { FSchemaExplorer = value; }
        }
        
        private bool FActivate;
        public bool Activate
        {
            get { return FActivate; }
            set { FActivate = value; }
        }

        /// <summary>
        /// The three constructors differ only in how many of the id and name values they pass on to
        /// the matching BaseItem constructor; this one passes none.
        /// </summary>
        public InputSchemaExplorerItem()
        {
        }

        public InputSchemaExplorerItem(string id)
            : base(id)
        {
        }   

        public InputSchemaExplorerItem(string id, string name)
            : base(id, name)
        {
        }
    }
}
