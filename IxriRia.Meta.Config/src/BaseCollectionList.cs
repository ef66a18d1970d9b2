using System.Collections;

namespace IxriRia.Meta.Config
{
    /// <summary>The configuration's list of servers (ServerInfoItem), written with the config XML.</summary>
    public class BaseCollectionList : ArrayList
    {
    }
}
