/*
 * Refreshes a workbook's datasets through a RefreshAction and returns whether the refresh
 * succeeded. The dataset list is stored in the DataSets argument as a quoted Visual Basic string
 * literal. Entries are separated by commas, and '@' joins names inside an entry. GetDataSetString
 * strips the quotes and SetDataSetString adds them back, and the diagram text, rename and remove
 * helpers all go through these two. When the list is empty or IGrid mode is on, CheckDataSet
 * builds the list from the workbook's dataset references instead.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Collections.Generic;
using System.Activities.Presentation;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    /// <summary>
    /// 데이터셋 리프레시
    /// </summary>
    [Designer(typeof(RefreshDataDesigner))]
    public sealed class RefreshData : XLActivityBase<Object>
    {
        /// <summary>
        /// 데이터셋 리프레시 대상
        /// </summary>
        public InArgument<Object> DataSets { get; set;}

        /// <summary>
        /// 데이터셋 리프레시시 진행창 표시여부
        /// </summary>
        public Boolean UseProgress { get; set; }

        #region [# Property #]

        /// <summary>
        /// Shows the display name, with the dataset list on a second line when one is set. If
        /// reading the list throws, the error is logged and only the name is shown.
        /// </summary>
        public override string DiagramText
        {
            get
            {
                string text = DisplayName;
                try
                {
                    string dataset = GetDataSetString();
                    if (string.IsNullOrEmpty(dataset) == false)
                        text += string.Format("\n{0}", dataset);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                }
                return text;
            }
        }


        private Dictionary<string, string> dataSetDictionary = new Dictionary<string, string>();

        public Dictionary<string, string> DataSetDictionary
        {
            set { dataSetDictionary = value; }
            get { return dataSetDictionary; }
        }

        #endregion [# Property #]

        public RefreshData()
        {
            UseProgress = true;
            this.DisplayName = LanguageManager.ActRefreshData;
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
        }

        protected override void Execute(NativeActivityContext context)
        {
            Boolean result = false;
            string errMsg = string.Empty;
            try
            {
                GetArguments(context);

                // The argument is evaluated at run time here, while CheckDataSet reads the
                // expression text instead.
                string oDataSets = Convert.ToString(context.GetValue(DataSets));

                BookModel wb = InvokeHelper.GetPropertyValue(_wfmodel.XAPI, "ActiveBook") as BookModel;
                // In IGrid mode even a non-empty value is discarded, and CheckDataSet decides the
                // list.
                if (string.IsNullOrEmpty(oDataSets) || _wfmodel.Property.IsIGridMode)
                {
                    oDataSets = CheckDataSet(wb, _wfmodel.Property);
                }

                // RefreshAction reports completion through an event, so this wait blocks the
                // workflow thread until the callback has filled result and errMsg. An
                // AutoResetEvent stays signalled if the callback fires before WaitOne, so a
                // synchronous completion does not hang.
                System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
                RefreshAction refreshAction = new RefreshAction();
                refreshAction.DataSets = oDataSets;
                refreshAction.OnExecuteComplete += (s, e) =>
                {
                    if (string.IsNullOrEmpty(e.ErrorMessage) == false)
                    {
                        result = false;
                        errMsg = e.ErrorMessage;
                    }
                    else
                    {
                        result = true;
                    }
                    evt.Set();
                };
                refreshAction.Execute(_wfmodel.ViewModel, _wfmodel.Book, null);
                evt.WaitOne();

                this.Result.Set(context, result);

                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Trace, "Execute:{0}, Result:{1}", oDataSets, result);

                // An error reported by the callback becomes an exception here, which fails the
                // activity after Result has been set to false.
                if (string.IsNullOrEmpty(errMsg) == false)
                    throw new Exception(errMsg);
            }
            catch (Exception ex)
            {
                // The failure is logged with its full details, then rethrown as a new exception
                // carrying only the callback's message.
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString());
                throw new Exception(errMsg);
            }
        }

        /// <summary>
        /// Renames whole comma-separated entries, ignoring case. An entry joined by '@' is renamed
        /// part by part, so with "A,B@C" renaming "B" changes only the "B" part.
        /// </summary>
        public void RenameDataset(string oldName, string newName)
        {
            try
            {
                string dsname = GetDataSetString();
                if (string.IsNullOrEmpty(dsname) == false)
                {
                    List<string> lds = dsname.Split(',').ToList();
                    string newdsname = string.Empty;

                    for (int i = 0; i < lds.Count; i++)
                    {
                        string name = lds[i];
                        // Each part of an entry joined by '@' is compared on its own.
                        string[] parts = name.Split('@');
                        for (int j = 0; j < parts.Length; j++)
                        {
                            // Case is ignored, so renaming "b" to "D" turns "A,B@C" into "A,D@C".
                            if (string.Compare(parts[j], oldName, true) == 0)
                                parts[j] = newName;
                        }
                        lds[i] = string.Join("@", parts);
                    }

                    newdsname = string.Join(",", lds.ToArray());
                    // The list is written back as a new literal even when no entry matched.
                    SetDataSetString(newdsname);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Removes only the first comma entry that equals dsName exactly, case included. Removing
        /// "B" from "A,B,B" gives "A,B", but "A,B@C" is unchanged because "B@C" is a single entry.
        /// Removing the last entry stores an empty quoted literal.
        /// </summary>
        public void RemoveDataset(string dsName)
        {
            try
            {
                string dsname = GetDataSetString();
                if (string.IsNullOrEmpty(dsname) == false)
                {
                    List<string> lds = dsname.Split(',').ToList();
                    lds.Remove(dsName);
                  
                    string newdsname = string.Empty;

                    newdsname = string.Join(",", lds.ToArray());
                    SetDataSetString(newdsname);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Reads the expression text through dynamic and removes every double quote, so the literal
        /// "A,B" comes back as A,B. An expression without ExpressionText throws, and that is logged
        /// and yields an empty string.
        /// </summary>
        public string GetDataSetString()
        {
            string value = "";
            try
            {
                if (this.DataSets != null && this.DataSets.Expression != null)
                {

                    dynamic expr = this.DataSets.Expression;
                    value = expr.ExpressionText;

                    if (string.IsNullOrEmpty(value) == false)
                        value = value.Replace("\"", "");
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return value;
        }

        public void SetDataSetString(string value)
        {
            // Quoting makes the Visual Basic expression a string literal, so A,B evaluates back to
            // A,B in Execute. The whole argument is replaced rather than edited.
            string newdsnames = string.Format("\"{0}\"", value);

            DataSets = new InArgument<Object>() { Expression = new Microsoft.VisualBasic.Activities.VisualBasicValue<Object>(newdsnames) };
        }


        /// <summary>
        /// Returns true at once unless PRIVACY_OPTION is 1. Otherwise it returns false only when
        /// the privacy popup reports Faile, and any exception is logged and rethrown.
        /// </summary>
        public bool PrivacyCheck(BookModel wb, MatrixProperty property, BelveLiaViewModel vm)
        {
            try
            {
                if (property.PRIVACY_OPTION != 1)
                    return true;

                string dsnames = CheckDataSet(wb, property);

                var ds = wb.DataSets.GetDataSets(dsnames);
                // This split is on '@' only, so "A,B@C" yields "A,B" and "C", and empty pieces
                // from a leading, trailing or doubled '@' are dropped.
                var dsname = dsnames.Split(new string[] { "@" }, StringSplitOptions.RemoveEmptyEntries);
                DatasetCollection datasets = BookModel.GetDatasets(ds, dsname, wb, 0);

                // The RefreshAction is built only to run NotNullCheck with this property and view
                // model; no refresh runs here.
                var action = new RefreshAction();
                action.Property = property;
                action.ViewModel = vm;
                List<IXRIRIA.MATRIX6.DesignerModule.Model.DatasetModel> allow_list = action.NotNullCheck(wb, datasets);

                {
                    if (Views.PrivacyPopupWindow.ShowPrivacyPopupWindow(property, wb.Code, allow_list, wb.BookObject.Application.Hwnd)
                        == Views.PopupWindowResult.Faile)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// In IGrid mode, or when the configured list is empty, a non-null workbook supplies the
        /// name of each dataset reference that has a target address. A dataset referenced at
        /// several addresses therefore appears once per reference. Without a workbook the
        /// configured text is returned unchanged.
        /// </summary>
        private string CheckDataSet(BookModel wb, MatrixProperty property)
        {
            string dataSetList = GetDataSetString();

            if (string.IsNullOrEmpty(dataSetList) || property.IsIGridMode)
            {
                if (wb != null)
                {
                    List<string> list = new List<string>();

                    foreach (var dsrefs in wb.DatasetRefs.DatasetRefs.Values)
                    {
                        foreach (DatasetRef dsref in dsrefs)
                        {
                            if (string.IsNullOrEmpty(dsref.TargetAddress) == false)
                                list.Add(wb.DataSets.GetDataSet(dsref.DatasetCode).Name);
                        }
                    }

                    dataSetList = string.Join(",", list.ToArray());
                }
            }
            return dataSetList;
        }
    }
}
