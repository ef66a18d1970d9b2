/*
 * Lets the user pick any number of controls that support linked cells, across every worksheet of
 * the edited control's workbook, and stores them as a semicolon-separated list of names. EditValue
 * fills a multi-select ListBox, preselects the names already in the value, shows the drop-down,
 * and joins the selected controls' names into the result. The selection handler closes the
 * drop-down unless Ctrl alone is held, which allows several picks in one opening. An empty
 * selection or any exception leaves the value as it was, and the exception is logged.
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
    public class RefControlSelector : UITypeEditor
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
                lst.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
                lst.SelectedValueChanged += new EventHandler(OnListBoxSelectedValueChanged);
                lst.BorderStyle = System.Windows.Forms.BorderStyle.None;
                lst.ValueMember = "Key";
                lst.DisplayMember = "Value";

                // コントロールの取得
                List<BaseControlModel> controls = new List<BaseControlModel>();
                BaseControlModel control = null;
                // An array arrives when several controls are being edited; in either case only the
                // first element's workbook is listed.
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

                // valueの中で最新の値設定
                KeyValueCollection valuedCtrl = new KeyValueCollection();
                if (value != null)
                {
                    // Blank segments are dropped, so "Cell1;;Cell2" preselects Cell1 and Cell2.
                    string[] split = value.ToString().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string name in split)
                    {
                        valuedCtrl.Add(name);
                    }
                }
                IWorkBookView view = control.WorkBookView;

                KeyValueCollection existCtrl = new KeyValueCollection();

                // Walks every sheet, not just the current one, and unlike the data-source selector
                // it does not skip the edited control itself.
                foreach (WorkSheet sheet in view.Model.WorkSheets)
                {
                    foreach (BaseControlModel model in sheet.Controls)
                    {
                        // 非表示でもリンクを設定できるべき
                        if(!(model is ILinkedCellSupport)) continue;

                        // The model itself is the item, which lets the join loop read Name back
                        // from SelectedItems.
                        int index = lst.Items.Add(model);
                        if (valuedCtrl.ContainsKey(model.Name))
                        {
                            lst.SetSelected(index, true);
                        }
                    }
                }

                // ListBoxをドロップダウンして表示
                service.DropDownControl(lst);

                string value_ = null;
                // With nothing selected the old value is returned as is, so this drop-down cannot
                // clear the property.
                if (lst.SelectedItems == null || lst.SelectedItems.Count == 0)
                {
                    value_ = (string)value;
                }
                else
                {
                    value_ = "";
                    // For example, selected Ctl1 and Ctl2 give "Ctl1;Ctl2", because the separator
                    // is added only once a name is already present.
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
            // Ctrl alone keeps the list open so more controls can be toggled; with any other keys,
            // or none, the first change closes it.
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control) return;
            service.CloseDropDown();
        }
        #endregion
    }
}
