using System;
using System.Text;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    public static class SQLParsor
    {
        /// <summary>
        /// Characters allowed in a parameter name after its colon; char.IsLetterOrDigit accepts any
        /// Unicode letter, so non-Latin names count, and '.' keeps alias.name forms in one token.
        /// </summary>
        private static bool isVariableChar(char ch)
        {
            if (ch == '.') return true;
            if (ch == '_') return true;
            if (ch == '$') return true;
            return char.IsLetterOrDigit(ch);
        }

        public static string removeQueryComment(string query)
        {
            try
            {
                StringBuilder sb = new StringBuilder(query.Length);
                query = query.Trim();

                char[] chars = query.ToCharArray();
                int pos = 0;
                bool inComment = false;
                bool inString = false;
                bool inInLineCommen = false;

                while (pos < chars.Length)
                {
                    // Look-ahead chars default to a space past the end, so a trailing '-' or '/'
                    // never reads out of range.
                    var chNext = pos < chars.Length - 1 ? chars[pos + 1] : ' ';
                    var chNext2 = pos < chars.Length - 2 ? chars[pos + 2] : ' ';
                    switch (chars[pos])
                    {
                        case '\r':
                        case '\n':
                            // Only a '--' comment ends at a line break; a block comment carries on
                            // across lines.
                            if (inComment && inInLineCommen) { inComment = false; }
                            sb.Append(chars[pos]);
                            break;
                        case '\'':
                            // Quotes inside comments are dropped and do not toggle inString, so an
                            // apostrophe in a comment cannot open a string.
                            if (!inComment)
                            {
                                inString = !inString;
                                sb.Append(chars[pos]);
                            };
                            break;
                        case '-':
                            if (!inComment)
                            {
                                if (inString) sb.Append(chars[pos]);
                                else if (chNext == '-')
                                {
                                    inComment = true;
                                    inInLineCommen = true;
                                    // Skips the second '-' too; "select a -- x\nfrom t" becomes
                                    // "select a \nfrom t" because ' x' is dropped and the newline
                                    // closes the comment.
                                    pos += 1;
                                }
                                else sb.Append(chars[pos]);
                            }
                            break;
                        case '/':
                            if (!inComment)
                            {
                                if (!inString)
                                {
                                    if (chNext == '*')
                                    {
                                        if (chNext2 == '+')
                                        {
                                            sb.Append(chars[pos]);
                                        }
                                        else
                                        {
                                            inComment = true;
                                            inInLineCommen = false;
                                            pos += 1;
                                        }
                                    }
                                    else sb.Append(chars[pos]);
                                }
                                else sb.Append(chars[pos]);
                            }
                            break;
                        case '*':
                            if (!inComment) sb.Append(chars[pos]);
                            // Inside a block comment, a '*' followed by '/' closes it and both
                            // chars are skipped; a '*' inside a '--' comment is ignored.
                            if (inComment && !inInLineCommen)
                            {
                                if (chNext == '/')
                                {
                                    inComment = false;
                                    pos += 1;
                                }
                            };
                            break;
                        case '.':
                            if (!inComment) sb.Append(chars[pos]);
                            break;
                        default:
                            if (!inComment) sb.Append(chars[pos]);
                            break;
                    }

                    pos++;
                };
                // Trims again, since comments removed at either end leave spaces or line breaks
                // behind.
                return sb.ToString().Trim();
            }
            catch
            {
                // On any exception the query comes back with no comments removed.
                return query;
            }
        }


        /// <summary>
        /// The type comes from the name prefix alone, case-insensitively: ':vs_x' or 'vs_x' gives
        /// String, and anything else, null or empty included, gives Numeric. The form without a
        /// colon serves the alias.name case, where only the part after the dot is passed in.
        /// </summary>
        public static enQueryParamType getParamType(string paramName)
        {
            if (string.IsNullOrEmpty(paramName)) return enQueryParamType.Numeric;
            if (paramName.ToLower().StartsWith(":vs_") || paramName.ToLower().StartsWith("vs_")) return enQueryParamType.String;
            return enQueryParamType.Numeric;
        }

        public static KeyValueCollection parseParameters(string sqlparam)
        {
            KeyValueCollection rest = new KeyValueCollection();
            if (string.IsNullOrEmpty(sqlparam))
            {
                return rest;
            }
            // With no colon there can be no parameter, so the scan is skipped.
            if (sqlparam.IndexOf(":") < 0) return rest;

            // Double colons are swapped for a marker with no colon, so a '::' pair is never taken
            // as the start of a name.
            string sql = sqlparam.Replace("::","<@B@>");
            int pos = 0;
            int pos1 = -1;
            try
            {
                /*解析SQL中的参数 
                 * SDSFFD ASDFSDF :VS_FUNC( ) where app = :app and  :VN_FUNC(  DF(A)  F( DD(A()F( DF(A))F())F(:__P_相应人应人应人应人回复回复回复回复回复 属于51  ): 
                 * */
                System.Text.RegularExpressions.Regex regEx = null;
                System.Text.RegularExpressions.MatchCollection matches = null;
                // The lazy match removes each single-quoted literal, so a colon inside text such
                // as 'a:b' is not read as a parameter.
                regEx = new System.Text.RegularExpressions.Regex("'.*?'", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);
                matches = regEx.Matches(sql);
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    sql = sql.Replace(match.Value, "");
                }
                pos1 = -1;
                pos = 0;
                while (true)
                {
                    // Finds the earlier of the next :VS_FUNC( or :VN_FUNC( after the last hit,
                    // case-insensitively through ToUpper; the loop ends when neither remains.
                    var pos_vs = sql.ToUpper().IndexOf(":VS_FUNC(", pos1 + 1);
                    var pos_vn = sql.ToUpper().IndexOf(":VN_FUNC(", pos1 + 1);
                    if (pos_vs >= 0 && pos_vn >= 0) pos = Math.Min(pos_vs, pos_vn);
                    else if (pos_vs >= 0) pos = pos_vs;
                    else if (pos_vn >= 0) pos = pos_vn;
                    else pos = -1;
                    if (pos < 0)
                    {
                        break;
                    }
                    pos1 = pos;
                    // Starts from the 9-char prefix with depth 1 for its open parenthesis, then
                    // appends chars until the depth reaches 0. For ':VS_FUNC(a(b)) x' the depth
                    // goes to 2, then 1, then 0, giving ':VS_FUNC(a(b))'. With no closing
                    // parenthesis the name runs to the end of the text.
                    var paramName = sql.Substring(pos1, 9);
                    int i = 1;
                    for (int k = pos1 + 9; k < sql.Length; k++)
                    {
                        string ch = sql.Substring(k, 1);
                        paramName += ch;

                        switch (ch)
                        {
                            case "(":
                                i += 1;
                                break;
                            case ")":
                                i -= 1;
                                break;
                        }
                        if (i < 1) break;
                    }
                    // The whole call text is the name, so its type follows the prefix: VS_FUNC
                    // gives String and VN_FUNC gives Numeric.
                    enQueryParamType paramType = getParamType(paramName);
                    // Repeated identical calls are added once.
                    if (!rest.ContainsKey(paramName))
                    {
                        rest.Add(new QueryParamItem(paramName, "", paramType));
                    }
                }

                // Double-quoted text is cut only now, before the colon scan, so a colon inside it
                // is not taken as a name; function calls captured above keep their quotes.
                regEx = new System.Text.RegularExpressions.Regex("\".*?\"", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);
                matches = regEx.Matches(sql);
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    sql = sql.Replace(match.Value, "");
                }


                matches = null;
                regEx = null;


                pos1 = -1;
                pos = 0;
                // The trailing space and newline put a non-name char after the last colon name, so
                // the inner scan always finds its end.
                sql = sql + " \n";
                while (true)
                {
                    // Each colon starts a candidate; the name includes the colon and runs to the
                    // first char isVariableChar rejects, so 'where app = :app and' gives ':app'.
                    pos = sql.IndexOf(":", pos1 + 1);
                    if (pos < 0)
                    {
                        break;
                    }
                    pos1 = pos;
                    for (int j = pos1 + 1; j < sql.Length; j++)
                    {
                        if (isVariableChar(sql[j]) == false)
                        {
                            var paramName = sql.Substring(pos1, j - pos1);
                            // A colon followed directly by a non-name char gives length 1 and is
                            // skipped.
                            if (paramName.Trim().Length < 2) break;
                            var refTable = "";
                            //参数类型根据0类型,或 alias.参数名  判断
                            enQueryParamType paramType = getParamType(paramName);
                            var paramNames = paramName.Split('.');
                            // For a dotted name such as ':t.vs_name', the part after the first dot
                            // decides the type; here 'vs_name' gives String.
                            if (paramNames.Length >= 2) paramType = getParamType(paramNames[1]);

                            // Function calls reach here as ':VS_FUNC' because the scan stops at
                            // '('. They are skipped, since the first pass already recorded the
                            // full call, but colon names inside a call's arguments are still added
                            // on their own.
                            if (!rest.ContainsKey(paramName) && !paramName.ToLower().StartsWith(":vs_func") && !paramName.ToLower().StartsWith(":vn_func"))
                            {
                                rest.Add(new QueryParamItem(paramName, refTable, paramType));
                            }
                            break;
                        }
                    }
                }
            }
            catch
            {

            }
            // Any exception ends parsing silently and returns the items found so far.
            return rest;
        }


    }
}
