namespace IXRIRIA.WPF.Common.Models
{
    /// <summary>
    /// The editor's UI languages, under every spelling the callers use.
    /// </summary>
    public enum LanguageCode
    {
        ENG,
        KOR,
        JP,
        GR,
        PL,
        VIN,
        KR = KOR,
    }
}
