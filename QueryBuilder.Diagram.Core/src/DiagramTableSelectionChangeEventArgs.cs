/*
 * Event data holding one TableShape that the constructor sets and the Table setter can replace
 * later. A null shape is stored as given.
 */
using System;
using QueryBuilder.Diagram.Info;

namespace QueryBuilder.Diagram.Core
{
    public class DiagramTableSelectionChangeEventArgs : EventArgs
    {
        private TableShape table;
		public TableShape Table
        {
            get => table;
            set => table = value;
        }

        public DiagramTableSelectionChangeEventArgs(TableShape tbl)
        {
            Table = tbl;
        }
    }
}
