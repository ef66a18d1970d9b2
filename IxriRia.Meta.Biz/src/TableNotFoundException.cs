/*
 * An exception whose message names the missing table, as in Table not found [T1].
 */
using System;

namespace IxriRia.Meta.Biz
{
    public class TableNotFoundException: Exception
    {
        public TableNotFoundException(String tableName)
            : base("Table not found [" + tableName + "]")
        {
        }
    }
}
