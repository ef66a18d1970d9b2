/*
 * Collects every inner activity of type T from the implementations of a list of activity builders
 * into one sequence. The OfType filters and Concat calls are deferred, so the filtering runs only
 * when the caller enumerates the result.
 */
using System.Linq;
using System.Collections.Generic;
using System.Activities;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public static class ActivityHelper
    {
        public static void SetToolTip(object obj, string message)
        {
        }
    }



    public static class ActivityHelper<T>
    {
        public static IEnumerable<T> GetActivitys(List<ActivityBuilder> items)
        {
            // Stays null when the list is empty or holds only null builders, so callers get null
            // rather than an empty sequence.
            IEnumerable<T> result = null;

            foreach (var builder in items)
            {
                if (builder == null)
                    continue;

                if (result == null)
                    result = builder.Implementation.GetInnerActivities().OfType<T>();
                else
                    result = result.Concat(builder.Implementation.GetInnerActivities().OfType<T>());
            }

            return result;
        }
    }

}
