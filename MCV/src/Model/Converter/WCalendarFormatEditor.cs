/*
 * Offers a week-based date format in the property grid through a drop-down list. EditValue takes
 * the edited control models from the context, either one model or an array, and returns the value
 * unchanged when there is none. The property name chooses the list: "DataFormat" gets four
 * year-week patterns and any other property gets four patterns ending in "W". The entry equal to
 * the current value is preselected, and the editor service shows the list. Choosing an entry fires
 * the selection handler, which closes the drop-down through the service stored in a field. The
 * chosen Key is returned, or the old value when nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;

using MCV.Common;
using MCV.Collection;

namespace MCV.Model.Converter
{
    public class WCalendarFormatEditor : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call before the list is shown, because the selection handler
        /// closes the drop-down through it.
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
                service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                ListBox listBox = new ListBox();
                listBox.SelectionMode = SelectionMode.One;
                listBox.SelectedValueChanged += OnListBoxSelectedValueChanged;
                listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
                listBox.ValueMember = "Key";
                listBox.DisplayMember = "Value";

                List<BaseControlModel> targetList = new List<BaseControlModel>();
                BaseControlModel selectedControlModel = null;
                // Several selected objects arrive as an array; only the first model is used.
                if (context.Instance is BaseControlModel[])
                {
                    BaseControlModel[] cms = context.Instance as BaseControlModel[];
                    for (int i = 0; i < cms.Length; i++)
                    {
                        targetList.Add(cms[i]);
                    }
                }
                else if (context.Instance is BaseControlModel)
                {
                    targetList.Add(context.Instance as BaseControlModel);
                }

                // Without a control model there is nothing to edit, so the value passes through.
                if (targetList.Count < 1)
                    return value;

                selectedControlModel = targetList[0];
                IWorkBookView workBookView = selectedControlModel.Parent.Parent.WorkBookView;
                List<KeyValueItem> dctDateFormat = new List<KeyValueItem>();
                // Property names other than "DataFormat" all get the "W"-suffixed set.
                if (context.PropertyDescriptor.Name == "DataFormat")
                {
                    dctDateFormat.Add(new KeyValueItem("yyyy-ww", "yyyy-ww"));
                    dctDateFormat.Add(new KeyValueItem("yyyy/ww", "yyyy/ww"));
                    dctDateFormat.Add(new KeyValueItem("yyyyww", "yyyyww"));
                    dctDateFormat.Add(new KeyValueItem("yyyy.ww", "yyyy.ww"));
                }
                else
                {
                    dctDateFormat.Add(new KeyValueItem("yyyy-wwW", "yyyy-wwW"));
                    dctDateFormat.Add(new KeyValueItem("yyyy/wwW", "yyyy/wwW"));
                    dctDateFormat.Add(new KeyValueItem("yyyywwW", "yyyywwW"));
                    dctDateFormat.Add(new KeyValueItem("yyyy.wwW", "yyyy.wwW"));
                }
               
                int index;
                foreach (KeyValueItem kvItem in dctDateFormat)
                {
                    index = listBox.Items.Add(kvItem);
                    // Case-sensitive match, so a value outside this property's set preselects
                    // nothing and, if the user picks nothing, is returned as is.
                    if (kvItem.Value.Equals(value))
                    {
                        listBox.SelectedIndex = index;
                    }
                }

                // Blocks until the drop-down is closed by a selection or dismissed.
                service.DropDownControl(listBox);

                string result;
                if (listBox.SelectedItem == null)
                {
                    result = value as string;
                }
                else
                {
                    result = (listBox.SelectedItem as KeyValueItem).Key;
                }

                return result;
            }
            catch (Exception ex)
            {
                // Errors, such as a null Parent chain, are logged and the original value is kept.
                MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName,
                            MTXTrace.enDebugType.ERROR, ex.ToString());
                return value;
            }
        }

        /// <summary>
        /// Closing on the first change makes a single click commit the choice.
        /// </summary>
        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {
            service.CloseDropDown();
        }
    }
}
