namespace MCV.Model
{
    /// <summary>Where a list control's data comes from.</summary>
    public enum enDataSourceType
    {
        ReportSource,
        ServerSource,
        MetaSource,
        PARSE,
        SELECT,
        eurologik,
        database
    }

    /// <summary>Which data sources the data source editor offers.</summary>
    public enum enDataSourceSupprtType
    {
        Both,
        ReportOnly,
        ServerOnly
    }

    /// <summary>What started a refresh.</summary>
    public enum enRefreshSource
    {
        AutoRefresh,
        doRefresh,
        AfterRefresh
    }

    /// <summary>Progress of one control's refresh.</summary>
    public enum enRefreshState
    {
        Ready,
        SQLRead,
        WaitResponse,
        Completed,
        Canceled,
        Error
    }

    /// <summary>When a list control refreshes its data.</summary>
    public enum enRefreshType
    {
        None,
        Initialize,
        Click,
        SheetActive
    }

    /// <summary>How the search words of a code popup are combined.</summary>
    public enum enFilterOption
    {
        And,
        Or
    }

    /// <summary>Which columns a code popup searches.</summary>
    public enum enFilterTargetOption
    {
        Name,
        CodeOrName
    }

    /// <summary>Type of a data source column.</summary>
    public enum enColumnDataType
    {
        String
    }

    /// <summary>Type of a data source parameter.</summary>
    public enum enParamType
    {
        StringType,
        Numeric
    }

    /// <summary>How the two dates of a between-picker follow each other.</summary>
    public enum enActiveSyncType
    {
        None,
        Updown
    }

    /// <summary>What a mouse drag on a selection does.</summary>
    public enum enMouseMoveAction
    {
        Move,
        ResizeLeftTop,
        ResizeCenterTop,
        ResizeRightTop,
        ResizeLeftMiddle,
        ResizeRightMiddle,
        ResizeLeftBottom,
        ResizeCenterBottom,
        ResizeRightBottom
    }
}
