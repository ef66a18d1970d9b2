/*
 * Provides a drop-down property editor that lets the user pick a data source for one control
 * model, hosting the WPF ucWinCommonDataSource control inside a resizable WinForms panel.
 * EditValue finds the document through control.Parent.Parent. It wires the hosted control's
 * cancel, clear and select events to close the drop-down and set the result. It then blocks, first
 * in the editor service and then on an AutoResetEvent, until the panel hides or a selection has
 * finished. The panel's mouse handlers let the user drag the right edge, bottom edge and
 * bottom-right corner. The last size is kept in a field so the next drop-down opens at that size.
 * A selection is applied to the control through setDataSource, and its name is returned.
 */
using MCV.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Integration;

namespace MCV.Model.Converter
{
    public class DataSourceEditor : UITypeEditor
    {
        /// <summary>
        /// Persists across EditValue calls on the same editor instance; Size.Empty means the user
        /// has not resized yet, so the panel keeps its initial height from the list.
        /// </summary>
        private Size LastDropDownSize = Size.Empty;
        private IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                // The service is stored in a field because the cancel, clear and select handlers
                // close the drop-down through it.
                if(provider != null)  service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (service != null)
                {
                    Document doc = null;
                    List<BaseControlModel> slist = new List<BaseControlModel>();

                    BaseControlModel control = null;
                    // For several selected models, the list is filled but the value is returned
                    // unchanged, so only a single instance is ever edited.
                    if (context.Instance is BaseControlModel[])
                    {
                        BaseControlModel[] clist = context.Instance as BaseControlModel[];
                        foreach (BaseControlModel c in clist)
                        {
                            slist.Add(c);
                        }

                        return value;
                    }
                    else if (context.Instance is BaseControlModel)
                    {
                        slist.Add(context.Instance as BaseControlModel);
                    }
                    // An instance that is neither a model nor a model array leaves the list empty,
                    // and the value is kept.
                    if (slist.Count < 1) return value;
                    control = slist[0];

                    if (control != null)
                    {
                        // The document is taken from two levels above the control model; if it is
                        // null, the value is returned unchanged.
                        doc = control.Parent.Parent;
                        
                        if (doc != null)
                        {
                            String editorLastValue = (String)value;
                            if (control is MCV.Model.IDataSourceSelector)
                            {
                                // Starts unsignalled; it is set when the panel hides and in the
                                // select handler's finally block. EditValue therefore waits for
                                // the select handler to finish writing result before returning it.
                                AutoResetEvent evt = new AutoResetEvent(false);
                                ucWinCommonDataSource lv = new ucWinCommonDataSource(doc, (control as MCV.Model.IDataSourceSelector).DataSourceSupprtType);
                                lv.OwnerHandle = doc.PropertyWindowHandle;
                                lv.SelectedDataSource = (control as MCV.Model.IDataSourceSelector)._DataSource;
                                
                                ElementHost Host = new ElementHost();
                                Host.Dock = DockStyle.Fill;
                                Host.Child = lv;

                                Panel p = new Panel();
                                p.Padding = new Padding(5);
                                p.Controls.Add(Host);
                                // Only the initial height is set here; a remembered size replaces
                                // it when the panel becomes visible.
                                p.Height = lv.ListHeight;

                                bool isResizeMode = false;
                                // Captured by the event lambdas; it starts as the current value,
                                // so cancelling or closing without a choice returns the value
                                // unchanged.
                                String result = (String)value;

                                p.VisibleChanged += (s, e) =>
                                {
                                    // Hiding the panel, however the drop-down was closed, releases
                                    // the WaitOne after DropDownControl.
                                    if (!p.Visible) evt.Set();
                                    else
                                    {
                                        int parentLeft = 0;

                                        // The host's Left is saved before the remembered size is
                                        // applied and restored afterwards (when it is nonzero), so
                                        // resizing does not move the host horizontally.
                                        parentLeft = p.Parent.Left;

                                        if (LastDropDownSize != Size.Empty)
                                            p.Size = LastDropDownSize;

                                        if (parentLeft != 0)
                                            p.Parent.Left = parentLeft;
                                    }
                                };
                                p.MouseLeave += (s,e) =>
                                {
                                    p.Cursor = Cursors.Arrow;
                                };
                                p.MouseDown += (s, e) =>
                                {
                                    // Resize mode starts only if MouseMove has already set a
                                    // resize cursor; MouseMove assigns only SizeNWSE, SizeWE and
                                    // SizeNS, never SizeNESW.
                                    if (p.Cursor == Cursors.SizeNESW
                                        || p.Cursor == Cursors.SizeNS
                                        || p.Cursor == Cursors.SizeNWSE
                                        || p.Cursor == Cursors.SizeWE)
                                    {
                                        isResizeMode = true;
                                    }
                                };

                                p.MouseMove += (s, e) =>
                                {
                                    if (!isResizeMode)
                                    {
                                        var point = e.Location;
                                        // td is a 6-pixel edge band. On a 300x200 panel, (297,100)
                                        // gives SizeWE, (297,197) gives SizeNWSE and (100,197)
                                        // gives SizeNS. Left and top edges, and the top-right and
                                        // bottom-left corners, fall into empty branches and keep
                                        // the arrow, so only the right, bottom and bottom-right
                                        // edges resize.
                                        var td = 6;
                                        var newCursor = Cursors.Arrow;

                                        if (point.X <= td && point.Y <= td) { }
                                        else if (point.X <= td && point.Y >= (p.Height - td)) { }
                                        else if (point.X <= td) { }
                                        else if (point.X >= (p.Width - td) && point.Y <= td) { }
                                        else if (point.X >= (p.Width - td) && point.Y >= (p.Height - td)) newCursor = Cursors.SizeNWSE;
                                        else if (point.X >= (p.Width - td)) newCursor = Cursors.SizeWE;
                                        else if (point.Y <= td) { }
                                        else if (point.Y >= (p.Height - td)) newCursor = Cursors.SizeNS;

                                        p.Cursor = newCursor;
                                    }
                                    else if(isResizeMode && e.Button == MouseButtons.Left)
                                    {
                                        // While dragging with the left button, the mouse position
                                        // relative to the panel becomes the new size; dragging the
                                        // right edge to X=350 makes Width 350.
                                        p.Parent.SuspendLayout();
                                        p.SuspendLayout();

                                        var left = p.Parent.Location;

                                        if (p.Cursor == Cursors.SizeNS) p.Height = e.Location.Y;
                                        else if (p.Cursor == Cursors.SizeWE) p.Width = e.Location.X;
                                        else if (p.Cursor == Cursors.SizeNWSE) p.Size = new Size(e.Location.X, e.Location.Y);

                                        // The host's horizontal position is put back after each
                                        // resize step so the drop-down grows in place.
                                        p.Parent.Left = left.X;
                                        // Saved after every drag step, so the next EditValue call
                                        // reopens at this size.
                                        LastDropDownSize = p.Size;

                                        p.ResumeLayout();
                                        p.Parent.ResumeLayout();
                                    }
                                };

                                p.MouseUp += (s, e) =>
                                {
                                    // Releasing any mouse button ends resize mode.
                                    isResizeMode = false;
                                };
                                
                                // Cancel only closes the drop-down; result keeps the original
                                // value, and the panel hiding releases the wait.
                                lv.OnCancel += (s, e) =>
                                {
                                    service.CloseDropDown();
                                };

                                // Clear returns an empty string; setDataSource is not called on
                                // this path.
                                lv.OnClear += (s, e) =>
                                {
                                    service.CloseDropDown();
                                    result = string.Empty;
                                };

                                // On selection, the data source is applied to the control, and its
                                // name becomes the result. A null selection keeps the original
                                // value. An exception from setDataSource yields an empty string.
                                // The finally block always signals the wait.
                                lv.OnSelectedDataSource += (s, e) =>
                                {
                                    try
                                    {
                                        service.CloseDropDown();
                                        (control as MCV.Model.IDataSourceSelector).setDataSource(lv.SelectedDataSource);

                                        if (lv.SelectedDataSource != null)
                                            result = lv.SelectedDataSource.Name;
                                    }
                                    catch (Exception)
                                    {
                                        result = string.Empty;
                                    }
                                    finally
                                    {
                                        evt.Set();
                                    }
                                };

                                // The event may be set twice, once on hide and once by the select
                                // handler; WaitOne needs only one signal.
                                service.DropDownControl(p);
                                evt.WaitOne();

                                return result;
                            }
                            
                        }
                    }
                }

                // Reached when there is no editor service or document, or when the control is not
                // an IDataSourceSelector.
                return value;
            }
            catch (Exception)
            {
                // Any exception returns null instead of the original value.
                return null;
            }
        }
    }
}
