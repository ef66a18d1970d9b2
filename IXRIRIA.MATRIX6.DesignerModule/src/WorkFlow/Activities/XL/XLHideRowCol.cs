/*
 * Hides, shows or toggles the whole rows or columns covered by the Excel address in the Address
 * argument. The address is resolved against the shared Excel application. It is widened to entire
 * rows when it already spans whole rows, and to entire columns otherwise. The Hidden flag is then
 * set according to ShowFlag.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    using IXRIRIA.MATRIX.MultiLanguagePack;
    using IXRIRIA.ZENRELIO.Core.Util;
    using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
    using Microsoft.Office.Interop.Excel;
    using System;
    using System.Activities;
    using System.Activities.Presentation.Metadata;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    [Designer(typeof(XLHideRowColDesigner))]
    public sealed class XLHideRowCol : XLActivityBase<bool>
    {
        public enShowHide ShowFlag { get; set; }
        public InArgument<string> Address { get; set; }
        public XLHideRowCol()
        {
            // Toggle is the default, so an activity whose flag is never changed flips the current
            // state.
            ShowFlag = enShowHide.Toggle;
            DisplayName = LanguageManager.ActHideRowCol;
        }

        protected override void Execute(NativeActivityContext context)
        {
            try
            {
                GetArguments(context);
                string sAddress = Address.Get(context);
                Range rngRowCol = XLWorkFlowModel.ExcelApp.Range[sAddress];
                // Only an address covering full rows, such as 3:5, equals its EntireRow address. A
                // cell like B5 does not, so its whole column B is used instead.
                if (rngRowCol.Address == rngRowCol.EntireRow.Address)
                {
                    rngRowCol = rngRowCol.EntireRow;
                }
                else
                {
                    rngRowCol = rngRowCol.EntireColumn;
                }

                bool lhide = true;
                if (this.ShowFlag == enShowHide.Toggle)
                {
                    
                        // Toggle inverts the Hidden state currently read from Excel.
                        lhide = !(bool)(rngRowCol.Hidden);
                 
                }
                else
                {
                    if (this.ShowFlag == enShowHide.Hide) lhide = true;
                    else if (this.ShowFlag == enShowHide.Show) lhide = false;
                }
                rngRowCol.Hidden = lhide;
                
            }
            catch (Exception ex)
            {
                // Errors are only logged and not rethrown, so a bad address does not stop the
                // workflow.
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }
}
