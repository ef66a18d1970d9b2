/*
 * Finds colon-prefixed variables in SQL text and writes their values into it as literals.
 * GetNameDefineVariables removes quoted literals, scans for names such as :vs_name, types each by
 * its vs_ or vn_ prefix, and collects the unique names in a VariablesObject.
 * GetNameDefineVariablesBindSQL binds a list of variables longest name first through
 * BindQueryParam. BindQueryParam replaces every occurrence of one name and quotes, widens or drops
 * it according to the % @ N $ markers beside it. RemoveQueryComment strips comments on its own,
 * and no method keeps state between calls.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;


namespace IXRIRIA.MATRIX.QueryEditor.Helper.Parser
{
	public class VariablesObject
	{
		private ObservableCollection<Variable> mParams = new ObservableCollection<Variable>();
		public ObservableCollection<Variable> Params { get { return mParams; } set { mParams = value; } }

		/// <summary>
		/// Uses ordinal, case-sensitive string equality, so :a and :A count as different variables.
		/// </summary>
		public bool ContainKey(string key)
		{
			foreach (Variable param in mParams)
			{
				if (param.Name.Equals(key)) return true;
			}
			return false;
		}
	}

    public static class SQLParser
    {
		/// <summary>
		/// Names may contain dots and underscores, so :t.vs_name is read as one variable.
		/// </summary>
		private static bool IsVariableChar(char ch)
		{
			if (ch == '.') return true;
			if (ch == '_') return true;
			return char.IsLetterOrDigit(ch);
		}

		/// <summary>
		/// The check uses the lowercased name, with or without its leading colon: vs_ gives String,
		/// vn_ gives Numeric, and anything else gives None.
		/// </summary>
		private static VariableType GetVariableType(string varName)
		{
			VariableType type = VariableType.None;

			if (!string.IsNullOrEmpty(varName))
			{
				string smallVarName = varName.ToLower();
				if (StringUtil.StartWith(smallVarName, ":vs_") || StringUtil.StartWith(smallVarName, "vs_")) type = VariableType.String;
				else if (StringUtil.StartWith(smallVarName, ":vn_") || StringUtil.StartWith(smallVarName, "vn_")) type = VariableType.Numeric;
			}

			return type;
		}

		/// <summary>
		/// Returns the run of characters from text that all appear in lov, read from the start when
		/// isAsc and otherwise from the end. A backward run comes back reversed: text "a@%" with
		/// lov "%@" gives "%@" and stops at 'a'.
		/// </summary>
		private static string getParamBindingValidate(string text, string lov, bool isAsc)
		{
			string tempTxt = "";
			char[] textChars = text.ToCharArray();
			char[] validChars = lov.ToCharArray();
			bool isValid = false;

			if (isAsc)
			{
				for (int txtInx = 0; txtInx < textChars.Length; txtInx++)
				{
					isValid = false;
					for (int validInx = 0; validInx < validChars.Length; validInx++)
					{
						if (textChars[txtInx] == validChars[validInx])
						{
							isValid = true;
							break;
						}
					}
					if (!isValid)
					{
						return tempTxt;
					}
					tempTxt = tempTxt + textChars[txtInx].ToString();
				}
			}
			else
			{
				for (int txtInx = textChars.Length - 1; txtInx >= 0; txtInx--)
				{
					isValid = false;
					for (int validInx = 0; validInx < validChars.Length; validInx++)
					{
						if (textChars[txtInx] == validChars[validInx])
						{
							isValid = true;
							break;
						}
					}
					if (!isValid)
					{
						return tempTxt;
					}
					tempTxt = tempTxt + textChars[txtInx].ToString();
				}
			}

			return tempTxt;
		}

		/// <summary>
		/// Each marker next to an occurrence is consumed. A % before or after keeps a wildcard
		/// inside the literal, and an @ before makes an empty value delete the whole line. An N
		/// before a :VS_ key in NVarchar mode is absorbed into the N' prefix, and a trailing $ is
		/// dropped. String values are quoted, while Numeric values go in raw.
		/// </summary>
		public static string BindQueryParam(string Query, string key, string pvalue, VariableType type, bool isNVarchar)
		{
			string resultQuery = Query;
			int bindingPos = 0;
			string pValue = pvalue;
			string tempSQL = resultQuery;

			bool hasDoubleEqualPercent = false;
			bool hasEqualPercent = false;
			bool hasPercentAndAt = false;
			bool hasNameTable = false;
			int prefixLength = 0;
			int suffixLength = 0;
			string s, beforeKey, afterKey;
			bool hasMoney = false;

			while (bindingPos < resultQuery.Length)
			{
				pValue = pvalue;
				// The key matches as plain text, so :VS_A also matches inside :VS_AB, which is why
				// callers bind longer names first.
				bindingPos = resultQuery.IndexOf(key, bindingPos);

				if (bindingPos < 0)
				{
					break;
				}

				tempSQL = resultQuery;
				hasDoubleEqualPercent = false;
				hasEqualPercent = false;
				hasPercentAndAt = false;
				hasNameTable = false;
				hasMoney = false;

				try
				{
					// Looks at up to three characters before the key in NVarchar mode and
					// otherwise two. Only the trailing run of marker characters that touches the
					// key is kept.
					if (bindingPos > 2 && isNVarchar) s = resultQuery.Substring(bindingPos - 3, 3);
					else if (bindingPos > 1) s = resultQuery.Substring(bindingPos - 2, 2);
					else if (bindingPos > 0) s = resultQuery.Substring(bindingPos - 1, 1);
					else s = "";

					if (isNVarchar) s = getParamBindingValidate(s, "%@N", false);
					else s = getParamBindingValidate(s, "%@", false);

					hasPercentAndAt = s.IndexOf("%") >= 0;
					hasMoney = isNVarchar && s.IndexOf("N") >= 0 && key.StartsWith(":VS_");
					hasDoubleEqualPercent = s.IndexOf("@") >= 0;
					if (resultQuery.Length > (bindingPos + key.Length + 1)) s = resultQuery.Substring(bindingPos + key.Length, 2);
					else if (resultQuery.Length > (bindingPos + key.Length)) s = resultQuery.Substring(bindingPos + key.Length, 1);
					else s = "";
					s = getParamBindingValidate(s, "%$", true);
					hasNameTable = s.IndexOf("$") >= 0;
					hasEqualPercent = s.IndexOf("%") >= 0;
				}
				catch (Exception) { }

				// Each flag set removes one marker character from beside the key, so the
				// replacement does not repeat it.
				prefixLength = 0;
				suffixLength = 0;
				if (hasPercentAndAt) prefixLength++;
				if (hasDoubleEqualPercent) prefixLength++;
				if (hasMoney) prefixLength++;
				if (hasEqualPercent) suffixLength++;
				if (hasNameTable)
				{
					suffixLength++;
				}

				// For example, "LIKE %:VS_A%" with value ab has prefixLength 1 and suffixLength 1,
				// and gives "LIKE '%ab%'".
				beforeKey = resultQuery.Substring(0, bindingPos - prefixLength);
				afterKey = resultQuery.Substring(bindingPos + key.Length + suffixLength);

				if (string.IsNullOrEmpty(pValue) || pValue.Equals("''"))
				{
					// With an @ marker, an empty value or '' removes the line that holds the key.
					// beforeKey is cut at its last line break, dropping that break, and afterKey
					// starts at its next break. For example, "WHERE 1=1\n AND a = @:VS_A\nORDER BY
					// a" gives "WHERE 1=1\nORDER BY a". With no break on a side, everything on
					// that side goes.
					if (hasDoubleEqualPercent)
					{
						int idx = System.Math.Max(beforeKey.LastIndexOf("\n"), beforeKey.LastIndexOf("\r"));
						if (idx >= 0)
						{
							beforeKey = beforeKey.Substring(0, idx);
							bindingPos = idx;
						}
						else beforeKey = "";
						idx = -1;
						int lfIndex = afterKey.IndexOf("\n", 0);
						int crIndex = afterKey.IndexOf("\r", 0);
						if (lfIndex >= 0) idx = lfIndex;
						if (crIndex >= 0)
						{
							if (idx >= 0) idx = System.Math.Min(idx, crIndex); else idx = crIndex;
						}
						if (idx >= 0) afterKey = afterKey.Substring(idx); else afterKey = "";
						resultQuery = beforeKey + afterKey;
					}
					else
					{
						// A value of '' gives an empty literal that still carries the wildcards,
						// so %:VS_A% becomes '%%'.
						if (pValue.Equals("''"))
						{
							pValue = "'";
							if (hasPercentAndAt) pValue += "%";
							if (hasEqualPercent) pValue += "%";
							pValue += "'";
							if (isNVarchar)
							{
								resultQuery = beforeKey + "N" + pValue + afterKey;
							}
							else
							{
								resultQuery = beforeKey + pValue + afterKey;
							}
						}
						else
						{
							// A null or empty Numeric value removes the key and puts nothing in
							// its place.
							if (type == VariableType.Numeric) resultQuery = beforeKey + pValue + afterKey;
							else
							{
								if (hasPercentAndAt) pValue = "%" + pValue;
								if (hasEqualPercent) pValue = pValue + "%";
								if (isNVarchar)
								{
									resultQuery = beforeKey + "N'" + pValue + "'" + afterKey;
								}
								else
								{
									resultQuery = beforeKey + "'" + pValue + "'" + afterKey;
								}
							}
						}
						// Resumes the search just after the inserted text, so a value that itself
						// contains key is not bound again.
						bindingPos = resultQuery.Length - afterKey.Length;
					}
				}
				else
				{
					if (type == VariableType.Numeric) resultQuery = beforeKey + pValue + afterKey;
					else
					{
						// Doubles embedded quotes so the value stays one literal; for example,
						// it's becomes 'it''s'.
						pValue = pValue.Replace("'", "''");
						if (hasPercentAndAt) pValue = "%" + pValue;
						if (hasEqualPercent) pValue = pValue + "%";
						if (isNVarchar)
						{
							resultQuery = beforeKey + "N'" + pValue + "'" + afterKey;
						}
						else
						{
							resultQuery = beforeKey + "'" + pValue + "'" + afterKey;
						}
					}
					bindingPos = resultQuery.Length - afterKey.Length;
				}

				// Ends the loop when a pass leaves the text unchanged, such as a Numeric value
				// equal to the key.
				if (tempSQL.Equals(resultQuery))
				{
					break;
				}
			}
			return resultQuery;
		}

        public static string RemoveQueryComment(string query)
        {
            try
            {
                StringBuilder sqlbuilder = new StringBuilder(query.Length);
                query = query.Trim();
                char[] chars = query.ToCharArray();
                int i = 0;
                bool commentblockOn = false, singleQuoteOn = false, singleCommentOn = false;

                while (i < chars.Length)
                {
                    char nextChar = i < chars.Length - 1 ? chars[i + 1] : ' ';
                    char next2Char = i < chars.Length - 2 ? chars[i + 2] : ' ';
                    switch (chars[i])
                    {
                        case '\'':
                            if (!commentblockOn)
                            {
                                singleQuoteOn = !singleQuoteOn;
                                sqlbuilder.Append(chars[i]);
                            }
                            break;
                        case '-':
                            if (!commentblockOn)
                            {
                                if (singleQuoteOn)
                                {
                                    sqlbuilder.Append(chars[i]);
                                }
                                else
                                {
                                    if (nextChar == '-')
                                    {
                                        commentblockOn = true;
                                        singleCommentOn = true;
                                    }
                                    else sqlbuilder.Append(chars[i]);
                                }
                            }
                            break;
                        case '\n':
                        case '\r':
                            if (commentblockOn && singleCommentOn)
                            {
                                commentblockOn = false;
                            }
                            sqlbuilder.Append(chars[i]);
                            break;
                        case '/':
                            if (!commentblockOn)
                            {
                                if (singleQuoteOn)
                                {
                                    sqlbuilder.Append(chars[i]);
                                }
                                else
                                {
                                    if (nextChar == '*')
                                    {
                                        if (next2Char == '+')
                                        {
                                            sqlbuilder.Append(chars[i]);
                                        }
                                        else
                                        {
                                            commentblockOn = true;
                                            singleCommentOn = false;
                                        }
                                    }
                                    else sqlbuilder.Append(chars[i]);
                                }
                            }
                            break;
                        case '*':
                            if (!commentblockOn) sqlbuilder.Append(chars[i]);
                            if (commentblockOn && !singleCommentOn)
                            {
                                if (nextChar == '/')
                                {
                                    commentblockOn = false;
                                    i++;
                                }
                            }
                            break;
                        default:
                            if (!commentblockOn) sqlbuilder.Append(chars[i]);
                            break;
                    }
                    i++;
                }

                return sqlbuilder.ToString().Trim();
            }
            catch
            {
                return query;
            }
        }

		
    	public static ObservableCollection<Variable> GetNameDefineVariables(string sourceSQL)
		{
			// Null or empty input returns null rather than an empty collection.
			if (string.IsNullOrEmpty(sourceSQL)) return null;

			// A double colon is first swapped for a placeholder, so neither of its colons starts a
			// variable name.
			string workSQL = sourceSQL.Replace("::", "<@B@>");
			int writeIdx = 0;
			int lastSearchWordIdx = -1;
			VariablesObject retVal = new VariablesObject();
			try
			{
				Regex rx = null;
				MatchCollection mc = null;
				// Text in single or double quotes is removed so that a colon inside it is not
				// taken as a variable. Without Singleline, '.' stops at a line break, so quotes
				// that span lines are left in place.
				rx = new Regex("'.*?'", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
				mc = rx.Matches(workSQL);
				foreach (Match mt in mc)
				{
					workSQL = workSQL.Replace(mt.Value, "");
				}

				rx = new Regex("\".*?\"", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
				mc = rx.Matches(workSQL);
				foreach (Match mt in mc)
				{
					workSQL = workSQL.Replace(mt.Value, "");
				}

				mc = null;
				rx = null;

				// The trailing space and line break ensure a non-variable character follows a name
				// at the very end, so the scan below always finds where the name ends.
				workSQL = workSQL + " \n";
				while (true)
				{
					writeIdx = StringUtil.IndexOf(workSQL, ":", lastSearchWordIdx + 1);

					if (writeIdx < 0)
					{
						break;
					}
					lastSearchWordIdx = writeIdx;

					for (int eofInx = lastSearchWordIdx + 1; eofInx < workSQL.Length; eofInx++)
					{
						if (!IsVariableChar(workSQL[eofInx]))
						{
							string paramName = workSQL.Substring(lastSearchWordIdx, eofInx - lastSearchWordIdx);
							// A lone colon gives a name of length 1 and is skipped.
							if (paramName.Trim().Length < 2) break;
							VariableType tmpType = GetVariableType(paramName);
							string[] subNameParts = paramName.Split('.');
							// For a dotted name, the type comes from the part after the first dot,
							// so :t.vn_id is Numeric.
							if (subNameParts.Length >= 2) tmpType = GetVariableType(subNameParts[1]);
							if (!retVal.ContainKey(paramName))
							{
								// Names keep their leading colon and their first-seen order; later
								// duplicates are ignored.
								retVal.Params.Add(new Variable(paramName, tmpType));
							}
							break;
						}
					}
				}
			}
			catch { }

			// A failure partway through still returns the variables collected so far.
			return retVal.Params;
		}

		public static string GetNameDefineVariablesBindSQL(string sourceSQL, ObservableCollection<Variable> varList, bool isNVarchar = false)
		{
			string tmpSQL = sourceSQL;
			try
			{
				if ((varList != null) && (varList.Count > 0))
				{
					// Sorts a copy by longest name first, and equal lengths by name descending. A
					// name that is a prefix of another, such as :VS_A within :VS_AB, is therefore
					// bound after the longer one.
					var sortedList = varList.ToList();
					sortedList.Sort(delegate(Variable x, Variable y)
					{
						int result = x.Name.Length.CompareTo(y.Name.Length);
						if (result == 0)
						{
							result = x.Name.CompareTo(y.Name);
						}
						return result * -1;
					});
					foreach (Variable var in sortedList)
					{
						// Each call works on the text left by the previous call. A null InitValue
						// throws, and the catch then returns the text bound up to that point.
						tmpSQL = SQLParser.BindQueryParam(tmpSQL, var.Name, var.InitValue.ToString(), var.Type, isNVarchar);
					}
				}
				return tmpSQL;
			}
			catch { return tmpSQL; }
		}
    }
}
