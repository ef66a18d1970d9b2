// Stand-in: the workflow add-in's local collection (the add-in is not in the repository). It keeps the
// workflow ids it was told to update, in order.
using System.Collections.Generic;

namespace ExcelAddIn
{
    public static class Localcoll
    {
        private static readonly List<int> UpdatedWorkflows = new List<int>();

        public static void UpdateLocalCollection(int wfId)
        {
            lock (UpdatedWorkflows) UpdatedWorkflows.Add(wfId);
        }
    }
}
