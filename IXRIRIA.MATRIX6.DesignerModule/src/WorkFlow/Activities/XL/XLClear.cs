/*
 * Clears cells in the model's Excel application. It clears either exactly the given address or
 * from that address down and right to the edge of its current region. The designer fills Address,
 * whose getter and setter pass through base-class sync helpers together with a cached Range. At
 * run time Execute reads the evaluated address, resolves it with get_Range and calls Clear.
 * DiagramText builds the canvas label from the display name and the address expression.
 */
using System;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Metadata;
using System.ComponentModel;

using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using ExcelApp = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
   #region XLClear Activity

    /// <summary>
    /// Represents an activity that clears the specified cells.
    /// </summary>
    public sealed class XLClear : XLActivityBase<bool>
    {
        InArgument<string> _address;
        private ExcelApp::Range _rng;

        public InArgument<string> Address
        {
            get
            {
                // Reads call SyncArgumentFromObject with the cached range before returning the
                // argument, and writes call SyncObjectFromArgument, so _address and _rng are
                // always handled together.
                SyncArgumentFromObject(ref _address, _rng);
                return _address;
            }
            set
            {
                _address = value;
                SyncObjectFromArgument(ref _rng, _address);
            }
        }

        public Boolean ExpandCurrentRegion
        {
            get;
            set;
        }

        public override string DiagramText
        {
            get
            {
                String outStr = this.DisplayName;
                try
                {
                    String paraValue = Address.Expression.ToString();
                    // Under the default label the address follows on the same line. After a
                    // rename, a second line holds the default label and the address, for example
                    // "Reset\nClear A1:B2". If Address or its expression is null, the exception is
                    // logged and only the display name is returned.
                    if (String.Compare(this.DisplayName, LanguageManager.ActClear) == 0)
                    {
                        if (!String.IsNullOrEmpty(paraValue)) outStr += String.Format(" {0}", paraValue);
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(paraValue)) outStr += String.Format("\n{0} {1}", LanguageManager.ActClear, paraValue);
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.W3WError, ex.ToString());
                }
                return outStr;
            }
        }

        public XLClear()
        {
            this.DisplayName = LanguageManager.ActClear;
            ExpandCurrentRegion = false;
        }

        protected override void Execute(NativeActivityContext context)
        {
            try
            {
                //Get the argument from the xaml.
                GetArguments(context);

                string rngStr = this.Address.Get(context);
                ExcelApp::Range rng = XLWorkFlowModel.ExcelApp.get_Range(rngStr, Type.Missing);

                if (ExpandCurrentRegion)
                {
                    ExcelApp::Range cr = rng.CurrentRegion;

                    // h and w count rows and columns from the start cell to the far edge of the
                    // region. A region of 10 rows starting at row 2 with Address on row 5 gives 10
                    // - (5 - 2) = 7, so rows 5 to 11 are cleared. Resize anchors on the top-left
                    // cell of rng.
                    long h = cr.Rows.Count - (rng.Row -cr.Row);
                    long w = cr.Columns.Count - (rng.Column - cr.Column);

                    //Clear the range from the start cell to the end of its current region.
                    rng.Resize[h, w].Clear();
                }
                else
                {
                    //Clear the specified range.
                    rng.Clear();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.W3WError, ex.ToString());
            }
        }
    }

#endregion

}
