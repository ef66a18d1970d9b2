namespace MCV.Model
{
    /// <summary>
    /// A control that names the controls (LinkedControl) refreshed after its value changes.
    /// </summary>
    public interface IAfterRefreshSupport
    {
        string LinkedControl { get; set; }
    }
}
