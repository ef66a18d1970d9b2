/*
 * Supplies a property-grid drop-down for picking a date format string. EditValue collects the
 * model or models being edited, fills a ListBox with six fixed format patterns and preselects the
 * one equal to the current value. It then shows the list through the editor service, and the
 * list's selection handler closes the drop-down so the chosen entry's Key can be returned.
 * ValidateFormat maps free text onto the same six patterns.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;
using MCV.Model;
using MCV.Model.Converter;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MCV.Model.Converter
{

    public class CalendarFormatEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field because the selection handler runs while DropDownControl is blocking and
        /// needs the same service to close the drop-down; each EditValue call overwrites it.
        /// </summary>
        IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                ListBox ctl = new ListBox();
                ctl.SelectionMode = SelectionMode.One;
                // Picking an item closes the drop-down, which lets the DropDownControl call below
                // return.
                ctl.SelectedValueChanged += OnListBoxSelectedValueChanged;

                ctl.BorderStyle = System.Windows.Forms.BorderStyle.None;
                // Each KeyValueItem is shown by its Value and identified by its Key; for the
                // entries below both hold the same pattern string.
                ctl.ValueMember = "Key";
                ctl.DisplayMember = "Value";

                List<BaseControlModel> controls = new List<BaseControlModel>(); ;
                BaseControlModel control = null;
                // A multi-selection in the grid arrives as an array of models; only the first
                // model is used afterwards.
                if (context.Instance is BaseControlModel[])
                {
                    BaseControlModel[] controlList = context.Instance as BaseControlModel[];
                    for (int i = 0; i < controlList.Length; i++)
                    {
                        controls.Add(controlList[i]);
                    }
                }
                else if (context.Instance is BaseControlModel)
                {
                    controls.Add(context.Instance as BaseControlModel);
                }
                // Nothing to edit when the instance is neither a model nor an array of them, or
                // the array is empty, so the value comes back unchanged.
                if (controls.Count < 1) return value;
                control = controls[0];
                var workbookView = control.Parent.Parent.WorkBookView;
                List<KeyValueItem> keyvalue = new List<KeyValueItem>();
                // These are the same six patterns that ValidateFormat returns, so any non-empty
                // result of ValidateFormat has an entry here.
                keyvalue.Add(new KeyValueItem("yyyy-MM-dd", "yyyy-MM-dd"));
                keyvalue.Add(new KeyValueItem("yyyy/MM/dd", "yyyy/MM/dd"));
                keyvalue.Add(new KeyValueItem("yyyyMMdd", "yyyyMMdd"));
                keyvalue.Add(new KeyValueItem("yyyy.MM.dd", "yyyy.MM.dd"));
                keyvalue.Add(new KeyValueItem("MM/dd/yyyy", "MM/dd/yyyy"));
                keyvalue.Add(new KeyValueItem("MM-dd-yyyy", "MM-dd-yyyy"));

                foreach (KeyValueItem item in keyvalue)
                {
                    int index = ctl.Items.Add(item);
                    // String equality is exact and case-sensitive, so a current value of
                    // "yyyy-mm-dd" preselects nothing.
                    if (item.Value.Equals(value))
                    {
                        ctl.SelectedIndex = index;
                    }
                }
                // Blocks until CloseDropDown is called from the selection handler or the user
                // dismisses the drop-down.
                service.DropDownControl(ctl);
                string val = null;
                // With no selection (no preselected match and no pick) the incoming value is kept;
                // a non-string value fails this cast and ends in the catch, which also returns it
                // unchanged.
                if (ctl.SelectedItem == null)
                {
                    val = (string)value;
                }
                else
                {
                    val = (((ctl.SelectedItem) as KeyValueItem)).Key;//返回被选择的数据
                }
                return val; //返回到该控制项对应的属性
            }
            catch (Exception ex)
            {
                // Any failure, including a model whose Parent chain is missing, is logged and
                // leaves the property value as it was.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.error, ex.ToString());
                return value;
            }
        }

        /// <summary>
        /// Normalizes typed text by lowercasing and trimming before matching: " YYYY/mm/DD "
        /// becomes "yyyy/mm/dd" and returns "yyyy/MM/dd". Null or empty input returns null, while
        /// unrecognized text returns string.Empty, so the two cases give different results.
        /// </summary>
        public static string ValidateFormat(string fmt)
        {
            if (string.IsNullOrEmpty(fmt))
                return null;

            fmt = fmt.ToLower().Trim();

            switch (fmt)
            {
                case "yyyy-mm-dd":
                    return "yyyy-MM-dd";
                case "yyyy/mm/dd":
                    return "yyyy/MM/dd";
                case "yyyy.mm.dd":
                    return "yyyy.MM.dd";
                case "yyyymmdd":
                    return "yyyyMMdd";
                case "mm/dd/yyyy":
                    return "MM/dd/yyyy";
                case "mm-dd-yyyy":
                    return "MM-dd-yyyy";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Closing here ends the blocking DropDownControl call inside EditValue.
        /// </summary>
        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {   //选择后关闭下拉窗口
            service.CloseDropDown();
        }

    }
}
