using IXRIRIA.ZENRELIO.Core;
using System;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// A dataset of an iGrid design as the .ds file (JSON) carries it.
    /// </summary>
    public class iGridDataSetModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ConnectionCode { get; set; }
        public string ConnectionName { get; set; }
        public enDBType DBType { get; set; }
        public string OwnerCode { get; set; }
        public string SelectedSchemaName { get; set; }
        public enDataSourceType SourceType { get; set; }
        public string SQL { get; set; }
        public bool WriterColumnHeader { get; set; }
        public string MetaLayout { get; set; }
        public string BindSQL { get; set; }
        public DateTime LastModifyDate { get; set; }
        public string ServiceID { get; set; }
        public long RecordCount { get; set; }
        public string OutputAddress { get; set; }
    }
}
