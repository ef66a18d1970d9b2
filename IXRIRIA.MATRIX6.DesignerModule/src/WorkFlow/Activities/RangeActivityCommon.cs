/*
 * Shows, hides or toggles the whole rows of an Excel range that the shared xlObj resolves for an
 * activity.
 */
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;
using System.Activities;
using System.Windows;
using System.Windows.Controls;

using System.Activities.Validation;
using System.Xml.Schema;
using Microsoft.Office.Interop.Excel;
using System.Activities.Presentation.Model;
using Range = Microsoft.Office.Interop.Excel.Range;
using System.Windows.Forms;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class RangeActivityCommon
    {
        #region Show Hide

        /// <summary>
        /// Hide sets EntireRow.Hidden to true and Show sets it to false; Toggle or any other value
        /// flips the current state. When getRange returns null, nothing changes. The returned
        /// string is empty on every path, so callers get no error text from it.
        /// </summary>
        public string doShowHideActivity(enValueType valueType, string range, enShowHide showHide, string activityName)
        {
            ExceMessage = "";
            string strErrorMessage = "";

            Range rng = xlObj.getRange(valueType, range, activityName);

            if (rng != null)
            {
                if (showHide == enShowHide.Hide)
                    rng.EntireRow.Hidden = true;
                else if (showHide == enShowHide.Show)
                    rng.EntireRow.Hidden = false;
                else
                    rng.EntireRow.Hidden = !rng.EntireRow.Hidden;

            }
            return strErrorMessage;
        }

       
        #endregion

    }
}
