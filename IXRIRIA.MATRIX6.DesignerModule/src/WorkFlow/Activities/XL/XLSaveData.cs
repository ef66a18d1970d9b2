/*
 * Asks the host, through the model's dynamic XAPI object, to save the data of one named plan. It
 * shows a message box with the outcome and stores the boolean outcome in Result. PlanName is a
 * plain string set in the designer, not a workflow argument, so it does not change at run time.
 * CacheMetadata flags an empty name as a validation error, and Execute skips the save call for it.
 * DiagramText shows the plan name beside the action label.
 */
using System;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Metadata;
using System.ComponentModel;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    #region XLSaveData Activity

    /// <summary>
    /// Represents an activity that saves the data of the specified plans in i-MATRIX
    /// </summary>
    [Designer(typeof(XLSaveDataDesigner))]
    public sealed class XLSaveData : XLActivityBase<object>
    {
        /// <summary>
        /// Gets or sets the name of the plan whose data is being stored.
        /// </summary>
        /// <remarks>
        /// It can accept string argument.
        /// </remarks>
        public string PlanName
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
                    // With the default display name the plan name follows on one line. Otherwise
                    // the default label and the plan name go on a second line.
                    if (String.Compare(this.DisplayName, LanguageManager.ActSaveData) == 0)
                    {
                        if (!String.IsNullOrEmpty(PlanName)) outStr += String.Format(" {0}", PlanName);
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(PlanName)) outStr += String.Format("\n{0} {1}", LanguageManager.ActSaveData, PlanName);
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.W3WError, ex.ToString());
                }
                return outStr;
            }
        }

        /// <summary>
        /// Initializes a new instance of the XLSaveData class.
        /// </summary>
        public XLSaveData()
        {
            this.DisplayName = LanguageManager.ActSaveData;
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            // An empty name only raises a design-time validation error; Execute still runs and
            // treats it as a failure.
            if (string.IsNullOrEmpty(PlanName))
            {
                metadata.AddValidationError(LanguageManager.ValidXLSaveData);
            }
        }

        protected override void Execute(NativeActivityContext context)
        {
            try
            {
                //Get the argument from the xaml.
                GetArguments(context);

                // Members of xapi are bound at run time, so a missing member or a non-bool return
                // from ExecuteAction throws here and is logged by the inner catch.
                dynamic xapi = _wfmodel.XAPI;

                try
                {
                    bool result = false;
                    if (!String.IsNullOrEmpty(PlanName))
                    {
                        result = xapi.ExecuteAction("SaveData", PlanName);
                    }

                    // With an empty PlanName, result stays false, so the error box shows whatever
                    // LastErrorMessage already holds.
                    if (result)
                    {
                        xapi.MessageBox("Success " + xapi.ResponseData, 0, "i-MATRIX");
                    }
                    else
                    {
                        xapi.MessageBox("Error " + xapi.LastErrorMessage, 0, "i-MATRIX");
                    }

                    Result.Set(context, result);

                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.W3WError, ex.ToString());
                }
                finally
                {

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
