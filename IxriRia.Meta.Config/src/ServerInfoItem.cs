namespace IxriRia.Meta.Config
{
    /// <summary>An entry of ConfigHelper.ServerList; nothing in the repository reads its fields.</summary>
    public class ServerInfoItem
    {
    }
}
