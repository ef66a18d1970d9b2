namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// The "Command" numbers of the messages a client sends to the local agent (ws://127.0.0.1:7801/cmd).
    /// </summary>
    public enum DeskTopFunctionCommand
    {
        /// <summary>Open a popup process with the property JSON (the designer sends the literal 15).</summary>
        NewProcessPopup = 15,
        /// <summary>Start Filename with Param.</summary>
        ExcuteProcessArgument = 16,
        /// <summary>Download and install a designer package.</summary>
        InstallPackage = 17,
    }
}
