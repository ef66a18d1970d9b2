using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// The query parser of the meta library (IxriRia.Meta.Util.SQLParsor) in the form the dataset
    /// code calls it: the :parameters of a query as a key/value list, and the value lists the
    /// conditions bind to them (values separated by ';', a literal ';' written "\;").
    /// </summary>
    public static class SQLParsor
    {
        /// <summary>How a parameter whose name has no :VS_/:VN_ prefix is bound (the session's default variable type).</summary>
        public static enQueryParamType DefaultParamType { get; set; }

        public static string removeQueryComment(string query)
        {
            return IxriRia.Meta.Util.SQLParsor.removeQueryComment(query);
        }

        /// <summary>Each parameter of the query once, as key and value; withFunctions is not used by the meta parser, which always reads the :VS_FUNC/:VN_FUNC calls.</summary>
        public static KeyValueCollection parseParameters(string sqlText, bool withFunctions)
        {
            var result = new KeyValueCollection();
            foreach (var item in IxriRia.Meta.Util.SQLParsor.parseParameters(sqlText).Values)
                result.Add(new QueryParamItem(item.Key, item.Value, GetParamType(item.Key)));
            return result;
        }

        /// <summary>String for :VS_ names, Numeric for :VN_ names, DefaultParamType for the others.</summary>
        public static enQueryParamType GetParamType(string paramName)
        {
            string name = (paramName ?? "").ToLower().TrimStart(':');
            if (name.StartsWith("vs_")) return enQueryParamType.String;
            if (name.StartsWith("vn_")) return enQueryParamType.Numeric;
            return DefaultParamType;
        }

        /// <summary>Whether a name is a query parameter (as the condition viewer decides it).</summary>
        public static bool IsParamString(string paramName)
        {
            return !string.IsNullOrEmpty(paramName) && MCV.UI.WorkBookUI.IsParamString(paramName);
        }

        /// <summary>The values of a value list: split at ';' except where it is written "\;" (kept as ';').</summary>
        public static List<string> ParseQueryValues(string values)
        {
            var result = new List<string>();
            if (string.IsNullOrEmpty(values)) return result;
            var current = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == '\\' && i + 1 < values.Length && values[i + 1] == ';')
                {
                    current.Append(';');
                    i++;
                }
                else if (values[i] == ';')
                {
                    result.Add(current.ToString());
                    current.Clear();
                }
                else current.Append(values[i]);
            }
            result.Add(current.ToString());
            return result;
        }

        /// <summary>
        /// Each :VS_FUNC(expression) or :VN_FUNC(expression) call in the text replaced by the value of its
        /// expression, evaluated as C# (strings in double quotes, e.g. :VS_FUNC(DateTime.Today.ToString("yyyyMMdd"))).
        /// A call that does not compile is left as written.
        /// </summary>
        public static string CalculateFunctions(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            int start;
            int from = 0;
            while ((start = IndexOfFunction(text, from)) >= 0)
            {
                int depth = 1, end = start + 9;
                for (; end < text.Length && depth > 0; end++)
                {
                    if (text[end] == '(') depth++;
                    else if (text[end] == ')') depth--;
                }
                if (depth > 0) break;
                string value = EvaluateExpression(text.Substring(start + 9, end - start - 10));
                if (value == null) { from = end; continue; }
                text = text.Substring(0, start) + value + text.Substring(end);
                from = start + value.Length;
            }
            return text;
        }

        private static int IndexOfFunction(string text, int from)
        {
            string upper = text.ToUpper();
            int vs = upper.IndexOf(":VS_FUNC(", from), vn = upper.IndexOf(":VN_FUNC(", from);
            return vs < 0 ? vn : vn < 0 ? vs : System.Math.Min(vs, vn);
        }

        private static string EvaluateExpression(string expression)
        {
            var options = new System.CodeDom.Compiler.CompilerParameters { GenerateInMemory = true };
            options.ReferencedAssemblies.Add("System.dll");
            options.ReferencedAssemblies.Add("System.Core.dll");
            string code = "using System; using System.Linq; public static class MatrixFunction { public static object Value() { return " + expression + "; } }";
            using (var provider = new Microsoft.CSharp.CSharpCodeProvider())
            {
                var results = provider.CompileAssemblyFromSource(options, code);
                if (results.Errors.HasErrors) return null;
                object value = results.CompiledAssembly.GetType("MatrixFunction").GetMethod("Value").Invoke(null, null);
                return System.Convert.ToString(value);
            }
        }

        /// <summary>The values of a list separated by separator, each once, in their first order.</summary>
        public static string SplitDistinctValue(string values, string separator)
        {
            if (string.IsNullOrEmpty(values)) return values;
            return string.Join(separator, values.Split(new[] { separator }, System.StringSplitOptions.None).Distinct());
        }
    }
}
