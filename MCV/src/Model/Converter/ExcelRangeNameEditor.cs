/*
 * Offers a drop-down for a control's data range, where the user either chooses a workbook range
 * name starting with vs_ or vn_, or switches to selecting a range in Excel. EditValue collects the
 * edited controls from the grid context and builds a combo panel from the first control's
 * document. It shows the panel and waits on an AutoResetEvent until a handler or the panel hiding
 * signals. A chosen name is returned as the new value. A direct selection goes through
 * getExcelRange to ExcelRangeSelect, which assigns DataRange on each edited control implementing
 * IDataSourceSupport and leaves the returned value unchanged.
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
    public class ExcelRangeNameEditor : UITypeEditor
    {
        #region Field
        /// <summary>
        /// Set on each EditValue call and used by the lambdas to close the drop-down.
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
                    // Passed to getExcelRange as the current range; a non-string value makes this
                    // cast throw, and the outer catch logs it.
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

                    // When the grid context holds nothing usable, the value is returned untouched
                    // before any UI is shown.
                    if (controls.Count < 1) return value;
                    control = controls[0];

                    if (control != null)
                    {
                        // Unsignalled at first; whichever handler runs first, or the panel
                        // becoming hidden, lets WaitOne pass.
                        AutoResetEvent evt = new AutoResetEvent(false);
                        List<KeyValueItem> items = new List<KeyValueItem>();

                        Document document = control.Parent.Parent;

                        List<string> names = document.WorkBookView.ControlHost.getExcelRangeNames();

                        foreach (string rangeName in names)
                        {
                            // ToLower makes the prefix check case-insensitive: "VN_Sales" is
                            // listed, "sales_vn_" is not.
                            if (rangeName.ToLower().IndexOf("vs_") == 0 || rangeName.ToLower().IndexOf("vn_") == 0)
                                items.Add(new KeyValueItem(rangeName, rangeName));
                        }

                        ucPropertyComboList ucCombo = new ucPropertyComboList(items);
                        PropertyPanel panel = new PropertyPanel(ucCombo);

                        // Lets the wait below also end when the drop-down is dismissed without a
                        // choice.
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

                                // The tag given to getExcelRange mirrors what the grid is editing:
                                // the whole list for a multi-selection, the single control
                                // otherwise.
                                if (context.Instance is BaseControlModel[])
                                {
                                    if (controls != null && controls.Count > 0)
                                        document.WorkBookView.getExcelRange(enExcelRangeType.Range, range, controls.ToArray(), new ExcelRangeSelectDelegate(ExcelRangeSelect));
                                }
                                else
                                {
                                    document.WorkBookView.getExcelRange(enExcelRangeType.Range, range, control, new ExcelRangeSelectDelegate(ExcelRangeSelect));
                                }
                            }
                            catch (Exception)
                            {
                                // The value parameter is captured, so an exception while starting
                                // the Excel pick makes EditValue return an empty string.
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
                                // A list choice becomes EditValue's result through the captured
                                // value parameter.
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

                        // Blocks until the first signal, after which the event resets itself.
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
        /// Receives the tag passed to getExcelRange and the range chosen in Excel. For an array,
        /// each element implementing IDataSourceSupport gets the range and the others are skipped;
        /// exceptions are logged and swallowed.
        /// </summary>
        private void ExcelRangeSelect(object tag, string newRange)
        {
            try
            {
                IDataSourceSupport sup;

                if (tag is BaseControlModel[])
                {
                    BaseControlModel[] controls = tag as BaseControlModel[];
                    for (int i = 0; i < controls.Length; i++)
                    {
                        sup = controls[i] as IDataSourceSupport;
                        if (sup != null)
                        {
                            sup.DataRange = newRange;
                        }
                    }
                }
                else if (tag is BaseControlModel)
                {
                    sup = tag as IDataSourceSupport;
                    if (sup != null)
                    {
                        sup.DataRange = newRange;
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
