/*
 * Shows the workbook's pivot fields in a single-select drop-down and returns the text of the
 * chosen field as the property value. Only the first edited control is used, and only to reach the
 * workbook view. A missing control or editor service, or any exception, returns the value
 * unchanged, and the exception is logged.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.MATRIX;

namespace MCV.Model.Converter
{
    public class ExcelPivotFieldNameEditor : UITypeEditor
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
                if (provider != null) service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (service != null)
                {
                    System.Windows.Forms.ListBox lst = new System.Windows.Forms.ListBox();
                    lst.SelectionMode = System.Windows.Forms.SelectionMode.One;
                    lst.SelectedValueChanged += new EventHandler(OnListBoxSelectedValueChanged);
                    lst.BorderStyle = System.Windows.Forms.BorderStyle.None;

                    // コントロールの取得
                    BaseControlModel control = null;
                    // The loop takes element 0 and breaks at once, so an empty array leaves
                    // control null and the value is returned.
                    if (context.Instance is BaseControlModel[])
                    {
                        BaseControlModel[] target = (context.Instance as BaseControlModel[]);
                        for (int i = 0; i < target.Length; i++)
                        {
                            control = target[i];
                            break;
                        }
                    }
                    else if (context.Instance is BaseControlModel)
                    {
                        control = (context.Instance as BaseControlModel);
                    }

                    if (control == null)
                    {
                        return value;
                    }

                    IWorkBookView view = control.Parent.Parent.WorkBookView;

                    List<ExcelPivotField> fields = view.ControlHost.getPivotFieldList();

                    foreach (ExcelPivotField field in fields)
                    {
                        // Items are the fields' ToString text, which is both what the list shows
                        // and what is returned.
                        int index = lst.Items.Add(field.ToString());
                        // string.Equals(object) matches only a string with the same text, so a
                        // null or non-string value preselects nothing.
                        if (field.ToString().Equals(value))
                        {
                            lst.SelectedIndex = index;
                        }
                    }

                    // ListBoxをドロップダウンして表示
                    service.DropDownControl(lst);

                    string name = null;
                    // Closing the drop-down without a selection keeps the original value.
                    if (lst.SelectedItem == null)
                    {
                        name = (string)value;
                    }
                    else
                    {
                        name = lst.SelectedItem as string;
                    }
                    return name;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.E, ex.ToString());
            }
            return value;
        }
        #endregion
        #region Event Handler
        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {
            // Any selection change closes the drop-down, so a single click commits the pick.
            service.CloseDropDown();
        }
        #endregion
    }
}
