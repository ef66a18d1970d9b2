namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// A server of the login's server list: its name and base URL.
    /// </summary>
    public class Server
    {
        public string Name { get; set; }
        public string URL { get; set; }
    }
}
