/*
 * Reads the active Excel workbook's named cells as variables and uses them to fill in the filter
 * items of the active sheet's datasets, returning those items as JSON. It can also list the
 * variables as one delimited string, and it can check whether a worksheet exists.
 * GetMetaFilterItems drives the main path: it gathers filter and variable items from book-model
 * datasets and takes values from GetVariables. GetExtendVariable then picks the variable item each
 * filter refers to, and BindFormulaVariable substitutes values into those items' formulas. The
 * formulas are evaluated and the results are written back into the filters. GetVariables and
 * IsExistObject release the workbook and sheet COM objects they obtain, and every public method
 * logs exceptions instead of throwing them.
 */
namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text;
    using IXRIRIA.ZENRELIO.Core.Util;
    using IXRIRIA.MATRIX6.DesignerModule.Common;
    using IXRIRIA.MATRIX6.DesignerModule.Interface;
    using IXRIRIA.MATRIX6.DesignerModule.Model;
    using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
    using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
    using Excel = Microsoft.Office.Interop.Excel;
    using Newtonsoft.Json;

    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// Returns the filter items as a JSON array, or an empty string if any step throws, since
        /// result only changes at the final serialization.
        /// </summary>
        public string GetMetaFilterItems()
        {
            var result = "";

            List<MetaItemBase> source = new List<MetaItemBase>();
            BookModel active = this.Activebook;
            SheetModel activeSheet = this.ActiveSheet;

            try
            {
                var variableCollection = new MetaItemCollection();
                Dictionary<string, MetaItemBase> dictionary = new Dictionary<string, MetaItemBase>();

                // Only the datasets named by the active sheet's refresh action are examined.
                RefreshAction refreshAction = active.ActionModel.GetRefreshAction(activeSheet, false);
                DatasetCollection datasetCollection = active.DataSets.GetDataSets(refreshAction.DataSets);
                foreach (KeyValuePair<string, DatasetModel> current in datasetCollection)
                {
                    // Only datasets sourced from the book model contribute, and those without a
                    // MetaLayout are skipped.
                    if (current.Value.SourceType == enDataSourceType.BookModel)
                    {
                        if (current.Value.MetaLayout == null)
                            continue;

                        // For a Multi layout, the items of every view are merged into one list, so
                        // an item present in several views appears several times.
                        if (current.Value.MetaLayout.MetaViewType == enMetaViewType.Multi)
                        {
                            foreach (MetaLayoutArgs mv in current.Value.MetaLayout.Views)
                            {
                                foreach (MetaItemBase item in mv.AllFilterItems)
                                    source.Add(item.DeepClone());

                                foreach (MetaItemBase variable in mv.VariableItems)
                                    variableCollection.Add(variable.DeepClone(), false);
                            }
                        }
                        else
                        {
                            foreach (MetaItemBase item in current.Value.MetaLayout.AllFilterItems)
                                source.Add(item.DeepClone());

                            foreach (MetaItemBase variable in current.Value.MetaLayout.VariableItems)
                                variableCollection.Add(variable.DeepClone(), false);
                        }
                    }
                }
                // Keys are upper-cased Excel name strings and values are cell text, possibly
                // holding a "from;to" pair.
                var variables = this.GetVariables();
                // Variable의 수식을 계산
                foreach (MetaItemBase item in source)
                {
                    // Strips colons from the filter's variable name, so ":CODE" becomes "CODE".
                    // The lookups below are exact and case-sensitive against the upper-cased keys.
                    var name = item.VariableName.Replace(":", "");

                    // Range operators take their upper bound from a separate name with the suffix
                    // "_TO". For example, CODE_TO fills Value2 while CODE fills Value1.
                    if (item.Operator == enOperator.Between || item.Operator == enOperator.BetWeenWithout)
                    {
                        var to = name + "_TO";
                        if (variables.ContainsKey(to))
                            item.Value2 = variables[to];
                    }

                    if (variables.ContainsKey(name))
                        item.Value1 = variables[name];

                    // The dictionary keeps only the first item per VariableName, so a variable
                    // referenced by several filters is bound and evaluated once.
                    MetaItemBase valiableItem = this.GetExtendVariable(item, variableCollection, variables);
                    if (valiableItem != null)
                    {
                        if (!dictionary.ContainsKey(valiableItem.VariableName))
                            dictionary.Add(valiableItem.VariableName, valiableItem);
                    }
                }

                // Values must be substituted into the formulas before evaluation, because
                // CalculateFunctions only sees the formula text.
                this.BindFormulaVariable(dictionary, variables);

                // Variable내 Varialbe을 계산
                foreach (var item in dictionary)
                {
                    // Single quotes become double quotes before evaluation, and the evaluated text
                    // replaces the formula in place for the write-back loop below.
                    item.Value.Formula = SQLParsor.CalculateFunctions(item.Value.Formula.Replace("'", "\""));
                }

                // 계산된 수식을 적용
                foreach (var item in source)
                {
                    // Numeric filters keep the values read from the workbook; GetExtendVariable
                    // also ignores them.
                    if (item.Type == enMetaItemType.Numeric)
                        continue;

                    var formulaKey = "";
                    if (!String.IsNullOrEmpty(item.Value1))
                    {
                        // The key comes from the second part of a semicolon pair or from the whole
                        // value, minus "@". For example, "x;@RATE" and "@RATE" both give "RATE",
                        // and if RATE was evaluated, Value1 becomes its formula result.
                        var sp = item.Value1.Split(';');
                        if (1 < sp.Length)
                        {
                            formulaKey = sp[1].Replace("@", "");
                            if (dictionary.ContainsKey(formulaKey))
                            {
                                var formula = dictionary[formulaKey];
                                item.Value1 = formula.Formula;
                            }
                        }
                        else
                        {
                            formulaKey = item.Value1.Replace("@", "");
                        }

                        if (dictionary.ContainsKey(formulaKey))
                        {
                            var formula = dictionary[formulaKey];
                            item.Value1 = formula.Formula;
                        }
                    }
                }

                // The whole list is serialized, including items no variable matched.
                result = JsonConvert.SerializeObject(source);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Replaces every ":KEY" reference to a workbook variable inside each collected formula. A
        /// value such as "10;20" is treated as a pair: ":KEY_TO" becomes "20" and ":KEY" becomes
        /// "10". The "_TO" form is replaced first because ":KEY" is a prefix of it; in the other
        /// order ":KEY_TO" would turn into "10_TO".
        /// </summary>
        private void BindFormulaVariable(Dictionary<string, MetaItemBase> formulas, Dictionary<string, string> vars)
        {
            foreach (var formula in formulas)
            {
                foreach (var item in vars)
                {
                    string key = ":" + item.Key;
                    if (0 <= formula.Value.Formula.IndexOf(key))
                    {
                        var value = item.Value.Split(';');
                        if (1 < value.Length)
                        {
                            formula.Value.Formula = formula.Value.Formula.Replace(key + "_TO", value[1]);
                            formula.Value.Formula = formula.Value.Formula.Replace(key, value[0]);
                        }
                        else
                            formula.Value.Formula = formula.Value.Formula.Replace(key, item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first variable item whose VariableName occurs anywhere in the filter's
        /// Value1 or Value2 as a plain substring match. Returns null for numeric filters or when
        /// nothing matches, and null or empty values count as empty strings.
        /// </summary>
        private MetaItemBase GetExtendVariable(MetaItemBase filteritem, MetaItemCollection variables, 
                                               Dictionary<string, string> vars)
        {
            MetaItemBase result = null;

            if (filteritem.Type == enMetaItemType.Numeric)
                return result;

            foreach (MetaItemBase variable in variables)
            {
                var value1 = "";
                var value2 = "";

                if (!string.IsNullOrEmpty(filteritem.Value1))
                    value1 = filteritem.Value1;
                if (!string.IsNullOrEmpty(filteritem.Value2))
                    value2 = filteritem.Value2;

                // 계산대상 변수가 
                if (0 <= value1.IndexOf(variable.VariableName) || 0 <= value2.IndexOf(variable.VariableName))
                {
                    result = variable;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Collects the defined names that pass IsVariableName from the active sheet and the
        /// workbook, mapping each upper-cased name to its cell text.
        /// </summary>
        public Dictionary<string, string> GetVariables()
        {
            Excel.Workbook book = null;
            Excel.Worksheet sheet = null;

            Dictionary<string, string> variables = new Dictionary<string, string>();

            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, "GetVariables start");
                book = this.ExcelApp.ActiveWorkbook;
                // In shared-application mode, a workbook whose name lacks the cookie text yields
                // an empty dictionary; the finally block still releases it.
                if (this.Property.EnableShareApplication)
                {
                    if (book != null)
                    {
                        if (!book.Name.Contains(this.Property.Cookie.ToString()))
                            return variables;
                    }
                }
                // With no active workbook, the last open one is used, since Excel collections are
                // 1-based and Count indexes the last item. With none open, the indexer throws and
                // an empty dictionary is returned.
                if (book == null)
                {
                    book = (Excel.Workbook)this.ExcelApp.Workbooks[this.ExcelApp.Workbooks.Count];
                }
                if (book != null)
                {
                    string name = "";
                    sheet = (Excel.Worksheet)book.ActiveSheet;
                    if (sheet != null)
                    {
                        // Sheet-level names are read first, and later duplicates are skipped, so a
                        // sheet-level name hides a workbook-level name that upper-cases to the
                        // same text.
                        foreach (Excel.Name item in sheet.Names)
                        {
                            name = item.Name.ToUpper();
                            if (!MetaItemBase.IsVariableName(name))
                                continue;

                            Excel.Range range = item.RefersToRange;
                            if (!variables.ContainsKey(name))
                            {
                                // Convert.ToString turns a null Value2 from an empty cell into an
                                // empty string.
                                variables.Add(name, Convert.ToString(range.Value2));
                            }
                        }
                    }
                    foreach (Excel.Name item in book.Names)
                    {
                        name = item.Name.ToUpper();
                        if (!MetaItemBase.IsVariableName(name))
                            continue;
                        Excel.Range range = item.RefersToRange;
                        if (!variables.ContainsKey(name))
                        {
                            variables.Add(name, Convert.ToString(range.Value2));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Whatever was collected before the failure is still returned.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, ex.ToString());
            }
            finally
            {
                if (book != null)
                    Marshal.ReleaseComObject(book);
                if (sheet != null)
                    Marshal.ReleaseComObject(sheet);
            }


            return variables;
        }

        public string GetParamItems()
        {
            var result = new StringBuilder();
            Excel.Workbook book = null;
            Excel.Worksheet sheet = null;

            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, "GetParamItems start");
                var variables = GetVariables();
                if (0 < variables.Count)
                {
                    foreach (var item in variables)
                    {
                        if (0 < result.Length)
                            result.Append("<@c@>");
                        result.AppendFormat("{0}={1}", item.Key, item.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, ex.ToString());
            }
            finally
            {
                if (book != null)
                    Marshal.ReleaseComObject(book);
                if (sheet != null)
                    Marshal.ReleaseComObject(sheet);
            }
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, String.Format("GetParamItems end result [{0}]", result));

            return result.ToString();
        }

        /// <summary>
        /// Only worksheets are looked up by name; Pivot, Grid and any other type return false.
        /// </summary>
        public bool IsExistObject(string name, enObjectType objectType)
        {
            bool result = false;
            Excel.Sheets sheets = null;
            Excel.Workbook book = null;
            Excel.Worksheet sheet = null;

            try
            {
                book = this.ExcelApp.ActiveWorkbook;
                sheets = book.Worksheets;

                switch (objectType)
                {
                    case enObjectType.Sheet:
                        // Indexing Sheets with an unknown name throws instead of returning null,
                        // so a missing sheet ends in the catch block, which logs it and leaves
                        // result false.
                        sheet = (Excel.Worksheet)sheets[name];
                        if (sheet != null)
                            result = true;
                        break;
                    case enObjectType.Pivot:
                        break;
                    case enObjectType.Grid:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, String.Format("not found object {0} {1}", name, objectType.ToString()));
            }
            finally
            {
                // Releases the COM objects in the reverse of the order they were obtained,
                // skipping any that were never set.
                if (sheet != null)
                    Marshal.ReleaseComObject(sheet);
                if (sheets != null)
                    Marshal.ReleaseComObject(sheets);
                if (book != null)
                    Marshal.ReleaseComObject(book);
            }

            return result;
        }
    }
}
