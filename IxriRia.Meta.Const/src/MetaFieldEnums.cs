namespace IxriRia.Meta.Const
{
    // The kinds and summaries of a meta field (016 MetaFieldItem, 018's field explorer).

    public enum enMetaFieldType
    {
        Unknown = 0,
        mfColumn,
        mfConstant,
        mfFormula,
        mfRelation,
        DimField,
        ComputedDimField,
        RowField,
        Measure,
        CalculationField,
        CalculationMeasure,
        FormulaField,
        OFWC_FieldFormulaEx,
        Folder,
        IndividualFolder,
        HierarchyArea_Hierarchy,
        SysField,
    }

    public enum enMetaFieldCategory
    {
        Text = 0,
        DIMENSION,
        MEASURE,
        ATTRIBUTE,
        TIME_PERIOD,
        HIERARCHY_GROUP,
        DimensionArea = DIMENSION,
        MeasureArea = MEASURE,
        AttributeArea = ATTRIBUTE,
        PeriodArea = TIME_PERIOD,
        HierarchyArea_Hierarchy_Group = HIERARCHY_GROUP,
        BU = Text,
    }

    public enum enMetaSummaryType
    {
        COUNT = 0,
        MAX,
    }

    /// <summary>Total: the whole; ANC / DES: towards the ancestors / the descendants.</summary>
    public enum enSummaryRollUpType
    {
        Total = 0,
        ANC,
        DES,
    }

    /// <summary>Only the default (0) that MetaFieldItem starts with is named; the document XML writes it.</summary>
    public enum enMetaAfterRollUpType
    {
        None = 0,
    }

    /// <summary>Only the default (0) that MetaFieldItem starts with is named; the document XML writes it.</summary>
    public enum enMetaPeriodRollUpType
    {
        None = 0,
    }

    public enum enDiagramFieldType
    {
        DimAttribute = 0,
        Calculation,
        Table,
    }

    public enum SchemaExplorerType
    {
    }
}
