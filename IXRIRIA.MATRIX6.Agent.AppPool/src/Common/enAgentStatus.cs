namespace IXRIRIA.MATRIX6.Agent.AppPool.Common
{
    /// <summary>
    /// State of a pool item: waiting in the pool or handed out.
    /// </summary>
    public enum enAgentStatus
    {
        Ready = 0,
        Running = 1,
    }
}
