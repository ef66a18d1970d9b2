namespace IxriRia.Meta.Base
{
    /// <summary>The schema loader (IxriRia.Diagram.DataLoader) of one DBMS, kept in BaseGlobal.DataLoaderCollection.</summary>
    public class DataLoaderItem : BaseItem
    {
        public DataLoaderItem(string id, string name)
            : base(id, name)
        {
        }

        public IxriRia.Diagram.DataLoader.DataLoader DataLoader { get; set; }
    }
}
