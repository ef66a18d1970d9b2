namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// The query parser of the meta library (IxriRia.Meta.Util.SQLParsor) in the form the dataset
    /// code calls it: the :parameters of a query as a key/value list.
    /// </summary>
    public static class SQLParsor
    {
        public static string removeQueryComment(string query)
        {
            return IxriRia.Meta.Util.SQLParsor.removeQueryComment(query);
        }

        /// <summary>Each parameter of the query once, as key and value; withFunctions is not used by the meta parser, which always reads the :VS_FUNC/:VN_FUNC calls.</summary>
        public static KeyValueCollection parseParameters(string sqlText, bool withFunctions)
        {
            var result = new KeyValueCollection();
            foreach (var item in IxriRia.Meta.Util.SQLParsor.parseParameters(sqlText).Values)
                result.Add(item.Key, item.Value);
            return result;
        }
    }
}
