/*
 * Provides a drop-down property-grid editor for choosing a field. When the edited object is a
 * MetaFieldItemEntity that is not a formula field, EditValue opens a UIFieldSelector bound to that
 * entity's document. It then waits for the drop-down to close and returns the Id of the selected
 * field.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using IxriRia.Meta.Base;
using IxriRia.Meta.Doc;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Const;


namespace IxriRia.Meta.UserControl
{
    /// <summary>
    ///  类名：FieldSelector
    /// </summary>
    public class FieldSelector : UITypeEditor
    {
        public FieldSelector()
        {
        }

        public override bool IsDropDownResizable
        {
            get{return true;}
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // DropDown style makes the property grid show an arrow button that calls EditValue.
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc == null)
                return null;
            if (context.Instance is MetaFieldItemEntity)
            {
                MetaFieldItemEntity tempMetaField = context.Instance as MetaFieldItemEntity;
                if (tempMetaField != null)
                {
                    // Formula fields skip the selector and get an empty string back instead of the
                    // current value.
                    if (tempMetaField.FieldType == enMetaFieldType.FormulaField)
                        return "";
                    UIFieldSelector selector = new UIFieldSelector(BaseGlobal.getInstance());
                    selector.MetaFieldDocument = tempMetaField.Document;
                    selector.Field = tempMetaField;
                    selector.BindDocument();
                    // A node click closes the drop-down, which lets the blocking DropDownControl
                    // call below return.
                    selector.OnNodeMouseClicked += new EventHandler<EventArgs>((c, e) =>
                    {
                        edSvc.CloseDropDown();
                    });
                    // Blocks until the drop-down closes, whether by a node click or by the user
                    // dismissing it.
                    edSvc.DropDownControl(selector);

                    // When nothing was picked the incoming value is kept; null is returned only
                    // when no editor service is available.
                    if (selector.SelectedField != null)
                        return selector.SelectedField.Id;
                    else
                        return value;
                }
            }

            // Any other kind of edited object also yields an empty string.
            return "";
        }
    }
}
