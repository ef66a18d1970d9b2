using System;
using System.Collections.ObjectModel;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    /// <summary>A request to pick the Excel cell a table column of a batch step is linked to.</summary>
    public class OnLinkedCellCellEventArgs : EventArgs
    {
        public ObservableCollection<TableModel> TableList { get; set; }
        public TableModel CurrntTableModel { get; set; }
    }
}
