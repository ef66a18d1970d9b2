/*
 * A drop-down property-grid editor for a linked-cell address. It lists the workbook's range names
 * that start with vs_ or vn_, ignoring case. The user can pick one of them, or start an
 * interactive range selection in the workbook view. After that selection, ExcelRangeSelect writes
 * the address to each selected model that supports ILinkedCellSupport and updates the host's
 * border style. EditValue blocks on an AutoResetEvent until the panel hides, an item is picked or
 * range selection starts. It returns the picked name, the input unchanged, or an empty string
 * after a handler fails.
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
    public class ExcelLinkedCellAddressEditor : UITypeEditor
    {
        /// <summary>
        /// Cached from the provider; the drop-down handlers use it to close the drop-down.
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
                    // The current address, which is also passed as the starting range for
                    // interactive selection. A value that is not a string makes the cast throw;
                    // the error is logged and the input is returned.
                    string range = (string)value;

                    List<BaseControlModel> controls = new List<BaseControlModel>();
                    BaseControlModel control = null;
                    // A multi-selection in the property grid arrives as an array of models; all of
                    // them are collected so a range selection updates each one.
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

                    // An instance that is neither a model nor a model array, or an empty array,
                    // leaves nothing to edit.
                    if (controls.Count < 1)
                        return value;

                    // The first control supplies the document, and so the range names, for the
                    // whole selection.
                    control = controls[0];
                    if (control != null)
                    {
                        AutoResetEvent evt = new AutoResetEvent(false);
                        List<Collection.KeyValueItem> rangeValues = new List<Collection.KeyValueItem>();
                        Document document = control.Parent.Parent;
                        List<string> ranges = document.WorkBookView.ControlHost.getExcelRangeNames();
                        foreach (string item in ranges)
                        {
                            // "VS_Total" lowercases to "vs_total" and is kept; "Total_vs_" is
                            // dropped because the prefix must sit at index 0. Key and value are
                            // both the range name.
                            if (item.ToLower().IndexOf("vs_") == 0 || item.ToLower().IndexOf("vn_") == 0)
                                rangeValues.Add(new Collection.KeyValueItem(item, item));
                        }

                        ucPropertyComboList comboList = new ucPropertyComboList(rangeValues);
                        PropertyPanel propertyPanel = new PropertyPanel(comboList);
                        // When the drop-down closes without a choice, this releases the wait and
                        // the input value is returned unchanged.
                        propertyPanel.VisibleChanged += (s, e) =>
                        {
                            if (!propertyPanel.Visible)
                                evt.Set();
                        };

                        // Closes the drop-down, then starts range selection with the array or the
                        // single control as tag. The chosen range reaches the models through
                        // ExcelRangeSelect, not through value.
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
                                // Setting the captured value makes EditValue return the picked
                                // name once the wait ends.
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
                        // The event is auto-reset, so a Set raised before this wait is not lost
                        // and the wait returns at once.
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
        /// Tag is whatever was passed to getExcelRange. Each model, in an array or alone, that
        /// implements ILinkedCellSupport gets the new address and a border-style update on its own
        /// host. Other models are skipped, and failures are logged.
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
                        ILinkedCellSupport cellSupport = items[i] as ILinkedCellSupport;
                        if (cellSupport != null)
                        {
                            cellSupport.LinkedCell = newRange;
                            items[i].Parent.WorkBookView.ControlHost.SetBorderStyle(newRange);
                        }
                    }
                }
                else if (tag is BaseControlModel)
                {
                    ILinkedCellSupport cellSupport = tag as ILinkedCellSupport;
                    if (cellSupport != null)
                    {
                        cellSupport.LinkedCell = newRange;
                        (tag as BaseControlModel).Parent.WorkBookView.ControlHost.SetBorderStyle(newRange);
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
