/*
 * Event data that carries two TableInfo values, passed in as from and to, together with a
 * DataTable. The constructor stores each one through its property, and every property stays
 * writable afterwards.
 */
using System;
using QueryBuilder.Diagram.Info;
using System.Data;

namespace QueryBuilder.Diagram.Core
{
    public class DiagramTableChangeEventArgs : EventArgs
    {
        private TableInfo sourceTable;
        private TableInfo targetTable;
        private DataTable table;

        /// <summary>
        /// Arguments are stored as given, without null checks, so handlers receive the same
        /// DataTable instance the caller passed.
        /// </summary>
        public DiagramTableChangeEventArgs(TableInfo from, TableInfo to, DataTable table)
        {
            this.SourceTable = from;
			this.TargetTable = to;
			this.Table = table;
        }

        public TableInfo SourceTable
        {
            get => sourceTable;
            set => sourceTable = value;
        }

        public TableInfo TargetTable
        {
            get => targetTable;
            set => targetTable = value;
        }

        public DataTable Table
        {
            get => table;
            set => table = value;
        }
    }
}
