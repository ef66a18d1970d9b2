/*
 * Marks a row of string values with an index and an edit state that the web service exchanges.
 */
using System;

namespace iCANVAS.Module.WebService
{
    public class DataRow
    {

        public DataRow()
        {

        }

        public enRowState RowState { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// Maps the state to a one-letter code; any state outside the three cases gives an empty
        /// string.
        /// </summary>
        public string getRowStateString()
        {
            switch (RowState)
            {
                case enRowState.Created:
                    return "N";
                case enRowState.Deleted:
                    return "D";
                case enRowState.Updated:
                    return "U";
            }
            return "";
        }

        public string[] Datas { get; set; }
    }
}
