namespace MCV.Model
{
    /// <summary>
    /// A control that is enabled or disabled by the server's authority check for its code.
    /// </summary>
    public interface IAuthorityCodeSupport
    {
        string AuthorizationCode { get; set; }

        bool HasAuthorization { get; set; }
    }
}
