using System.Collections.Generic;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// The datasets of an iGrid design (the .ds file, JSON): { "DataSources": { "Datas": [ ... ] } }.
    /// </summary>
    public class iGridDataSource
    {
        public iGridDataSource()
        {
            DataSources = new iGridDataSourceList();
        }

        public iGridDataSourceList DataSources { get; set; }

        public class iGridDataSourceList
        {
            public iGridDataSourceList()
            {
                Datas = new List<iGridDataSetModel>();
            }

            public List<iGridDataSetModel> Datas { get; set; }
        }
    }
}
