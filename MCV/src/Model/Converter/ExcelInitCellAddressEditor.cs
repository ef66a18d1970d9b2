/*
 * Offers a drop-down for a control's initial cell address, where the user either picks a workbook
 * range name from a list or switches to picking a range directly in Excel. EditValue gathers the
 * edited controls and fills a combo panel with the workbook's range names that start with vs_ or
 * vn_. It then blocks on an AutoResetEvent until a list choice, a range-pick request or the panel
 * being hidden signals it. A list choice becomes the returned value. A direct pick goes through
 * getExcelRange, whose callback ExcelRangeSelect writes the new address into InitCell of each
 * edited control that supports it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;
using MCV.MATRIX;
using MCV.UI;
using System.Windows.Forms.Design;

namespace MCV.Model.Converter
{
    public class ExcelInitCellAddressEditor : UITypeEditor
    {
        #region Field
        /// <summary>
        /// Shared between EditValue and its lambdas, which close the drop-down through it.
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
                if (provider != null) service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (service != null)
                {
                    // Cast up front, so a non-string value throws here; the outer catch logs it
                    // and the value is returned as passed.
                    string range = (string)value;

                    // コントロールの取得
                    List<BaseControlModel> controls = new List<BaseControlModel>();
                    BaseControlModel control = null;
                    if (context.Instance is BaseControlModel[])
                    {
                        BaseControlModel[] target = (context.Instance as BaseControlModel[]);
                        foreach (BaseControlModel t in target)
                        {
                            controls.Add(t);
                        }
                    }
                    else if (context.Instance is BaseControlModel)
                    {
                        controls.Add((context.Instance as BaseControlModel));
                    }

                    if (controls.Count < 1) return value;
                    control = controls[0];

                    if (control != null)
                    {
                        // Starts unsignalled; any one of the three handlers below releases the
                        // WaitOne that follows the drop-down call.
                        AutoResetEvent evt = new AutoResetEvent(false);
                        List<KeyValueItem> items = new List<KeyValueItem>();

                        // A control's grandparent is its Document, whose workbook view supplies
                        // both the range names and the range picker.
                        Document document = control.Parent.Parent;

                        List<string> names = document.WorkBookView.ControlHost.getExcelRangeNames();

                        foreach (string rangeName in names)
                        {
                            // The prefix test is case-insensitive, so "VS_Total" and "vn_x" are
                            // listed while "data_vs_1" is not.
                            if (rangeName.ToLower().IndexOf("vs_") == 0 || rangeName.ToLower().IndexOf("vn_") == 0)
                                items.Add(new KeyValueItem(rangeName, rangeName));
                        }

                        ucPropertyComboList ucCombo = new ucPropertyComboList(items);
                        PropertyPanel panel = new PropertyPanel(ucCombo);

                        panel.VisibleChanged += (s, e) =>
                        {
                            if (!panel.Visible)
                                evt.Set();
                        };

                        ucCombo.OnExcelRange += (s, e) =>
                        {
                            try
                            {
                                // ドロップダウンの終了
                                service.CloseDropDown();

                                // For a multi-selection every edited control is passed as the
                                // callback tag, otherwise only the first, so ExcelRangeSelect
                                // updates the same set the grid is editing.
                                if (context.Instance is BaseControlModel[])
                                {
                                    if(controls != null && controls.Count > 0)
                                        document.WorkBookView.getExcelRange(enExcelRangeType.Range, range, controls.ToArray(), new ExcelRangeSelectDelegate(ExcelRangeSelect));
                                }
                                else
                                {
                                    document.WorkBookView.getExcelRange(enExcelRangeType.Range, range,control, new ExcelRangeSelectDelegate(ExcelRangeSelect));
                                }
                            }
                            catch (Exception)
                            {
                                // The lambda captures the value parameter, so an error while
                                // starting the Excel pick makes EditValue return an empty string.
                                value = string.Empty;
                            }
                            finally
                            {
                                evt.Set();
                            }
                        };
                        ucCombo.OnSelectedItem += (s, e) =>
                        {
                            try
                            {
                                // A list choice replaces the value EditValue returns; the direct
                                // Excel pick leaves that value alone and updates InitCell through
                                // the callback instead.
                                value = ucCombo.SelectedValue;

                                // ドロップダウンの終了
                                service.CloseDropDown();
                            }
                            catch (Exception)
                            {
                                value = string.Empty;
                            }
                            finally
                            {
                                evt.Set();
                            }
                        };

                        // パネルをドロップダウンして表示
                        service.DropDownControl(panel);

                        // Waits for the first signal from a handler or from the panel hiding;
                        // because the event auto-resets, that single signal is enough to pass.
                        evt.WaitOne();
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.E, ex.ToString());
            }
            return value;
        }
        #endregion
        #region Method
        /// <summary>
        /// Callback for getExcelRange, where tag is whatever EditValue passed (an array or one
        /// control) and newRange is the picked address. Controls not implementing IInitCellSupport
        /// are skipped silently, and errors are logged rather than thrown.
        /// </summary>
        private void ExcelRangeSelect(object tag, string newRange)
        {
            try
            {
                IInitCellSupport sup;

                if (tag is BaseControlModel[])
                {
                    BaseControlModel[] controls = tag as BaseControlModel[];
                    for (int i = 0; i < controls.Length; i++)
                    {
                        sup = controls[i] as IInitCellSupport;
                        if (sup != null)
                        {
                            sup.InitCell = newRange;
                        }
                    }
                }
                else if (tag is BaseControlModel)
                {
                    sup = tag as IInitCellSupport;
                    if (sup != null)
                    {
                        sup.InitCell = newRange;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.E, ex.ToString());
            }
        }
        #endregion
    }
}
