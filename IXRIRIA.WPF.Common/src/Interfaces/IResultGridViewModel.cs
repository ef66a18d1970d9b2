using System;
using System.Data;
using System.Windows.Controls;

namespace IXRIRIA.WPF.Common.Interfaces
{
    public interface IResultGridViewModel
    {
        DataView DataView { get; set; }
        void SetColumns(ListView view, string[] columns, string[] visualColumns, double[] widths, double height, double fontSize);
        void SetCellTemplate(ListView view, string path, int index, Type type);
        void Clear(ListView view);
    }
}
