using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;

namespace iCANVAS.Module.WebService
{
    /// <summary>
    /// Save settings of one column of a DataTable: how QueryGenerator and TransPacket write it.
    /// </summary>
    public class DataColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public enKeyType KeyType { get; set; }
        public enSaveMode SaveMode { get; set; }
        public enDataType DataType { get; set; }
    }
}
