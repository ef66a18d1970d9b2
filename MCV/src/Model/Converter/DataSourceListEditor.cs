/*
 * Lets a property grid pick a data source by name from a drop-down and, on a pick, rebinds the
 * edited controls to it. EditValue gathers the edited controls, takes the workbook from the first
 * one's parent's parent, and fills a ListBox with that workbook's data source entries. It then
 * blocks in DropDownControl until the selection-change handler closes the drop-down. The service
 * field links EditValue to that handler, so it must be assigned before the drop-down opens. Any
 * exception is logged and the original value is returned.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;
using MCV.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace MCV.Model.Converter
{
    /// <summary>
    /// Drop-down editor listing the workbook's data sources; stores the item's Value as the
    /// property and binds the matching DataSource to every selected control.
    /// </summary>
    public class DataSourceListEditor : UITypeEditor
    {
        /// <summary>
        /// Reassigned on every EditValue call and read by the selection handler to close the
        /// drop-down that call opened.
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

                // Holds every element of a multi-selection array, or the single edited instance.
                List<BaseControlModel> slist = new List<BaseControlModel>();

                BaseControlModel control = null;
                if (context.Instance is BaseControlModel[])
                {
                    BaseControlModel[] clist = context.Instance as BaseControlModel[];
                    foreach (BaseControlModel c in clist)
                    {
                        slist.Add(c);
                    }
                }
                else if (context.Instance is BaseControlModel)
                {
                    slist.Add(context.Instance as BaseControlModel);
                }

                // A null Instance or any other type leaves the list empty, so the value comes back
                // unchanged.
                if (slist.Count < 1) return value;
                control = slist[0];

                // Only the first control supplies the workbook, so the whole selection is treated
                // as sharing it; a null parent in this chain throws and ends in the catch.
                IWorkBookView wb  = control.Parent.Parent.WorkBookView;
                KeyValueCollection list = wb.getDataSourceList();

                foreach (KeyValueItem x in list)
                {
                    int i = ListBox.Items.Add(x);
                    // Unlike the column selector, the current value is compared with the item's
                    // Value (the name), not its Key.
                    if (x.Value.Equals(value))
                    {
                        ListBox.SelectedIndex = i;
                    }
                }

                // Returns once the drop-down closes, either from a selection change or from the
                // user dismissing it.
                service.DropDownControl(ListBox);

                String result = null;
                if (ListBox.SelectedItem == null)
                {
                    // A non-string value makes this cast throw, and the catch then returns the
                    // value unchanged.
                    result = (String)value;
                }
                else
                {
                    result = (ListBox.SelectedItem as KeyValueItem).Value;

                    // The property keeps the name, while the Key is what looks up the DataSource
                    // object in the same collection.
                    String dataKey = (ListBox.SelectedItem as KeyValueItem).Key;
                    DataSource data = null;

                    // If the key is missing the controls receive a null data source, which
                    // detaches them.
                    if (list != null && list.ContainsKey(dataKey))
                    {
                        data = (list[dataKey] as DataSource);
                    }

                    // Applied to all selected controls, not just the first one that supplied the
                    // workbook.
                    foreach (BaseControlModel c in slist)
                    {
                        if (c is IDataSourceSelector)
                        {
                            (c as IDataSourceSelector).setDataSource(data );
                        }
                    }

                }
                return result;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                return value;
            }
        }

        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {
            // Closing the drop-down lets DropDownControl return, so the first selection change
            // commits.
            service.CloseDropDown();
        }
    }
}
