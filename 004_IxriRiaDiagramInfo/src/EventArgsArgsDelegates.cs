/*
 * Event-argument carriers for table field events: one holds the list of fields whose status
 * changed, the other holds the single field that was double-clicked, and neither has logic of its
 * own.
 */
using System;
using System.Collections.Generic;

namespace IxriRia.Diagram.Info
{
    #region ---------------Event Args--------------------

    /// <summary>
    /// Field Info Status Change Event Args
    /// </summary>
    public class TableFieldInfoStatusChangeEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Starts as an empty list, so handlers can enumerate it before anything is assigned.
        /// </summary>
        private List<TableFieldInfo> mTableFields = new List<TableFieldInfo>();

        #endregion

        #region Properties

        public List<TableFieldInfo> TableFields
        {
            get { return mTableFields; }
            // Stores the caller's list reference itself.
            set { mTableFields = value; }
        }

        #endregion
    }


    /// <summary>
    /// Field double click Event Args
    /// </summary>
    public class FieldDoubleClickEventArgs : EventArgs
    {
        #region Fields

        TableFieldInfo fld;

        #endregion

        #region Construction

        /// <summary>
        /// Leaves Field null until it is set.
        /// </summary>
        public FieldDoubleClickEventArgs()
        {
        }

        public FieldDoubleClickEventArgs(TableFieldInfo fld)
        {
            Field = fld;
        }

        #endregion

        #region Properties

        public TableFieldInfo Field
        {
            get { return fld; }
            set { fld = value; }
        }

        #endregion 
    }
    #endregion

}
