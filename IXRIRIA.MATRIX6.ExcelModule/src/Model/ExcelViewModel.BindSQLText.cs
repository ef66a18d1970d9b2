/*
 * Fills the named parameters of an SQL text with values from design variables, workbook defined
 * names, metadata filter defaults and stored parameters, then returns the bound SQL. The method
 * parses the parameters and resolves each non-function one in turn. It calls itself when a value
 * is itself a parameter reference, or an SQL parameter that contains parameters. It splits
 * multi-value entries into from/to pairs or comma lists, then substitutes the values through
 * SQLParser.BindQueryParam. Function parameters are parsed again from the bound text, evaluated
 * and bound in a second pass. Required parameters left empty are collected during resolution and
 * reported as an MTXException only after all binding is done.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows;
using System.Windows.Forms;
using System.Web;
using System.Runtime.InteropServices;

using Microsoft.Office.Interop.Excel;

using IXRIRIA.MATRIX.QueryEditor.Helper.Parser;
using IXRIRIA.MATRIX.MultiLanguagePack;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Util;

using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;

using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Helper;



namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        #region [3.3 Public Methods(Normal Function)]

        /// <summary>
        /// Keys whose values are being bound by a nested BindSQLText call, compared
        /// case-insensitively. A key is added just before the recursive call and removed in a
        /// finally block. So a chain such as :A → :B → :A stops at the second :A instead of
        /// recursing without end.
        /// </summary>
        private readonly HashSet<string> _bindingParamKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// SQL에 Variable Binding
        /// </summary>
        /// <param name="sqlText"></param>
        /// <param name="bookObj"></param>
        /// <param name="metalayout"></param>
        /// <param name="checkNotNullValue"></param>
        /// <returns></returns>
        public string BindSQLText(
            string sqlText, Workbook bookObj, MetaLayoutArgs metalayout = null, bool checkNotNullValue = false, bool bCheckVariableNull = false, bool isNVarchar = false)
        {
            // checkNotNullValue turns on the required-cell check and the meta filter check.
            // bCheckVariableNull records parameters that have no workbook name. isNVarchar is
            // passed to every binding and every recursive call.
            string resultSQL = sqlText;
            Workbook book = bookObj;

            Names nms = null;
            // Parameters whose labels mark them as required but whose values are empty. They are
            // checked only after all binding, so the error names the first such parameter in parse
            // order.
            KeyValueCollection checkNotNull = new KeyValueCollection();
            bool bAllBinding = false;

            // Parameters with no workbook name, gathered only when bCheckVariableNull is set; they
            // are later appended to _parameters.
            KeyValueCollection varNullCheckColl = new KeyValueCollection();
            try
            {
                // Names is a COM object and is released in the outer finally block.
                nms = book.Names;

                Dictionary<string, QueryParamItem> paramDic = new Dictionary<string, QueryParamItem>();
                SQLParsor.DefaultParamType = (enQueryParamType)Property.DefaultVariableType;
                resultSQL = SQLParsor.removeQueryComment(sqlText);
                // The second argument is false here and true in the later pass, whose items are
                // evaluated as functions.
                KeyValueCollection parsedParams = SQLParsor.parseParameters(resultSQL, false);
                
                List<QueryParamItem> sortParams = new List<QueryParamItem>();
                List<QueryParamItem> NullCheckParams = new List<QueryParamItem>();
                // Every parsed item goes into both lists, duplicates included. paramDic keeps only
                // the first non-function item for each key, and the _TO pairing below writes into
                // that first item.
                foreach (QueryParamItem item in parsedParams)
                {
                    sortParams.Add(item);
                    NullCheckParams.Add(item);
                    if (!item.IsFunction())
                    {
                        if (!paramDic.ContainsKey(item.Key)) paramDic.Add(item.Key, item);
                    }
                }
                // Sorted with StringLengthCompare, so that resolution and later substitution
                // follow key length order rather than the order in the text.
                sortParams.Sort(QueryParamItem.StringLengthCompare);

                foreach (QueryParamItem param in sortParams)
                {
                    if (param.IsFunction())
                    {
                    }
                    else
                    {
                        // Keys that IsParamString rejects skip resolution but still reach the
                        // binding loop below with the value the parser gave them.
                        if (SQLParsor.IsParamString(param.Key) == false) continue;

                        //Design Variables 비교
                        try
                        {
                            // A design variable gives the starting value; a workbook name found
                            // later still overwrites it.
                            if (Property.Variables.ContainsKey(param.Key))
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, string.Format("GLOBAL Param Set {0} ===> {1}", param.Key, Property.Variables[param.Key].Value));
                                param.Value = Property.Variables[param.Key].Value;
                            }
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                        }

                        param.Value = SetChar(param.Value, false);

                        Name orgName = null;
                        try
                        {
                            string paramName = param.Key;
                            // Workbook names carry no leading colon, so ':REGION' is looked up as
                            // 'REGION'.
                            string chName = (param.Key[0] == ':') ? param.Key.Substring(1) : param.Key;
                            List<string> hashed;
                            try
                            {
                                // Metadata defaults are consulted only when neither the parser nor
                                // the design variables supplied a value.
                                if (string.IsNullOrEmpty(param.Value))
                                {
                                    if (metalayout != null)
                                    {
                                        foreach (MetaItemBase item in metalayout.FilterItems)
                                        {
                                            // The match is by substring, so chName 'AMT' also
                                            // matches a filter variable 'AMT_TO'. Each matching
                                            // check-box set filter is applied in turn, and the
                                            // last one wins.
                                            if (0 <= item.VariableName.IndexOf(chName))
                                            {
                                                if (item.PromptType == enPromptType.ValueListCheckBoxSet)
                                                {
                                                    if (string.IsNullOrEmpty(item.DefaultPromptValue) == false)
                                                    {
                                                        if (Property.SupportBlankValue) param.Value = SQLParsor.SplitDistinctValue(item.DefaultPromptValue, ";");
                                                        else
                                                        {
                                                            // Rebuilds the parsed values into a ';' list and
                                                            // backslash-escapes any ';' or ',' inside a value;
                                                            // for example, values 'a;b' and 'c' give 'a\;b;c'.
                                                            List<string> split_xxx = SQLParsor.ParseQueryValues(item.DefaultPromptValue);

                                                            string strv = "";
                                                            for (int i = 0; i < split_xxx.Count; i++)
                                                            {
                                                                string s = split_xxx[i];

                                                                if (0 < i) strv += ";";

                                                                if (0 <= s.IndexOf(';')) s = s.Replace(";", "\\;");
                                                                if (0 <= s.IndexOf(',')) s = s.Replace(",", "\\,");

                                                                strv += s;
                                                            }

                                                            param.Value = strv;

                                                            // Turns unescaped commas in the raw default into
                                                            // semicolons, while a placeholder keeps escaped
                                                            // commas as plain commas: 'A,B\,C' becomes 'A;B,C'.
                                                            param.Value = item.DefaultPromptValue.Replace("\\,", "<@c@>").Replace(",", ";").Replace("<@c@>", ",");

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex2)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex2.ToString());
                            }

                            try
                            {
                                // The Excel culture is set before the lookup. The name is tried
                                // first as Index and then as IndexLocal, and the stored
                                // _parameters value is used only if both attempts throw.
                                XLCultureHelper.SetXLCulture();
                                try
                                {
                                    orgName = nms.Item(chName, Type.Missing, Type.Missing);
                                }
                                catch (Exception) 
                                {
                                    try
                                    {
                                        orgName = nms.Item(Type.Missing, chName, Type.Missing);

                                    }
                                    catch (Exception)
                                    {
                                        if (_parameters.Count > 0)
                                        {
                                            param.Value = _parameters[param.Key].Value;
                                        }
                                    }
                                }
                                

                                if (orgName != null)
                                {
                                    
                                    Range rng = orgName.RefersToRange;
                                    // The cell value, read through GetRangeValue by the defined
                                    // name, overrides every earlier source.
                                    param.Value = GetRangeValue(orgName.Name);
                                    param.Value = SetChar(param.Value, false);

                                    if (checkNotNullValue)
                                    {
                                        try
                                        {
                                            Worksheet parentSheet = (Worksheet)rng.Parent;
                                            string description = "";
                                            // On a sheet named C1 the label is eight columns to
                                            // the left of the input cell. Elsewhere it is the cell
                                            // just to the left, skipped in column A or when it
                                            // holds an Excel error.
                                            if (parentSheet.Name == "C1")
                                            {
                                                description = Convert.ToString(rng.Offset[0, -8].Value);
                                            }
                                            else
                                            {
                                                if (1 < rng.Column)
                                                {
                                                    if (IsXLErr(rng.Offset[0, -1].Value) == false)
                                                    {
                                                        description = Convert.ToString(rng.Offset[0, -1].Value);
                                                    }
                                                }
                                            }
                                            param.Description = description;
                                            // A '*' in the label marks a required input. Removing
                                            // ';' first means a multi-select holding only empty
                                            // entries, such as ';;', counts as empty.
                                            if (description != null && 0 <= description.IndexOf("*"))
                                            {
                                                string s = param.Value.Replace(";", "");
                                                if (string.IsNullOrEmpty(s))
                                                {
                                                    checkNotNull.Add(param);
                                                }
                                            }
                                        }
                                        catch (MTXException ex3) 
                                        {
                                            // A validation MTXException passes through, while
                                            // other failures of the label lookup are only logged
                                            // at Debug level.
                                            throw ex3;
                                        }
                                        catch (Exception ex2)
                                        {
                                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, string.Format("check not null error {0}", ex2));
                                        }
                                    }
                                }
                                else
                                {
                                    // No workbook name exists for this parameter.
                                    if (bCheckVariableNull)
                                    {
                                        if (param.IsFunction() == false && param.IsAll == false)
                                        {
                                            varNullCheckColl.Add(param);
                                        }
                                    }
                                    else
                                    {
                                        if (varNullCheckColl.ContainsKey(param.Key))
                                        {
                                            if (!param.IsNumber && !string.IsNullOrEmpty(varNullCheckColl[param.Key].Value))
                                                param.Value = varNullCheckColl[param.Key].Value;
                                            else if (param.IsNumber) param.Value = varNullCheckColl[param.Key].Value;
                                        }
                                    }
                                }
                            }
                            catch (MTXException ex9)
                            {
                                throw ex9;
                            }
                            catch (Exception ex8)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex8.ToString());
                            }

                            try
                            {
                                // When the resolved value is itself a parameter reference, such as
                                // cell text 'REGION' or ':REGION', it is bound recursively as its
                                // own SQL text with both checks off. The result is then typed as
                                // an SQL parameter.
                                if (SQLParsor.IsParamString(param.Value))
                                {
                                    string s = param.Value;
                                    if (s[0] != ':') s = string.Format(":{0}", s);
                                    // The case-insensitive compare skips a value that names this
                                    // same parameter, and the _bindingParamKeys check stops
                                    // cycles.
                                    if (string.Compare(param.Key, s, true) != 0 && !_bindingParamKeys.Contains(param.Key))
                                    {
                                        _bindingParamKeys.Add(param.Key);
                                        try
                                        {
                                            param.Value = BindSQLText(s, bookObj, metalayout, false, false, isNVarchar);
                                        }
                                        finally
                                        {
                                            _bindingParamKeys.Remove(param.Key);
                                        }
                                        param.ParamType = enQueryParamType.SQLParam;
                                    }
                                }
                                else if (param.ParamType == enQueryParamType.SQLParam && !_bindingParamKeys.Contains(param.Key))
                                {
                                    KeyValueCollection recursiveParams = SQLParsor.parseParameters(param.Value, false);
                                    if (0 < recursiveParams.Count)
                                    {
                                        _bindingParamKeys.Add(param.Key);
                                        try
                                        {
                                            param.Value = BindSQLText(param.Value, bookObj, metalayout, false, false, isNVarchar);
                                        }
                                        finally
                                        {
                                            _bindingParamKeys.Remove(param.Key);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                            }

                            hashed = new List<string>();

                            // Without blank-value support, a non-empty value is split on ';'. With
                            // it, only literal SQL parameters are split, by ParseQueryValues, and
                            // other types leave hashed empty, so their value stays as is.
                            if (Property.SupportBlankValue == false)
                            {
                                if (string.IsNullOrEmpty(param.Value) == false)
                                {
                                    string[] sp = param.Value.Split(new char[] { ';' });
                                    foreach (string split in sp) hashed.Add(split);
                                }
                            }
                            else
                            {
                                if(param.ParamType == enQueryParamType.LiteralSQLParam)
                                    hashed = SQLParsor.ParseQueryValues(param.Value);
                            }

                            if (1 < hashed.Count)
                            {
                                Range fromRange = null, toRange = null;
                                Name foundName = null;
                                try
                                {
                                    {
                                        bool bPut = false;
                                        // Exactly two values form a from/to pair: with ':AMT' =
                                        // '10;20', :AMT becomes 10 and 20 goes either into the
                                        // cell of the workbook name AMT_TO or into the parsed
                                        // parameter ':AMT_TO' in paramDic.
                                        if (2 == hashed.Count)
                                        {
                                            string toName = chName + "_TO", paramTo = paramName + "_TO";

                                            try
                                            {
                                                foundName = nms.Item(toName, Type.Missing, Type.Missing);
                                                fromRange = foundName.RefersToRange;
                                            }
                                            catch
                                            {
                                                if (paramDic.ContainsKey(paramTo))
                                                {
                                                    param.Value = hashed[0];
                                                    paramDic[paramTo].Value = hashed[1];
                                                    bPut = true;
                                                }
                                            }

                                            if (fromRange != null)
                                            {
                                                param.Value = hashed[0];
                                                fromRange.Value = hashed[1];
                                                bPut = true;
                                            }
                                        }

                                        // Otherwise the values are de-duplicated in first-seen
                                        // order and joined with ','.
                                        if (bPut == false)
                                        {
                                            List<string> chkDistinct = new List<string>();
                                            foreach (string hs in hashed)
                                            {
                                                if (chkDistinct.Contains(hs) == false)
                                                    chkDistinct.Add(hs);
                                            }

                                            string strv = "";
                                            foreach (string hs in chkDistinct)
                                            {
                                                if (string.IsNullOrEmpty(strv) == false)
                                                    strv += ",";
                                                if (param.ParamType == enQueryParamType.LiteralSQLParam)
                                                    strv += string.Format("@'@{0}@'@", hs);
                                                else
                                                    strv += hs;
                                            }
                                            // Each literal item was wrapped in @'@…@'@, and three
                                            // characters are cut from each end. Values A and B
                                            // give @'@A@'@,@'@B@'@ and then A@'@,@'@B; a single
                                            // distinct value A gives just A.
                                            if (param.ParamType == enQueryParamType.LiteralSQLParam)
                                            {
                                                if (3 < strv.Length) strv = strv.Substring(3, strv.Length - 6);
                                            }
                                            param.Value = strv;
                                        }
                                        else
                                        {
                                            // The to-parameter got its value from this one, so it
                                            // is dropped from the unnamed-parameter collection.
                                            varNullCheckColl.RemoveKey(param.Key + "_TO");
                                        }
                                    }
                                }
                                catch
                                { }
                                finally
                                {
                                    // The COM references taken for the _TO lookup are released
                                    // whether or not the pairing succeeded.
                                    if (foundName != null) Marshal.ReleaseComObject(foundName);
                                    if (fromRange != null) Marshal.ReleaseComObject(fromRange);
                                }
                            }
                            else if (1 == hashed.Count)
                            {
                                // A single entry replaces the value; for a literal parameter it is
                                // the ParseQueryValues result rather than the raw text.
                                param.Value = hashed[0];
                            }
                        }
                        catch (MTXException ex9)
                        {
                            throw ex9;
                        }
                        catch (Exception ex)
                        {
                            // Other failures while resolving are logged with the key, and the
                            // parameter keeps whatever value it had reached.
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, string.Format("not found param range {0} {1}", param.Key, ex.StackTrace));
                        }
                        param.Value = SetChar(param.Value, true);
                    }
                }

                // Keys recorded in varNullCheckColl are appended to _parameters unless they are
                // design variables or a meta layout was given. Any exception from the lookup is
                // ignored.
                foreach(QueryParamItem item in NullCheckParams)
                {
                    try
                    {
                        if (varNullCheckColl[item.Key] != null)
                        {
                            if(!Property.Variables.ContainsKey(item.Key) && metalayout == null)
                                this._parameters.Add(item);
                        }
                    }
                    catch
                    { }
                }

                VariableType varType;
                foreach (QueryParamItem param in sortParams)
                {
                    if (param.IsFunction())
                    {
                    }
                    else
                    {
                        // An empty numeric SQL parameter becomes 0 in a plain bind, but stays
                        // empty when either check flag is set.
                        if (!checkNotNullValue && string.IsNullOrEmpty(param.Value) && param.ParamType == enQueryParamType.SQLParam && !bCheckVariableNull)
                            param.Value = "0";

                        // The marker <@e@>, in any letter case, means all values: the parameter
                        // binds as empty with IsAll set.
                        if (string.Compare(param.Value, "<@e@>", true) == 0)
                        {
                            bAllBinding = true;
                            param.Value = "";
                            param.IsAll = true;
                        }

                        // With a positive InListLimitCount, a value with more comma-separated
                        // items than the limit aborts the bind; a limit of 3 rejects 'a,b,c,d',
                        // which has four items.
                        if (0 < Property.InListLimitCount)
                        {
                            string[] inList = param.Value.Split(new char[] { ',' });
                            if (Property.InListLimitCount < inList.Length)
                            {
                                throw new Exception(string.Format(LanguageManager.msgInlistLimitError, Property.InListLimitCount));
                            }
                        }

                        // SQL-typed parameters bind as Number, and every other type binds as
                        // String.
                        if (param.ParamType == enQueryParamType.SQLParam)
                            varType = VariableType.Number;
                        else
                            varType = VariableType.String;

                        // Each substitution works on the text left by the previous one, in the
                        // sorted order.
                        resultSQL = SQLParser.BindQueryParam(resultSQL, param.Key, param.Value, varType, isNVarchar);
                    }
                }

                // Function parameters are parsed from the already bound text, so a function can
                // use values substituted above.
                KeyValueCollection functionParams = SQLParsor.parseParameters(resultSQL, true);
                sortParams = new List<QueryParamItem>();
                foreach (QueryParamItem item in functionParams)
                {
                    sortParams.Add(item);
                    if (!paramDic.ContainsKey(item.Key)) paramDic.Add(item.Key, item);
                }
                sortParams.Sort(QueryParamItem.StringLengthCompare);

                foreach (QueryParamItem param in sortParams)
                {
                    if (param.IsFunction())
                    {
                        // Single quotes in the function key become double quotes before
                        // evaluation.
                        param.Value = SQLParsor.CalculateFunctions(param.Key.Replace("'", "\""));

                        if (param.ParamType == enQueryParamType.SQLParam)
                            varType = VariableType.Number;
                        else
                            varType = VariableType.String;

                        resultSQL = SQLParser.BindQueryParam(resultSQL, param.Key, param.Value, varType, isNVarchar);
                    }
                }

                // The meta filter required check runs once for each view of a multi-view layout,
                // or once for a single layout, against paramDic and the parsed parameters.
                if (metalayout != null && checkNotNullValue)
                {
                    if (metalayout.MetaViewType == enMetaViewType.MultiView)
                    {
                        foreach (MetaLayoutArgs view in metalayout.Views)
                        {
                            CheckMetaFilterNotnullCheck(view, paramDic, parsedParams);
                        }
                    }
                    else
                    {
                        CheckMetaFilterNotnullCheck(metalayout, paramDic, parsedParams);
                    }
                }

                // Any @''@ marker left in the bound SQL becomes a single quote.
                resultSQL = resultSQL.Replace("@''@", "'");

                if (0 < checkNotNull.Count)
                {
                    // The error names the first required-but-empty parameter in parse order, with
                    // its label text as the description.
                    foreach (QueryParamItem item in parsedParams)
                    {
                        if (checkNotNull.Contains(item)) throw new MTXException(enErrorCode.RPTException278, string.Format(LanguageManager.msgValidateNotNull, item.Description));
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, validation MTXExceptions included, is logged before it propagates
                // to the caller.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                throw ex;
            }
            finally
            {
                // The Names object is released on every path, in each recursive call as well as
                // the outermost one.
                if (nms != null) Marshal.ReleaseComObject(nms);
            }

            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, string.Format("BindSQLText resultSQL = {0}", resultSQL));
            return resultSQL;
        }
        #endregion
    }
}
