/*
 * Offers a fixed list of four macro names in a single-select drop-down and returns the chosen name
 * as the property value. The list is the same for every control. If no control is being edited the
 * value is returned as is, and any exception is logged and also returns the incoming value.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;

namespace MCV.Model.Converter
{
    public class MacroNameEditor : UITypeEditor
    {
        #region Field
        IWindowsFormsEditorService service;
        #endregion

        #region UITypeEditor Override
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                // 提供レビューの作成
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                System.Windows.Forms.ListBox lst = new System.Windows.Forms.ListBox();
                lst.SelectionMode = System.Windows.Forms.SelectionMode.One;
                lst.SelectedValueChanged += new EventHandler(OnListBoxSelectedValueChanged);
                lst.BorderStyle = System.Windows.Forms.BorderStyle.None;
                // Items are KeyValueItem objects whose Key and Value hold the same text; Value is
                // what is shown and returned.
                lst.ValueMember = "Key";
                lst.DisplayMember = "Value";

                // コントロールの取得
                List<BaseControlModel> controls = new List<BaseControlModel>();
                BaseControlModel control = null;
                if (context.Instance is BaseControlModel[])
                {
                    BaseControlModel[] target = (context.Instance as BaseControlModel[]);
                    for (int i = 0; i < target.Length; i++)
                    {
                        controls.Add(target[i]);
                    }
                }
                else if (context.Instance is BaseControlModel)
                {
                    controls.Add((context.Instance as BaseControlModel));
                }

                if (controls.Count < 1) return value;
                control = controls[0];

                IWorkBookView view = control.Parent.Parent.WorkBookView;

                List<KeyValueItem> items = new List<KeyValueItem>();
                items.Add(new KeyValueItem("MX_REFRESH", "MX_REFRESH"));
                items.Add(new KeyValueItem("MX_PRINT", "MX_PRINT"));
                items.Add(new KeyValueItem("MX_EXPORT", "MX_EXPORT"));
                items.Add(new KeyValueItem("MX_METALAYOUT", "MX_METALAYOUT"));

                foreach (KeyValueItem item in items)
                {
                    int index = lst.Items.Add(item);
                    // Preselects the macro already set by comparing each item's text with the
                    // current value; a null value matches nothing.
                    if (item.Value.Equals(value))
                    {
                        lst.SelectedIndex = index;
                    }
                }

                // ListBoxをドロップダウンして表示
                service.DropDownControl(lst);

                string name = null;
                // No selection after closing keeps the previous value.
                if (lst.SelectedItem == null)
                {
                    name = (string)value;
                }
                else
                {
                    KeyValueItem item = lst.SelectedItem as KeyValueItem;
                    if (item != null)
                    {
                        // Value, not Key, is returned; both hold the same name for these four
                        // items.
                        name = item.Value;
                    }
                }
                return name;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.E, ex.ToString());
                return value;
            }
        }
        #endregion

        #region Event Handler
        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {
            // Fires on the first selection change, so picking an item closes the drop-down
            // immediately.
            service.CloseDropDown();
        }
        #endregion
    }
}
