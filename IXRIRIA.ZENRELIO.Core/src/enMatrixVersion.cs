namespace IXRIRIA.ZENRELIO.Core
{
    /// <summary>The product generation a client reports in its application info.</summary>
    public enum enMatrixVersion
    {
        Version4 = 4,
        Version5 = 5,
        Version6 = 6,
    }
}
