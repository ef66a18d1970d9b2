/*
 * Carries the list of table fields whose checked state changed. TableFieldShape raises it with a
 * one-item list each time a field's checkbox expands or collapses.
 */
using System;
using System.Collections.Generic;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// 테이블 상세항목 상태 변경 이벤트 핸들러
    /// </summary>
    public class TableFieldInfoStatusChangeEventArgs : EventArgs
    {
        /// <summary>
        /// The list starts empty. The handlers that raise this event replace it with a new list
        /// holding only the changed field.
        /// </summary>
        private List<TableFieldInfo> mTableFields = new List<TableFieldInfo>();
        public List<TableFieldInfo> TableFields
        {
            get
            {
                return mTableFields;
            }
            set
            {
                mTableFields = value;
            }
        }
    }
}
