namespace iCANVAS.Module.WebService
{
    /// <summary>
    /// Which changed rows of a table go into a packet.
    /// </summary>
    public enum enRowState
    {
        All,
        Created,
        Updated,
        Deleted
    }
}
