/*
 * Groups named data tables and can reorder them by a comma-separated list of names.
 */
using System;
using System.Collections.Generic;

namespace iCANVAS.Module.WebService
{
    public class DataSet
    {

        public string Name { get; set; }
        public string Caption { get; set; }
        public List<DataTable> DataTables { get; set; }
        public void SortByNames(string names)
        {
            // An empty list or "*" keeps the current order.
            if (string.IsNullOrEmpty(names) || names.Equals("*"))
            {
            }
            else
            {
                string[] nms = names.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<DataTable> tmpTables = new List<DataTable>();

                foreach (string nm in nms)
                {
                    foreach (DataTable dt in DataTables)
                    {
                        // Names are matched exactly and case-sensitively, and only the first table
                        // with that name is taken.
                        if (dt.Name.Equals(nm))
                        {
                            tmpTables.Add(dt);
                            break;
                        }
                    }
                }
                // The new order replaces the old one only when every table was matched; e.g. "A,B"
                // over tables A, B and C finds two of three and changes nothing.
                if (tmpTables.Count == DataTables.Count)
                {
                    DataTables = tmpTables;
                }
            }
        }
    }
}
