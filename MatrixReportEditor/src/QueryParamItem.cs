using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// A parameter of a data source's SQL: Key is the name with its colon (":name", or a whole
    /// ":VS_FUNC(...)"/":VN_FUNC(...)" call), Value the value bound in its place.
    /// </summary>
    [ComVisible(false)]
    public class QueryParamItem : KeyValueItem
    {
        public QueryParamItem(string key, string value) : base(key, value) { }

        public QueryParamItem(string key, string value, enQueryParamType type) : base(key, value)
        {
            ParamType = type;
        }

        public enQueryParamType ParamType { get; set; }

        /// <summary>Whether the value is bound as a number (unquoted).</summary>
        public bool IsNumber
        {
            get { return ParamType == enQueryParamType.Numeric; }
            set { ParamType = value ? enQueryParamType.Numeric : enQueryParamType.String; }
        }

        /// <summary>A :VS_FUNC(...) or :VN_FUNC(...) call, bound after the plain parameters.</summary>
        public bool IsFunction()
        {
            string key = (Key ?? "").ToUpper();
            return key.StartsWith(":VS_FUNC(") || key.StartsWith(":VN_FUNC(");
        }
    }
}
