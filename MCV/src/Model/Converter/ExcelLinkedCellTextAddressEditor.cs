/*
 * A drop-down property-grid editor for a linked-cell text address. It offers range names starting
 * with vs_ or vn_, ignoring case, or starts an interactive range selection in the workbook view. A
 * picked name is returned as the edited value. A range selected interactively is written by
 * ExcelRangeSelect to LinkedCellText on each selected model that supports ILinkedCellTextSupport,
 * with no border-style change. EditValue waits on an AutoResetEvent that the panel hiding, an item
 * pick or the start of range selection sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Threading;
using System.ComponentModel;

using System.Windows.Forms.Design;

using IXRIRIA.ZENRELIO.Core.Util;


using MCV.Controls;
using MCV.UI;

namespace MCV.Model.Converter
{
    public class ExcelLinkedCellTextAddressEditor : UITypeEditor
    {
        /// <summary>
        /// Cached from the provider; the handlers use it to close the drop-down.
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
                if (provider != null)
                    service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    // The starting address for interactive selection. A non-string value makes the
                    // cast throw, which is logged, and the input is returned.
                    string range = (string)value;

                    List<BaseControlModel> controls = new List<BaseControlModel>();
                    BaseControlModel control = null;
                    // Collects every model of a multi-selection so that an interactive selection
                    // updates all of them.
                    if (context.Instance is BaseControlModel[])
                    {
                        foreach (BaseControlModel item in context.Instance as BaseControlModel[])
                        {
                            controls.Add(item);
                        }
                    }
                    else if (context.Instance is BaseControlModel)
                    {
                        controls.Add(context.Instance as BaseControlModel);
                    }

                    // Nothing to edit without at least one model, so the input is returned.
                    if (controls.Count < 1)
                        return value;

                    control = controls[0];
                    if (control != null)
                    {
                        AutoResetEvent evt = new AutoResetEvent(false);
                        List<Collection.KeyValueItem> rangeValues = new List<Collection.KeyValueItem>();
                        // The first control's Document provides the range names and the range
                        // selection for the whole selection.
                        Document document = control.Parent.Parent;
                        List<string> ranges = document.WorkBookView.ControlHost.getExcelRangeNames();
                        foreach (string item in ranges)
                        {
                            // The prefix test ignores case and requires index 0: "vn_Rate" is kept
                            // and "rate_vn_" is not.
                            if (item.ToLower().IndexOf("vs_") == 0 || item.ToLower().IndexOf("vn_") == 0)
                                rangeValues.Add(new Collection.KeyValueItem(item, item));
                        }

                        ucPropertyComboList comboList = new ucPropertyComboList(rangeValues);
                        PropertyPanel propertyPanel = new PropertyPanel(comboList);
                        // Closing the drop-down without a pick releases the wait, so the input
                        // value comes back unchanged.
                        propertyPanel.VisibleChanged += (s, e) =>
                        {
                            if (!propertyPanel.Visible)
                                evt.Set();
                        };

                        // Range selection is started after the drop-down closes; its result
                        // arrives through ExcelRangeSelect, not through value. If starting it
                        // fails, value becomes empty.
                        comboList.OnExcelRange += (s, e) =>
                        {
                            try
                            {
                                service.CloseDropDown();
                                if (context.Instance is BaseControlModel[])
                                {
                                    if (controls != null && controls.Count > 0)
                                        document.WorkBookView.getExcelRange(MATRIX.enExcelRangeType.Range, range, controls.ToArray(), ExcelRangeSelect);
                                }
                                else
                                {
                                    document.WorkBookView.getExcelRange(MATRIX.enExcelRangeType.Range, range, control, ExcelRangeSelect);
                                }
                            }
                            catch (Exception ex)
                            {
                                value = string.Empty;
                            }
                            finally
                            {
                                evt.Set();
                            }
                        };

                        comboList.OnSelectedItem += (s, e) =>
                        {
                            try
                            {
                                // The picked item's value becomes the result of EditValue.
                                value = comboList.SelectedValue;
                                service.CloseDropDown();
                            }
                            catch (Exception ex)
                            {
                                value = string.Empty;
                            }
                            finally
                            {
                                evt.Set();
                            }
                        };

                        service.DropDownControl(propertyPanel);
                        // Blocks until a handler sets the event; because the event is auto-reset,
                        // a Set raised before this line is kept.
                        evt.WaitOne();
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return value;
        }

        /// <summary>
        /// Writes the selected range to LinkedCellText on every model in the array, or on the
        /// single model, that implements ILinkedCellTextSupport. Other models are skipped, and
        /// errors are logged.
        /// </summary>
        private void ExcelRangeSelect(object tag, string newRange)
        {
            try
            {
                if (tag is BaseControlModel[])
                {
                    var items = tag as BaseControlModel[];
                    for (int i = 0; i < items.Length; i++)
                    {
                        ILinkedCellTextSupport cellSupport = items[i] as ILinkedCellTextSupport;
                        if (cellSupport != null)
                        {
                            cellSupport.LinkedCellText = newRange;
                        }
                    }
                }
                else if (tag is BaseControlModel)
                {
                    ILinkedCellTextSupport cellSupport = tag as ILinkedCellTextSupport;
                    if (cellSupport != null)
                    {
                        cellSupport.LinkedCellText = newRange;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
    }
}
