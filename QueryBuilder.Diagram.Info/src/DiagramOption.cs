namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// Settings shared by every diagram: the width of a link end and the margin repainted around it,
    /// and whether new tables show field names or descriptions.
    /// </summary>
    public static class DiagramOption
    {
        public static int ConnectorWidth = 5;

        public static int ConnectorWidthMargine = 5;

        public static enDisplayOrder FieldDisplayOrder = enDisplayOrder.dispName;
    }
}
