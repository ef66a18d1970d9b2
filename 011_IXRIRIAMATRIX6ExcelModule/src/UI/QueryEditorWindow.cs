using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Windows;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The add-in's query editor window (the application's main WPF window while it is open); the
    /// sheet write it was opened for, if any, is WriteArgs.
    /// </summary>
    public class QueryEditorWindow : Window
    {
        private readonly AddinModule _module;

        public QueryEditorWindow(AddinModule module, DatasetModel ds)
        {
            _module = module;
            Dataset = ds;
            Title = "Query Editor";
            Width = 1024;
            Height = 768;
        }

        public DatasetModel Dataset { get; private set; }

        public SheetWriteArgs WriteArgs { get; set; }
    }
}
