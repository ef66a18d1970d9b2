namespace QueryBuilderControl
{
    /// <summary>
    /// The builder's texts: the diagram's string tables (QueryBuilder.Diagram.Core.ResourceHelper), in the
    /// language the diagram is set to. Declared here, the name no longer meets the image helper of
    /// QueryBuilder.Diagram.Info that the same files import.
    /// </summary>
    internal static class ResourceHelper
    {
        public static string getString(string name, string defaultValue)
        {
            return QueryBuilder.Diagram.Core.ResourceHelper.getString(name, defaultValue);
        }

        public static int getDiagramLanguageId()
        {
            return QueryBuilder.Diagram.Core.ResourceHelper.LanguageCode;
        }
    }
}
