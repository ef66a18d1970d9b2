/*
 * Keeps the dataset names stored in refresh steps in line with dataset renames, and adds a few
 * small helpers for keys and dialog events. UpdateWorkflowDatasetName matches the old and new
 * dataset lists by Code. For each dataset whose Name changed, it rewrites the name strings held by
 * refresh steps. Those steps come from the active book's workflows when workflow mode is on, and
 * from its action list when it is off. The name strings are lists joined by ',' and '@', and the
 * rewrite keeps each separator in its place.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using AddinExpress.MSO;
using iCANVAS.Dialog;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Cache;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities;
using IXRIRIA.MATRIX6.ExcelModule.UI;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;
using IXRIRIA.MATRIX6.DesignerModule.Properties;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Windows.Threading;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// Both lists must be non-null, or the refresh steps are gathered but nothing is rewritten.
        /// Renames are applied one dataset at a time to the current strings, so a later rename sees
        /// the results of earlier ones.
        /// </summary>
        public void UpdateWorkflowDatasetName(ObservableCollection<SimpleDatasetModel.SimpleDataset> beforeDataSet, ObservableCollection<SimpleDatasetModel.SimpleDataset> dataSet)
        {
            try
            {
                if (Property.UseWorkFlow)
                {
                    // Workflow mode takes every RefreshData activity found among the inner
                    // activities of all of the book's flows.
                    List<System.Activities.ActivityBuilder> lstwf = this.Activebook.ActionModel.GetAllFlow();
                    List<RefreshData> wfActs = new List<RefreshData>();
                    foreach (System.Activities.ActivityBuilder actFlow in lstwf)
                    {
                        var dacts = actFlow.Implementation.GetInnerActivities().OfType<RefreshData>();
                        foreach (var dact in dacts)
                        {
                            if (dact != null)
                            {
                                var railact = dact as RefreshData;
                                if (railact != null)
                                {
                                    wfActs.Add(railact);
                                }
                            }
                        }
                    }
                    if (beforeDataSet != null && dataSet != null)
                    {

                        foreach (var ds in dataSet)
                        {

                            // A dataset with no old entry for its Code is new and is skipped.
                            // SingleOrDefault throws if the old list holds the same Code twice;
                            // the catch then ends the whole update, and rewrites already made stay
                            // in place.
                            var before = beforeDataSet.SingleOrDefault(x => x.Code == ds.Code);
                            if (before != null)
                            {
                                if (before.Name != ds.Name)
                                {
                                    foreach (RefreshData wfAct in wfActs)
                                    {
                                        string beforevalue = wfAct.GetDataSetString();
                                        if (!string.IsNullOrEmpty(beforevalue))
                                        {
                                            // For example, "A,B@C" with B renamed to X splits into
                                            // ["A","B","C"] with separators [',','@']. The loop
                                            // builds "A," then "X@", then "C", giving "A,X@C".
                                            string[] arrName = beforevalue.Split(new char[] { ',', '@' });
                                            List<char> Type = new List<char>();
                                            // Separators are collected only when the split gives
                                            // more than one piece. Type[i] is the separator that
                                            // followed arrName[i] in the original string.
                                            if (arrName.Length > 1)
                                            {
                                                foreach (char ch in beforevalue)
                                                {
                                                    if (ch == ',' || ch == '@') Type.Add(ch);
                                                }
                                            }
                                            int i = 0;
                                            string Value = "";
                                            for (int j = 0; j < arrName.Length; j++)
                                            {
                                                // Only whole, exactly equal pieces are replaced, so
                                                // renaming "Sales" leaves a piece "Sales2"
                                                // unchanged.
                                                if (arrName[j] == before.Name)
                                                {
                                                    arrName[j] = ds.Name;
                                                }
                                                // The last piece has no separator after it, because
                                                // Type holds one entry fewer than arrName, so it is
                                                // appended bare.
                                                if (Type.Count > 0 && Type.Count > i)
                                                {
                                                    Value += arrName[j] + Type[i].ToString();
                                                    i++;
                                                }
                                                else
                                                    Value += arrName[j];
                                            }
                                            // TrimEnd removes any trailing separators. For
                                            // example, "A,B," is rebuilt as "A,B," and stored as
                                            // "A,B". Every non-empty string is rebuilt and stored
                                            // this way whenever some dataset is renamed, even if
                                            // it did not contain the old name.
                                            wfAct.SetDataSetString(Value.TrimEnd(new char[] { ',', '@' }));
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without workflow mode, the steps are the RefreshAction items in the action
                    // list. RefreshSheetAction entries are flattened into their contained
                    // RefreshAction items, so sheet-level refreshes get renamed too.
                    List<ActionItem> Actions = this.Activebook.ActionModel.GetAllActions();
                    List<RefreshAction> railacts = new List<RefreshAction>();
                    foreach (ActionItem act in Actions)
                    {
                        if (act is RefreshAction)
                            railacts.Add(act as RefreshAction);
                        else if (act is RefreshSheetAction)
                        {
                            RefreshSheetAction rsh = act as RefreshSheetAction;
                            foreach (RefreshAction rct in rsh.Items.Values)
                            {
                                railacts.Add(rct);
                            }
                        }
                    }
                    if (beforeDataSet != null && dataSet != null)
                    {

                        foreach (var ds in dataSet)
                        {

                            var before = beforeDataSet.SingleOrDefault(x => x.Code == ds.Code);


                            if (before != null)
                            {
                                if (before.Name != ds.Name)
                                {
                                    foreach (RefreshAction railact in railacts)
                                    {
                                        // The name list here is the DataSets property, and it goes
                                        // through the same split, replace and rejoin steps as the
                                        // workflow branch.
                                        string beforevalue = railact.DataSets;
                                        if (!string.IsNullOrEmpty(beforevalue))
                                        {
                                            string[] arrName = beforevalue.Split(new char[] { ',', '@' });
                                            List<char> Type = new List<char>();
                                            if (arrName.Length > 1)
                                            {
                                                foreach (char ch in beforevalue)
                                                {
                                                    if (ch == ',' || ch == '@') Type.Add(ch);
                                                }
                                            }
                                            int i = 0;
                                            string Value = "";
                                            for (int j = 0; j < arrName.Length; j++)
                                            {
                                                if (arrName[j] == before.Name)
                                                {
                                                    arrName[j] = ds.Name;
                                                }
                                                if (Type.Count > 0 && Type.Count > i)
                                                {
                                                    Value += arrName[j] + Type[i].ToString();
                                                    i++;
                                                }
                                                else
                                                    Value += arrName[j];
                                            }
                                            railact.DataSets = Value.TrimEnd(new char[] { ',', '@' });
                                        }
                                    }

                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures are written to the trace log at ERROR level and not rethrown, so a
                // caller never sees an exception from this update.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public string GetUniqueKey(string prefix = "")
        {
            // The key is the prefix followed by a GUID with its hyphens removed and letters
            // upper-cased. For example, prefix "DS" gives "DS" plus 32 hex characters.
            return prefix + Guid.NewGuid().ToString().Replace("-", "").ToUpper();
        }
        void _bindingHelper_OnCanceled(object s, EventArgs e)
        {
            // Cancelling the binding helper cancels this view model as well.
            this.Cancel();
        }
        void _wndDatasetList_OnClosed(object s, UIResultArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                this.ShowMessageBox(ex.Message, ex.Source, MessageBoxButton.OK);
            }
            finally
            {
                // Close is called and the field is cleared inside their own try. Any exception
                // from closing the window is swallowed, so the closed handler itself never throws.
                try
                {
                    // Closing the window and then setting _wndDatasetList to null drops the view
                    // model's reference to it.
                    _wndDatasetList.Close();
                    _wndDatasetList = null;
                }
                catch
                {
                }
            }
        }
    }
}
