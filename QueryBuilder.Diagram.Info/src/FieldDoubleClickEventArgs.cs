/*
 * Event data that carries the TableFieldInfo whose row was clicked twice within the double-click
 * window. The parameterless constructor leaves Field null.
 */
using System;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// 필드 선택 이벤트 핸들러
    /// </summary>
    public class FieldDoubleClickEventArgs : EventArgs
    {
        public FieldDoubleClickEventArgs()
            : base()
        {

        }

        public FieldDoubleClickEventArgs(TableFieldInfo fld)
        {
            this.Field = fld;
        }

        public TableFieldInfo Field { get; set; }
    }
}
