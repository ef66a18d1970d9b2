/*
 * Workflow activity that reads the value at Address from Excel and returns it as its string
 * Result, plus a designer whose button fills Address by picking cells in Excel. Failures are
 * logged and leave Result unset.
 */
using System;

using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Metadata;
using System.ComponentModel;
using System.Drawing.Design;
using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using System.Windows.Controls.Primitives;

using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Activities.Presentation.Model;
using System.Xaml;
using System.Windows.Markup;
using System.ComponentModel.Design;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
     #region XLRange

    [Designer(typeof(XLRangeDesigner))]
    public sealed class XLRange : XLActivityBase<string>
    {
        #region public member
        /// <summary>
        /// 読み取りを行うアドレスを指定します。A1スタイル記法になります。
        /// </summary>
        public InArgument<string> Address { get; set; }

        #endregion
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public XLRange()
            : base()
        {
            DisplayName = LanguageManager.ActRange;
        }

        protected override void Execute(NativeActivityContext context)
        {
            
            try
            {
                GetArguments(context);
                string AddressResult = Address.Get<string>(context);

                // Resolved through the static ExcelApp; an address without a sheet name refers to
                // the active sheet.
                Microsoft.Office.Interop.Excel.Range rng = XLWorkFlowModel.ExcelApp.Range[AddressResult];
                // A single cell holding 42 gives "42". An empty cell gives null, so ToString
                // throws and the error is logged. A multi-cell range gives an object[,] array,
                // whose ToString is the array type name.
                object ResultValue = rng.Value;
                context.SetValue(Result, ResultValue.ToString());
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
    }
    #endregion XLRange

    #region XlRangeDesigner
    public partial class XLRangeDesigner : ActivityDesigner
    {
        public XLRangeDesigner()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Writes the picked range's address into the activity's Address property through
                // its ModelItem.
                XLWorkFlowModel.GetAddressToModelItem(ModelItem, "Address", DesignerModule.ActionPlan.GetCellArgs.enGetAddressType.typeRange);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
    }
    #endregion XLRangeDesigner
}
