/*
 * Offers a month-level date format in the property grid, either by picking from a drop-down list
 * or by normalizing a typed string with ValidateFormat. EditValue takes the edited control models
 * from the context, which can be a single model or an array, and needs at least one. It then fills
 * a borderless ListBox with six fixed year-month patterns and preselects the one equal to the
 * current value. The editor service shows the list, and the selection handler closes it through
 * the service reference that EditValue stores in a field. The chosen item's Key becomes the new
 * value, and the old value is kept when nothing is selected.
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
    public class MCalendarFormatEditor : UITypeEditor
    {
        private IWindowsFormsEditorService service;

        /// <summary>
        /// Returns null for null or empty input, one of six canonical patterns for a known format,
        /// and an empty string for anything else, so callers can tell "nothing given" from "not
        /// supported"; for example " YYYY/MM " becomes "yyyy/MM" and "dd-mm" becomes "".
        /// </summary>
        public static string ValidateFormat(string fmt)
        {
            if (string.IsNullOrEmpty(fmt))
                return null;

            // Lowercasing makes the match case-insensitive; the results put the month back as
            // "MM", which .NET date formatting reads as month, where "mm" would mean minutes.
            fmt = fmt.ToLower().Trim();
            switch (fmt)
            {
                case "yyyy-mm":
                    return "yyyy-MM";
                case "yyyy/mm":
                    return "yyyy/MM";
                case "yyyy.mm":
                    return "yyyy.MM";
                case "yyyymm":
                    return "yyyyMM";
                case "mm/yyyy":
                    return "MM/yyyy";
                case "mm-yyyy":
                    return "MM-yyyy";
            }

            return string.Empty;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                // Kept in a field because OnListBoxSelectedValueChanged needs the same service to
                // close the drop-down.
                service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                ListBox listBox = new ListBox();
                listBox.SelectionMode = SelectionMode.One;
                listBox.SelectedValueChanged += OnListBoxSelectedValueChanged;
                listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
                listBox.ValueMember = "Key";
                listBox.DisplayMember = "Value";

                List<BaseControlModel> targetList = new List<BaseControlModel>();
                BaseControlModel selectedControlModel = null;
                // An array arrives when several objects are edited together; only the first model
                // is used below.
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

                // With no control model behind the property, the value comes back unchanged and no
                // list is shown.
                if (targetList.Count < 1)
                    return value;

                selectedControlModel = targetList[0];
                // A null Parent chain throws here, and the catch below returns the original value.
                IWorkBookView workBookView = selectedControlModel.Parent.Parent.WorkBookView;
                List<KeyValueItem> dctDateFormat = new List<KeyValueItem>();
                dctDateFormat.Add(new KeyValueItem("yyyy-MM", "yyyy-MM"));
                dctDateFormat.Add(new KeyValueItem("yyyy/MM", "yyyy/MM"));
                dctDateFormat.Add(new KeyValueItem("yyyyMM", "yyyyMM"));
                dctDateFormat.Add(new KeyValueItem("yyyy.MM", "yyyy.MM"));
                dctDateFormat.Add(new KeyValueItem("MM/yyyy", "MM/yyyy"));
                dctDateFormat.Add(new KeyValueItem("MM-yyyy", "MM-yyyy"));

                int index;
                foreach (KeyValueItem kvItem in dctDateFormat)
                {
                    index = listBox.Items.Add(kvItem);
                    // Exact, case-sensitive comparison, so a stored "YYYY-MM" preselects nothing.
                    if (kvItem.Value.Equals(value))
                    {
                        listBox.SelectedIndex = index;
                    }
                }

                // Blocks until the drop-down closes, either through a selection or by the user
                // leaving it.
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
                // Any failure is logged and the property keeps its previous value.
                MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName,
                            MTXTrace.enDebugType.ERROR, ex.ToString());
                return value;
            }
        }

        /// <summary>
        /// Closing on the first selection change lets a single click commit the choice.
        /// </summary>
        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {
            service.CloseDropDown();
        }
    }
}
