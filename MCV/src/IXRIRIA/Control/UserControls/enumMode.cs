namespace IXRIRIA.Control.UserControls
{
    /// <summary>What a date picker picks: a month (YM) or a day (YMD).</summary>
    public enum enumMode
    {
        YM,
        YMD
    }
}
