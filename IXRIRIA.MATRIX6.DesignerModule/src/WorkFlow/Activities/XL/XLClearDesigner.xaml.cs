/*
 * Designer code for the clear activity: it sets a localized tooltip, lets the user pick a range
 * that is written into the activity's Address, and registers the designer, description and toolbox
 * icon for XLClear.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Activities.Presentation;

using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using Excel = Microsoft.Office.Interop.Excel;
using System.Activities.Presentation.Metadata;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    /// <summary>
    /// Interaction logic for XLClearDesigner.xaml
    /// </summary>
    public partial class XLClearDesigner
    {
        public XLClearDesigner()
        {
            InitializeComponent();
            ActivityHelper.SetToolTip(layoutRoot, LanguageManager.msgWFClear);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The property name "Address" must match XLClear.Address. Failures are logged and
                // not shown to the user.
                XLWorkFlowModel.GetAddressToModelItem(this.ModelItem, "Address", GetCellArgs.enGetAddressType.typeRange);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.W3WError, ex.ToString());
            }
            finally
            {

            }
        }

        /// <summary>
        /// Registers the designer, description and toolbox bitmap of the XLClear activity.
        /// </summary>
        public static void RegisterMetadata(AttributeTableBuilder builder)
        {
            // XLClear carries no Designer attribute of its own, so this metadata entry is what
            // attaches XLClearDesigner. The bitmap is looked up as a resource alongside the
            // XLClear type.
            builder.AddCustomAttributes(typeof(XLClear), new DesignerAttribute(typeof(XLClearDesigner)), new DescriptionAttribute(LanguageManager.ActClear),
                    new ToolboxBitmapAttribute(typeof(XLClear), "clear.png"));
        }
    }
}
