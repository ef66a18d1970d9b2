/*
 * Event argument types for table field shapes. One carries the list of fields whose checked state
 * changed, and the other carries the single field that was double-clicked. TableFieldShape raises
 * both, and each state change it sends holds a one-item list.
 */
using System;
using System.Collections.Generic;

namespace QueryBuilder.Diagram.Info
{
    public class TableFieldInfoStatusChangeEventArgs : EventArgs
    {
        private List<TableFieldInfo> mTableFields = new List<TableFieldInfo>();
        public List<TableFieldInfo> TableFields
        {
            get { return mTableFields; }
            set { mTableFields = value; }
        }
    }

    public class FieldDoubleClickEventArgs : EventArgs
    {
        public FieldDoubleClickEventArgs()
		{
		}
        public FieldDoubleClickEventArgs(TableFieldInfo fld)
        {
            this.Field = fld;
        }

        TableFieldInfo mField;
        public TableFieldInfo Field
        {
            get { return mField; }
            set { mField = value; }
        }
    }


}
