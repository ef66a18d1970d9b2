namespace IXRIRIA.Service.Core.Util
{
    /// <summary>
    /// What a pooled spreadsheet instance is doing; anything but Ready counts as busy.
    /// </summary>
    public enum enPoolStatus
    {
        Ready,
        Open,
        DataRefresh,
    }
}
