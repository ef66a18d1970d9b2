/*
 * Edits a string property in a RichTextBox dropped down below the grid cell and returns its text
 * when the drop-down closes.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;

namespace IxriRia.Meta.UserControl
{
    public class RichTextEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
            object value)
        {
            System.Windows.Forms.Design.IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (service == null)
            {
                // Without the editor service no drop-down can be shown, so null is returned
                // instead of the original value.
                return null;
            }

            RichTextBox rte = new RichTextBox();
            rte.Multiline = true;
            rte.Height = 100;

            string strLink = value as string;

            if (!String.IsNullOrEmpty(strLink))
            {
                rte.Text = strLink;
            }
            // DropDownControl blocks until the drop-down closes, so rte.Text then holds the edited
            // text. A null or empty value starts with an empty box.
            service.DropDownControl(rte);
            return rte.Text;
        }
    }
}
