/*
 * Provides a modal property-grid editor that opens ImageSelector for the document owning the
 * selected control models and returns the chosen image's save name. It accepts one model or an
 * array of them and takes the document from the first model's Parent.Parent. After OK, it resizes
 * every selected model to the picked image's pixel size before returning. Cancel, a missing editor
 * service or a missing document return the original value, and any exception returns null.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Windows;
using MCV.Model;

namespace MCV.Model.Converter
{
    public class ImageSourceEditor : UITypeEditor
    {
        /// <summary>
        /// Only checked for null here; this editor shows its dialog with ShowDialog rather than
        /// through the service.
        /// </summary>
        private IWindowsFormsEditorService service;
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            try
            {
                if(provider != null) service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (service != null)
                {
                    Document doc = null;
                    List<BaseControlModel> slist = new List<BaseControlModel>();

                    // With several models selected, all are collected for resizing, and the
                    // document comes from the first; an empty array leaves doc null.
                    if (context.Instance is BaseControlModel[])
                    {
                        BaseControlModel[] clist = context.Instance as BaseControlModel[];
                        if (clist != null && clist.Length > 0)
                        {
                            foreach (BaseControlModel c in clist)
                            {
                                slist.Add(c);
                            }
                            doc = clist[0].Parent.Parent;
                        }
                    }
                    else if (context.Instance is BaseControlModel)
                    {
                        BaseControlModel control = context.Instance as BaseControlModel;
                        if (control != null)
                        {
                            slist.Add(control);
                            doc = control.Parent.Parent;
                        }
                    }

                    if (doc != null)
                    {
                        String editorLastValue = (String)value;

                        ImageSelector imageSelector = new ImageSelector(doc);
                        // Passing the property window handle lets Window_ContentRendered make it
                        // the dialog's native owner.
                        imageSelector.OwnerHandle = doc.PropertyWindowHandle;

                        if (imageSelector.ShowDialog() == true)
                        {
                            Size imageSize = imageSelector.ImageSize;
                            // A zero width means no image was previewed, so model sizes stay as
                            // they are; a 320x240 image sets every selected model to width 320 and
                            // height 240.
                            if (imageSize.Width > 0)
                            {
                                foreach (BaseControlModel control in slist)
                                {
                                    control.setWidth(imageSize.Width);
                                    control.setHeight(imageSize.Height);
                                }
                            }

                            // Returns the selected row's SAVE_NAME, which becomes the edited
                            // property value.
                            return imageSelector.SelectedImage;
                        }
                    }

                }
                return value;
            }
            catch
            {
                // Any exception, including one from the dialog, returns null instead of the
                // original value.
                return null;
            }
        }
    }
}
