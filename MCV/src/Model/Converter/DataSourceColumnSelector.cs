/*
 * Provides a drop-down property-grid editor that lists the data source columns a control model
 * offers and returns the key of the column the user picks. EditValue fills a ListBox with
 * KeyValueItem entries from IDataSourceColumnListSupport and preselects the entry whose key equals
 * the current value. It then shows the list through the editor service. The selection-changed
 * handler closes the drop-down, after which EditValue reads the selection. The service field is
 * the state shared between EditValue and that handler.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;
using MCV.Model;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace MCV.Model.Converter
{
    public class DataSourceColumnSelector : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call and read by OnListBoxSelectedValueChanged, which closes the
        /// drop-down through it.
        /// </summary>
        private IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                ListBox ListBox = new ListBox();
                ListBox.SelectionMode = SelectionMode.One;
                ListBox.SelectedValueChanged += new EventHandler(OnListBoxSelectedValueChanged);
                ListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
                ListBox.ValueMember = "Key";
                ListBox.DisplayMember = "Value";

                BaseControlModel control = null;

                // An array instance, from several selected objects, leaves control null, so the
                // value comes back unchanged at the next check.
                if (context.Instance is BaseControlModel[])
                {
                    
                }
                else if (context.Instance is BaseControlModel)
                {
                    control = context.Instance as BaseControlModel;
                }

                if (control == null) return value;

                if (control is IDataSourceColumnListSupport)
                {
                    KeyValueCollection list = (control as IDataSourceColumnListSupport).getSelectedDataSourceColumns();
                    if (list != null)
                    {
                        foreach (KeyValueItem x in list)
                        {
                            int i = ListBox.Items.Add(x);
                            // Keys are compared with Equals against the current value; if keys
                            // repeat, the last match stays selected.
                            if (x.Key.Equals(value))
                            {
                                ListBox.SelectedIndex = i;
                            }
                        }

                        // DropDownControl blocks until the drop-down closes, either through the
                        // selection handler or by the user dismissing it.
                        service.DropDownControl(ListBox);

                        String result = null;
                        // With nothing selected, the original value is cast back to String; a
                        // non-string value throws, and the catch below returns it unchanged.
                        if (ListBox.SelectedItem == null)
                        {
                            result = (String)value;
                        }
                        else
                        {
                            result = (ListBox.SelectedItem as KeyValueItem).Key;
                        }
                        return result;
                    }
                }

                // Reached when the control does not implement IDataSourceColumnListSupport or its
                // column list is null.
                return value;
            }
            catch (Exception ex)
            {
                // Any exception is logged, and the original value is kept.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                return value;
            }
        }

        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {
            service.CloseDropDown();
        }
    }
}
