/*
 * Drop-down that lists the workbook's worksheet names, lets the user pick one, and returns it as
 * the property value. A pick is also written straight into WorkSheetName of every edited control
 * implementing IWorkSheetChangeSupport, so multi-selected controls all change sheet together.
 * Closing without a pick, having no edited control, or any exception returns the incoming value,
 * and exceptions are logged.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;

namespace MCV.Model.Converter
{
    public class WorkSheetNameEditor : UITypeEditor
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

                IWorkBookView view = control.WorkBookView;
                // A null list is tolerated and simply shows an empty drop-down.
                List<string> names = view.getWorkSheetNames();

                if (names != null)
                {
                    foreach (string name in names)
                    {
                        int index = lst.Items.Add(name);
                        // string.Equals(object) preselects the sheet currently set; a null or
                        // non-string value matches nothing.
                        if (name.Equals(value))
                        {
                            lst.SelectedIndex = index;
                        }
                    }
                }

                // ListBoxをドロップダウンして表示
                service.DropDownControl(lst);

                string name_ = null;
                if (lst.SelectedItem == null)
                {
                    name_ = (string)value;
                }else
                {
                    name_ = (string)lst.SelectedItem;
                    // Every edited control is updated, not only the first one used to read the
                    // sheet names; controls without the interface are skipped.
                    foreach (BaseControlModel model in controls)
                    {
                        if (model is IWorkSheetChangeSupport)
                            (model as IWorkSheetChangeSupport).WorkSheetName = (string)lst.SelectedItem;
                    }
                }
                return name_;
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
            // Closes on the first selection change, so a single click commits the sheet.
            service.CloseDropDown();
        }
        #endregion
    }
}
