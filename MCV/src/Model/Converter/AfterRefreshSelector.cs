/*
 * Provides a property-grid drop-down for picking any number of other data-source controls, stored
 * as one semicolon-separated string of control names. EditValue builds a multi-select ListBox from
 * the workbook's data-source controls and preselects the names already in the value. It then shows
 * the list through the editor service and joins the names of the selected items into the result.
 * The service is kept in a field so the selection handler can close the drop-down, and holding
 * Ctrl keeps it open for more picks. Any exception is logged and the incoming value is returned
 * unchanged.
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
    public class AfterRefreshSelector : UITypeEditor
    {
        #region Field
        /// <summary>
        /// Set on each EditValue call and read by OnListBoxSelectedValueChanged, so the handler
        /// closes the drop-down opened by the latest call.
        /// </summary>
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
                lst.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
                lst.SelectedValueChanged += new EventHandler(OnListBoxSelectedValueChanged);
                lst.BorderStyle = System.Windows.Forms.BorderStyle.None;
                lst.ValueMember = "Key";
                lst.DisplayMember = "Value";

                // コントロールの取得
                List<BaseControlModel> controls = new List<BaseControlModel>();
                BaseControlModel control = null;
                // The grid passes an array when several controls are edited at once, otherwise a
                // single model; anything else leaves the list empty and the value is returned
                // untouched.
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
                // Only the first edited control is used: its workbook supplies the list, and its
                // own name is left out of it.
                control = controls[0];

                // valueの中で最新の値設定
                KeyValueCollection valuedCtrl = new KeyValueCollection();
                if (value != null)
                {
                    // Empty entries are dropped, so "A;;B;" yields the names A and B.
                    string[] split = value.ToString().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string name in split)
                    {
                        valuedCtrl.Add(name);
                    }
                }
                IWorkBookView view = control.WorkBookView;
                List<IDataSourceSupport> dscs = view.Model.getDataSourceControlList();
                foreach (IDataSourceSupport support in dscs)
                {
                    BaseControlModel model = support as BaseControlModel;
                    // Entries that are not BaseControlModel are skipped, as is the control being
                    // edited, so a control cannot name itself.
                    if (model == null || control.Name == model.Name) continue;

                    // Items are the support objects themselves; the result loop later reads them
                    // back as BaseControlModel to get Name.
                    int index = lst.Items.Add(support);
                    if (valuedCtrl.ContainsKey(model.Name))
                    {
                        lst.SetSelected(index, true);
                    }
                }

                // ListBoxをドロップダウンして表示
                service.DropDownControl(lst);

                string value_ = null;
                // When nothing is selected after the drop-down closes, the previous value is kept,
                // so deselecting every item does not empty the property.
                if (lst.SelectedItems == null || lst.SelectedItems.Count == 0)
                {
                    value_ = (string)value;
                }
                else
                {
                    value_ = "";
                    // Names are joined with ";" and no trailing separator; for example, selected
                    // items A and B give "A;B".
                    foreach (BaseControlModel model in lst.SelectedItems)
                    {
                        if (!string.IsNullOrEmpty(value_))
                        {
                            value_ += ";";
                        }
                        value_ += model.Name;
                    }
                }
                return value_;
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
            // Only a bare Ctrl press keeps the drop-down open for further picks; any other change,
            // including one made with Ctrl+Shift, closes it at once.
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control) return;
            service.CloseDropDown();
        }
        #endregion
    }
}
