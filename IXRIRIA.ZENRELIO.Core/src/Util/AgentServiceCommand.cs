namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Commands of the agent service itself (as against the desktop functions it runs).
    /// </summary>
    public static class AgentServiceCommand
    {
        public enum AgentServiceCommandType
        {
            /// <summary>Start the Excel agent pool.</summary>
            StartAgent = 1,
        }
    }
}
