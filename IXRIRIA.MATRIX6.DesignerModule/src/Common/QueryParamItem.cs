using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// A parameter of a dataset's SQL: Key is the name with its colon (":name", or a whole
    /// ":VS_FUNC(...)"/":VN_FUNC(...)" call), Value the value bound in its place.
    /// </summary>
    [Serializable]
    public class QueryParamItem : KeyValueItem
    {
        public QueryParamItem()
        {
        }

        public QueryParamItem(string key, string value, enQueryParamType paramType)
            : base(key, value)
        {
            ParamType = paramType;
        }

        public enQueryParamType ParamType { get; set; }

        /// <summary>
        /// Bound as a number (unquoted).
        /// </summary>
        public bool IsNumber
        {
            get { return ParamType == enQueryParamType.Numeric; }
        }

        /// <summary>
        /// Bound to every value ("&lt;@e@&gt;", the condition's "all" choice).
        /// </summary>
        public bool IsAll { get; set; }

        /// <summary>
        /// The caption of the condition that gives the value (used in messages).
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// A :VS_FUNC(...) or :VN_FUNC(...) call, bound after the plain parameters.
        /// </summary>
        public bool IsFunction()
        {
            string key = (Key ?? "").ToUpper();
            return key.StartsWith(":VS_FUNC(") || key.StartsWith(":VN_FUNC(");
        }

        /// <summary>
        /// Longer keys first, so that ":AB" is bound before ":A" replaces its prefix.
        /// </summary>
        public static int StringLengthCompare(QueryParamItem x, QueryParamItem y)
        {
            return (y.Key ?? "").Length.CompareTo((x.Key ?? "").Length);
        }

        public override object Clone()
        {
            return new QueryParamItem(Key, Value, ParamType) { IsAll = IsAll, Description = Description };
        }
    }
}
