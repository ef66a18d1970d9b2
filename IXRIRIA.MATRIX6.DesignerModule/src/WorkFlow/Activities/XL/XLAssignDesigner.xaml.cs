/*
 * Code-behind for the assign step's designer. A button click asks the workflow model to pick a
 * range address and store it in the step's To argument through the designer's model item. Any
 * error is logged rather than shown.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    using IXRIRIA.MATRIX.MultiLanguagePack;
    using IXRIRIA.ZENRELIO.Core.Data;
    using IXRIRIA.ZENRELIO.Core.Util;
    using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
    using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities;
    using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
    using IXRIRIA.MATRIX6.WorkFlowCore;
    using Microsoft.Office.Interop.Excel;
    using System;
    using System.Activities;
    using System.Activities.Expressions;
    using System.Activities.Presentation.Metadata;
    using System.Activities.Presentation.Model;
    using System.Activities.Presentation.PropertyEditing;
    using System.Activities.Presentation.View;
    using System.Activities.XamlIntegration;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    public partial class XLAssignDesigner 
    {
        public XLAssignDesigner()
        { 
            // Builds the controls declared in the paired XAML, so it must run before any handler
            // can fire.
            InitializeComponent();
           
        }

        /// <summary>
        /// The picked address is written to the To property of this activity's model item as a
        /// range address.
        /// </summary>
        void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The property name must match the activity's To property exactly; the range type
                // asks for an address rather than a single value.
                XLWorkFlowModel.GetAddressToModelItem(this.ModelItem, "To", GetCellArgs.enGetAddressType.typeRange);                
            }
            catch (Exception ex)
            {
                // Exceptions are logged under the designer module's category and not rethrown, so
                // a failed pick does not escape the click handler.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            } 
        }

        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }
    }
}
