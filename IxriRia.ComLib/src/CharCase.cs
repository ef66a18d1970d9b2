namespace IxriRia.ComLib
{
    /// <summary>
    /// CharCase Enumeration
    /// Upper(1), Lower(2)
    /// </summary>
    public enum CharCase
    {
        /// <summary>
        /// Values start at 1, so default(CharCase), which is 0, is not a named member.
        /// </summary>
        Upper = 1,
        Lower = 2
    }
}
