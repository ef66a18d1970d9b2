/*
 * Workflow activity that copies the From range to the To range using the chosen paste-special
 * options, plus its designer. Execute saves ScreenUpdating and EnableEvents and switches them off.
 * It then copies the source once and runs one PasteSpecial on the target for each enabled option.
 * Finally it reactivates the original sheet and restores both settings in the finally block.
 * Errors are logged and swallowed, and the bool Result is not set here. Each designer button
 * passes its Tag as the property name to XLWorkFlowModel.GetAddressToModelItem.
 */
using System;
using System.Linq;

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
    #region XLCopyPaste
    [Designer(typeof(XLCopyPasteDesigner))]
    public sealed class XLCopyPaste : XLActivityBase<bool>
    {
        #region public member


        // Define an activity input argument of type string
        public InArgument<string> From { get; set; }
        /// <summary>
        /// From and To hold address strings that are resolved through ExcelApp.Range at run time.
        /// </summary>
        public InArgument<string> To { get; set; }
        public bool CopyValue { get; set; }
        public bool CopyFormula { get; set; }
        public bool CopyFormat { get; set; }
        public bool CopyMemo { get; set; }
        public bool CopyValidation { get; set; }
        public bool CopyColumnWidth { get; set; }
        /// <summary>
        /// CopyTranspose and SkipBlank are only passed to the values paste; the other paste types
        /// ignore them.
        /// </summary>
        public bool CopyTranspose { get; set; }
        public bool SkipBlank { get; set; }


        #endregion


        public XLCopyPaste()
            : base()
        {
            // Values are copied by default; every other option starts out false.
            CopyValue = true;

            DisplayName = LanguageManager.ActCopyPaste;
        }

        // The Execute method is invoked when the Activity runs.
        protected override void Execute(NativeActivityContext context)
        {
            bool bOldScreenUpdating;
            bool bOldEnableEvents;

            // These reads happen before the try block, so a null ExcelApp makes Execute throw
            // without the error being logged.
            bOldScreenUpdating = XLWorkFlowModel.ExcelApp.ScreenUpdating;
            bOldEnableEvents = XLWorkFlowModel.ExcelApp.EnableEvents;


            try
            {
                // Only sets _wfmodel; the Excel work below goes through the static
                // XLWorkFlowModel.ExcelApp.
                GetArguments(context);


                // Kept so the user is returned to this sheet after the paste has switched sheets.
                Microsoft.Office.Interop.Excel.Worksheet Wks = (Microsoft.Office.Interop.Excel.Worksheet)XLWorkFlowModel.ExcelApp.ActiveSheet;

                XLWorkFlowModel.ExcelApp.ScreenUpdating = false;
                XLWorkFlowModel.ExcelApp.EnableEvents = false;

                string FromAddress = From.Get<string>(context);
                // An address without a sheet name is resolved against the active sheet.
                Microsoft.Office.Interop.Excel.Range FromRange = XLWorkFlowModel.ExcelApp.Range[FromAddress];

                string ToAddress = To.Get<string>(context);
                Microsoft.Office.Interop.Excel.Range ToRange = XLWorkFlowModel.ExcelApp.Range[ToAddress];



                FromRange.Copy();
                // Each enabled option pastes the same clipboard content again. For example, with
                // CopyValue and CopyFormat set, values are pasted first and formats second.
                if (CopyValue) ToRange.PasteSpecial(Microsoft.Office.Interop.Excel.XlPasteType.xlPasteValues, Microsoft.Office.Interop.Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, SkipBlank, CopyTranspose);
                if (CopyFormula) ToRange.PasteSpecial(Microsoft.Office.Interop.Excel.XlPasteType.xlPasteFormulas);
                if (CopyFormat) ToRange.PasteSpecial(Microsoft.Office.Interop.Excel.XlPasteType.xlPasteFormats);
                if (CopyMemo) ToRange.PasteSpecial(Microsoft.Office.Interop.Excel.XlPasteType.xlPasteComments);
                if (CopyValidation) ToRange.PasteSpecial(Microsoft.Office.Interop.Excel.XlPasteType.xlPasteValidation);
                if (CopyColumnWidth) ToRange.PasteSpecial(Microsoft.Office.Interop.Excel.XlPasteType.xlPasteColumnWidths);

                // Selecting A1 on the target sheet replaces the selection left by the paste. The
                // activations then step back through the source sheet and end on the sheet that
                // was originally active.
                ToRange.Worksheet.Activate();
                ToRange.Worksheet.Range["A1"].Select();
                FromRange.Worksheet.Activate();


                Wks.Activate();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                // Runs in finally so Excel's event and screen settings come back even when the
                // copy fails.
                XLWorkFlowModel.ExcelApp.EnableEvents = bOldEnableEvents;
                XLWorkFlowModel.ExcelApp.ScreenUpdating = bOldScreenUpdating;
            }
        }


 
    }
    #endregion XLCopyPaste

    #region XlCopyPasteDesigner
    public partial class XLCopyPasteDesigner:ActivityDesigner
    {
        public XLCopyPasteDesigner()
        {
            InitializeComponent();
            ActivityHelper.SetToolTip(layoutRoot, LanguageManager.msgWFCopyPaste);
        }
 

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = sender as System.Windows.Controls.Button;
            // The button's Tag names the activity property that should receive the picked address.
            GetAddress((string)btn.Tag);
        }

        /// <summary>
        /// セル選択したアドレスを取得する処理
        /// </summary>
        /// <param name="attribute">attribute的なもの</param>
        /// <returns></returns>
        public string GetAddress(string attribute)
        {
            // The picked address is written into the ModelItem property named by attribute; the
            // string returned here stays empty.
            string GetAddress = "";
            try
            {
                XLWorkFlowModel.GetAddressToModelItem(ModelItem, attribute, DesignerModule.ActionPlan.GetCellArgs.enGetAddressType.typeRange);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
            }
            return GetAddress;
        }
    }
    #endregion XLCopyPasteDesigner


}
