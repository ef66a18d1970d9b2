using System;
using System.Data;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// A dataset's rows after a refresh, handed to the book's after-dataset macro.
    /// </summary>
    public class DataSetAfterEventArgs : EventArgs
    {
        public DataSetAfterEventArgs(string datasetName, DataTable data)
        {
            DatasetName = datasetName;
            Data = data;
        }

        public string DatasetName { get; private set; }

        public DataTable Data { get; private set; }
    }
}
