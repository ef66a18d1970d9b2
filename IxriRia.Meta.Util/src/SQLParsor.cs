/*
 * Turns parameterised SQL text into executable SQL by stripping comments, finding colon-prefixed
 * parameters and splicing values in as bare numbers or quoted strings. ExecuteSQL drives the flow:
 * removeQueryComment cleans the text, parseParameters collects keys typed by getParamType, and
 * bindQueryParam rewrites every occurrence of one key. Plain keys are bound first, longest first;
 * the text is then parsed again and the :VS_FUNC(...)/:VN_FUNC(...) keys, whose text includes
 * their arguments, are bound. A '%' beside a key is moved into the value, and an '@' before it
 * drops the whole line when the value is empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IxriRia.Meta.Util
{
    public static class SQLParsor
    {
        /// <summary>
        /// Characters that may continue a parameter name after its colon; the first other character
        /// ends the name in parseParameters, and the dot keeps forms such as :t.vs_name as one key.
        /// </summary>
        static bool isVariableChar(char ch)
        {
            if (ch == '.') return true;
            else if (ch == '_') return true;
            else if (ch == '$') return true ;
            return char.IsLetterOrDigit(ch);
        }
        /// <summary>
        /// Decides whether a numeric value may go in unquoted: Float style with the invariant
        /// culture accepts a sign, a '.' point, an exponent and surrounding spaces, so "-1.5e3"
        /// passes while "1,000" and values beyond decimal's range fail.
        /// </summary>
        static bool isNumber(string value)
        {
            decimal number;
            return decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
        public static string removeQueryComment(string query)
        {
            try
            {
                StringBuilder sb = new StringBuilder(query.Length);
                query = query.Trim();
                char[] chs = query.ToCharArray();
                int count = 0;
                bool comState = false;
                bool beStr = false;
                bool note1 = false;
                while (count < chs.Length)
                {
                    // Lookahead of one and two characters; past the end they read as a space, so a
                    // trailing '-' or '/' cannot open a comment.
                    char firstchar = count < chs.Length - 1 ? chs[count + 1] : ' ';
                    char secchar = count < chs.Length - 2 ? chs[count + 2] : ' ';
                    switch (chs[count])
                    {
                        case '\'':
                            if (!comState)
                            {
                                // Quotes are tracked only outside comments; a doubled '' toggles
                                // twice and leaves the state as it was.
                                beStr = !beStr;
                                sb.Append(chs[count]);
                            }
                            
                            break;
                        case '\r':
                        case '\n':

                            // Line breaks end a line comment but are appended even inside a block
                            // comment.
                            if (comState && note1)
                            {
                                comState = false;
                            }
                            sb.Append(chs[count]);
                            break;
                        case '-':
                            if (!comState)
                            {
                                if (beStr)
                                {
                                    sb.Append(chs[count]);
                                }
                                else
                                {
                                    if (firstchar == '-')
                                    {
                                        comState = true;
                                        note1 = true;
                                        count++;
                                    }
                                    else
                                    {
                                        sb.Append(chs[count]);
                                    }
                                }
                            }

                            break;
                        case '/':
                            if (!comState)
                            {
                                if (beStr)
                                {
                                    sb.Append(chs[count]);
                                }
                                else
                                {
                                    if (firstchar == '*')
                                    {
                                        if (secchar == '+')
                                        {
                                            sb.Append(chs[count]);
                                        }
                                        else
                                        {
                                            comState = true;
                                            note1 = false;
                                            count++;
                                        }
                                    }
                                    else
                                    {
                                        sb.Append(chs[count]);
                                    }
                                }

                            }

                            break;
                        case '*':

                            if (!comState) sb.Append(chs[count]);

                            if (comState && !note1)
                            {
                                if (firstchar == '/')
                                {
                                    comState = false;
                                    count++;
                                }
                            }
                            break;
                        default:

                            if (!comState) sb.Append(chs[count]);

                            break;
                    }
                    count++;
                }
                return sb.ToString().Trim();
            }
            catch { return query; }
        }
        /// <summary>
        /// The type comes from the prefix alone, case-insensitively: ":VS_NAME" or "vs_x" gives
        /// String, while ":vn_id", null or empty gives Numeric.
        /// </summary>
        public static enQueryParamType getParamType(string paramName)
        {
            
            try
            {
                if (String.IsNullOrEmpty(paramName)) return enQueryParamType.Numeric;
                else if (paramName.ToLower().StartsWith(":vs_") || paramName.ToLower().StartsWith("vs_")) return enQueryParamType.String;
                else return enQueryParamType.Numeric;
            }
            catch
            {
                return enQueryParamType.Numeric;
            }
        }

        /// <summary>
        /// Collects each distinct parameter once, keyed by its exact text including the colon, with
        /// an empty value. Whole function calls are gathered first, then every other :name; any
        /// exception ends the scan and returns what was found so far.
        /// </summary>
        public static Dictionary<string, QueryParamItem> parseParameters(string sqlparam)
        {
            Dictionary<string, QueryParamItem> returnlist = new Dictionary<string, QueryParamItem>();
            if (string.IsNullOrEmpty(sqlparam))
            {
                return returnlist;
            }

            //先查找函数
            if (sqlparam.IndexOf(":") < 0) return returnlist;
            // Hides "::" so neither colon is taken as the start of a parameter.
            string chkStr = sqlparam.Replace("::", "<@B@>");
            int a = 0;
            int last = -1;
            //此段表示过滤掉''之间的问题。
            try
            {
                Regex regex = null;
                Match match;
                MatchCollection m = null;
                // Removes single-quoted literals so colons inside them are not read as parameters;
                // since '.' does not match a line break without Singleline, a literal spanning
                // lines stays.
                regex = new Regex(@"'.*?'"
                    , RegexOptions.Multiline |
                    RegexOptions.IgnorePatternWhitespace |
                    RegexOptions.IgnoreCase);
                m = regex.Matches(chkStr);
                foreach (object ie in m)
                {
                    match = (Match)ie;
                    chkStr = chkStr.Replace(match.Value, "");
                }
                last = -1;
                a = 0;
                string fun_param = "";
                int startp = 0;
                int func = 0;
                while (true)
                {
                    int refp = chkStr.ToUpper().IndexOf(@":VS_FUNC(",last+1);
                    int refp2 = chkStr.ToUpper().IndexOf(@":VN_FUNC(", last + 1);
                    if (refp >= 0 && refp2 >= 0) a = Math.Min(refp, refp2);
                    else if (refp >= 0) a = refp;
                    else if (refp2 >= 0) a = refp2;
                    else a = -1;
                    if (a < 0)
                    {
                        break;
                    }
                    last = a;
                    startp = last;
                    // 9 is the length of ":VS_FUNC(", so the opening parenthesis is already
                    // consumed and func starts at 1.
                    fun_param = chkStr.Substring(last, 9);
                    
                    func = 1;
                    // Extends the key to the matching close parenthesis by counting nesting: for
                    // ":VN_FUNC(f(1)) x" the count goes 1, 2, 1, 0 and the key is
                    // ":VN_FUNC(f(1))". Unbalanced parentheses take the rest of the text.
                    for (int b = last + 9; b < chkStr.Length; b++)
                    {
                        string onechar = chkStr.Substring(b, 1);
                        fun_param += onechar;
                        switch (onechar)
                        {
                            case "(":
                                func++;
                                break;
                            case ")":
                                func--;
                                break;

                        }
                        if (func < 1)
                        {

                            break;
                        }
                    }
                

                    // The key's own prefix sets the type: :vs_func gives String, :vn_func Numeric.
                    enQueryParamType paramType = getParamType( fun_param);
                    
                    if (!returnlist.ContainsKey(fun_param))
                    {
                        returnlist.Add(fun_param, new QueryParamItem(fun_param, "", paramType));
                    }

                }
                // Double-quoted text (\x22 is the quote character) is removed only after the
                // function scan, so function keys keep it but colons inside it are not taken as
                // plain parameters.
                regex = new Regex(@"\x22.*?\x22"
                    , RegexOptions.Multiline |
                    RegexOptions.IgnorePatternWhitespace |
                    RegexOptions.IgnoreCase);
                m = regex.Matches(chkStr);
                foreach (object ie in m)
                {
                    match = (Match)ie;
                    chkStr = chkStr.Replace(match.Value, "");
                }
                m = null;
                regex = null;

                last = -1;
                a = 0;
                // The trailing " \n" guarantees a non-name character after a parameter at the very
                // end, so the inner loop always closes the name.
                chkStr += " \n";
                while (true)
                {
                    a = chkStr.IndexOf(@":", last + 1);
                    if (a < 0)
                    {
                        break;
                    }
                    last = a;
                    for (int b = last + 1; b < chkStr.Length; b++)
                    {
                        if (!isVariableChar(chkStr[b]))
                        {
                            string paramName = chkStr.Substring(last, b - last);
                            // A lone ':' followed by a non-name character, as in ":=", is not a
                            // parameter.
                            if (paramName.Trim().Length < 2)
                            {
                                break;
                            }
                            string paramValue = "";
                            enQueryParamType paramType = getParamType( paramName);
                            // For a dotted name the part after the first dot sets the type:
                            // ":t.vs_name" is String, while ":vs_a.b" is Numeric because of "b".
                            string[] s1 = paramName.Split(new char[] { '.' });
                            if (s1.Length >= 2)
                                paramType = getParamType( s1[1]);
                            // Function markers reach here cut at '(' as ":VS_FUNC" and were
                            // already added whole, so they are skipped; parameters inside a
                            // function's arguments are still added on their own.
                            if (!returnlist.ContainsKey(paramName) && !paramName.ToLower().StartsWith(":vs_func") &&!paramName.ToLower().StartsWith(":vn_func"))
                            {

                                returnlist.Add(paramName, new QueryParamItem(paramName, paramValue, paramType));
                            }

                            break;
                        }
                    }

                }
            }
            catch { }



            return returnlist;

        }

        /// <summary>Binds the given parameters (by key) into sql, as ExecuteSQL does with a dictionary.</summary>
        public static string getExecuteSQL(string sql, List<QueryParamItem> items)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (QueryParamItem item in items) values[item.Key] = item.Value;
            return ExecuteSQL(sql, values);
        }

        public static string ExecuteSQL(string sql, Dictionary<string, string> paramValues)
        {
            string ret;
            string Key1;
            QueryParamItem paramItem;
            try
            {
                sql = removeQueryComment(sql);
                Dictionary<string, QueryParamItem> queryParams = parseParameters(sql);
                List<QueryParamItem> l1 = new List<QueryParamItem>();
                foreach (string s in queryParams.Keys)
                {
                    Key1 = s;
                    l1.Add(queryParams[Key1]);
                }
                
                // Longest keys go first because bindQueryParam matches keys as plain substrings:
                // binding :vn_id before :vn_id2 would rewrite the start of :vn_id2. The comparer
                // also turns null keys into empty strings on the items themselves.
                l1.Sort(delegate(QueryParamItem a, QueryParamItem b)
                {
                    if (a.Key == null) a.Key = "";
                    if (b.Key == null) b.Key = "";
                    return b.Key.Length.CompareTo(a.Key.Length);
                }
                );
                foreach (QueryParamItem p in l1)
                {
                    paramItem = p;
                    // Items whose IsFunction() is true wait for the second pass; a key with no
                    // supplied value is bound with an empty string.
                    if (paramItem.IsFunction()) continue;
                    if (paramValues != null && paramValues.ContainsKey(paramItem.Key))
                    {
                        sql = bindQueryParam(sql, paramItem.Key, paramValues[paramItem.Key], paramItem.ParamType);
                    }
                    else
                    {
                        sql = bindQueryParam(sql, paramItem.Key, "", paramItem.ParamType);
                    }
                }
                // Parsing again is needed because a function key includes its argument text, which
                // the first pass may have rewritten; the new keys match the SQL as it now reads.
                queryParams = parseParameters(sql);
                l1 = new List<QueryParamItem>();
                foreach (string s in queryParams.Keys)
                {
                    Key1 = s;
                    l1.Add(queryParams[Key1]);
                }
                l1.Sort(delegate(QueryParamItem a, QueryParamItem b)
                {
                    if (a.Key == null) a.Key = "";
                    if (b.Key == null) b.Key = "";
                    return b.Key.Length.CompareTo(a.Key.Length);
                }
                );
                foreach (QueryParamItem p in l1)
                {
                    paramItem = p;
                    // The else belongs to the inner if, so this pass binds function items only,
                    // with an empty string where no value was supplied.
                    if (paramItem.IsFunction())
                        if (paramValues != null && paramValues.ContainsKey(paramItem.Key))
                        {
                            sql = bindQueryParam(sql, paramItem.Key, paramValues[paramItem.Key], paramItem.ParamType);
                        }
                        else
                        {
                            sql = bindQueryParam(sql, paramItem.Key, "", paramItem.ParamType);
                        }
                }
                ret = sql;
            }
            catch
            {
                // The SQL is returned as far as it was transformed, possibly without comments and
                // partly bound.
                ret = sql;
            }
            return ret;
        }


        /// <summary>
        /// Rewrites every occurrence of key from left to right, treating a '%' right before or
        /// after it and an '@' before it (or before that '%') as markers that are cut out and then
        /// applied to the value.
        /// </summary>
        static string bindQueryParam(string Query, string key, string pvalue, enQueryParamType type)
        {
            string query = Query;
            int lastPos = 0;
            string Valuestr = pvalue;
            string old = query;
            while (lastPos < query.Length)
            {
                Valuestr = pvalue;

                // A plain substring search, so the key also matches inside a longer name; this is
                // why ExecuteSQL binds longer keys first.
                lastPos = query.IndexOf(key, lastPos);
                if (lastPos < 0)
                {
                    break;
                }
                old = query;
                bool q = false;
                bool e = false;
                bool start1 = false;
                try
                {
                    if (lastPos > 0)
                    {
                        start1 = query.Substring(lastPos - 1, 1) == "%";
                        if (start1)
                        {
                            if (lastPos > 1)
                                q = query.Substring(lastPos - 2, 1) == "@";
                        }
                        else
                            q = query.Substring(lastPos - 1, 1) == "@";

                    }
                    else
                        q = false;
                    if (query.Length > lastPos + key.Length)
                    {
                        if (query.Substring(lastPos + key.Length, 1) == "%")
                            e = true;
                    }
                }
                catch
                {
                }
                int beforeRemove = 0;
                int endRemove = 0;
                if (start1)
                    beforeRemove++;
                if (q)
                    beforeRemove++;
                if (e)
                    endRemove++;
                string beforeSql = query.Substring(0, lastPos - beforeRemove);
                string afterSql = query.Substring(lastPos + key.Length+endRemove);
                

                // Empty and literal '' values are handled first; a value bound bare as a number
                // never gets the cut '%' markers back.
                if (String.IsNullOrEmpty(Valuestr) || Valuestr.Equals("''"))
                {
                    if (q)
                    {
                        // With '@' and no value the whole line holding the key is dropped, the
                        // line break before it included and the one after kept: "where 1=1\n and
                        // id=@:vn_id\n" becomes "where 1=1\n". With no break on a side, all text
                        // on that side goes.
                        int linePos = Math.Max(beforeSql.LastIndexOf("\n"), beforeSql.LastIndexOf("\r"));
                        if (linePos >= 0)
                        {
                            beforeSql = beforeSql.Substring(0, linePos);
                            lastPos = linePos;
                        }
                        else beforeSql = "";

                        linePos = -1;
                        int ls = afterSql.IndexOf("\n", 0);
                        int ts = afterSql.IndexOf("\r", 0);
                        if (ls >= 0) linePos = ls;
                        if (ts >= 0)
                        {
                            if (linePos >= 0) linePos = Math.Min(linePos, ts);
                            else linePos = ts;
                        }
                        if (linePos >= 0) afterSql = afterSql.Substring(linePos);
                        else afterSql = "";
                        query = beforeSql + afterSql;

                    }
                    else
                    {
                        // A literal '' keeps its markers inside the quotes, so "%:vs_x%" becomes
                        // '%%'.
                        if (Valuestr.Equals("''"))
                        {
                            Valuestr = "'";
                            if(start1)
                                Valuestr+="%";
                            if(e)
                                Valuestr +="%" ;
                            Valuestr += "'";
                            query = beforeSql + Valuestr + afterSql;
                        }
                        else
                        {
                            // An empty numeric value leaves nothing where the key was, while an
                            // empty string value becomes '' with any markers inside.
                            if (type == enQueryParamType.Numeric) query = beforeSql + Valuestr + afterSql;
                            else
                            {
                                if(start1)
                                    Valuestr ="%"+ Valuestr;
                                if(e)
                                    Valuestr +="%" ;
                                query = beforeSql + "'" + Valuestr + "'" + afterSql;
                            }
                        }
                    }
                }
                else
                {
                    // A numeric parameter's value goes in bare only when it is a number; any
                    // other text is bound as a string, quoted as below.
                    if (type == enQueryParamType.Numeric && isNumber(Valuestr)) query = beforeSql + Valuestr + afterSql;
                    else
                    {
                        // Single quotes in the value are doubled before quoting, so it's is bound
                        // as 'it''s'.
                        Valuestr = Valuestr.Replace("'", "''");
                        if(start1)
                            Valuestr ="%"+ Valuestr;
                        if(e)
                            Valuestr +="%" ;
                        query = beforeSql + "'" + Valuestr + "'" + afterSql;
                    }
                }
                // Resumes just after the inserted value, so the value is never searched again for
                // the key; a pass that changed nothing ends the loop.
                lastPos = query.Length - afterSql.Length;
                if (old.Equals(query))
                {
                    break;
                }
            }
            return query;

        }


    }
}
