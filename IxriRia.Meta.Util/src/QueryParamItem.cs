using System;

namespace IxriRia.Meta.Util
{
    /// <summary>
    /// A parameter SQLParsor finds in a query: a :name variable, or a :VS_FUNC(...)/:VN_FUNC(...) function
    /// call, with its value and whether it binds as text or as a number.
    /// </summary>
    public class QueryParamItem
    {
        public QueryParamItem(string key, string value, enQueryParamType paramType)
        {
            Key = key;
            Value = value;
            ParamType = paramType;
        }

        public string Key { get; set; }
        public string Value { get; set; }
        public enQueryParamType ParamType { get; set; }

        public bool IsFunction()
        {
            return Key != null && (Key.StartsWith(":VS_FUNC(", StringComparison.OrdinalIgnoreCase) || Key.StartsWith(":VN_FUNC(", StringComparison.OrdinalIgnoreCase));
        }
    }
}
