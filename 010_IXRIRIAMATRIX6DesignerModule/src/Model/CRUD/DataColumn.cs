namespace IXRIRIA.MATRIX6.DesignerModule.Model.CRUD
{
    /// <summary>A column of the packet a batch step sends (name and CUD data type C/N/S).</summary>
    public class DataColumn
    {
        public string Name { get; set; }
        public string DataType { get; set; }
    }
}
