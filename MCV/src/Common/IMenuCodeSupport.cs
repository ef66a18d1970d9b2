namespace MCV.Common
{
    /// <summary>
    /// A menu item or toolbar image that names the control to add (MenuCode).
    /// </summary>
    public interface IMenuCodeSupport
    {
        string MenuCode { get; set; }
    }
}
