/*
 * A DevExpress popup container that holds one UISchemaAuthEditor docked to fill it.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace IxriRia.Meta.UserControl
{
    public class SchemaAuthEdit : PopupContainerControl
    {
        private UISchemaAuthEditor mEditor = null;

        public SchemaAuthEdit()
        {
            mEditor = new UISchemaAuthEditor();
            this.Controls.Add(mEditor);
            mEditor.Dock = DockStyle.Fill;
        }

        public UISchemaAuthEditor Editor
        {
            get { return mEditor; }
            // Setting Editor only replaces the field; the control added in the constructor stays
            // in Controls.
            set { mEditor = value; }
        }
    }
}
