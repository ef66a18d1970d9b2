using System;
using System.Data;

namespace IXRIRIA.WPF.Common.Interfaces
{
    public interface IResultGridView
    {
        void SetColumns(string[] columns, string[] visualColumns, double[] widths);
        void SetCellTemplate(string path, int index, Type type);
        void SetDataView(DataView dataView);
        void Clear();
    }
}
