namespace iCANVAS.Module.ReportModel
{
    /// <summary>
    /// Where a report's tabs sit; stored in the report as its integer value.
    /// </summary>
    public enum enTabPosition
    {
        None
    }
}
