using System.Activities;
using System.Activities.Statements;
using System.Collections.Generic;
using System.Linq;

namespace IXRIRIA.MATRIX6.WorkFlowCore.Activities
{
    /// <summary>
    /// Walks the activities a flow holds (sequences, flowcharts, switches, ifs) below a root activity.
    /// </summary>
    public static class ActivityExtensions
    {
        public static IEnumerable<Activity> GetInnerActivities(this Activity root)
        {
            foreach (var child in GetChildren(root))
            {
                yield return child;
                foreach (var inner in child.GetInnerActivities())
                    yield return inner;
            }
        }

        private static IEnumerable<Activity> GetChildren(Activity activity)
        {
            if (activity == null) yield break;
            var seq = activity as Sequence;
            if (seq != null) { foreach (var a in seq.Activities) yield return a; yield break; }
            var chart = activity as Flowchart;
            if (chart != null)
            {
                foreach (var node in chart.Nodes)
                {
                    var step = node as FlowStep;
                    if (step != null && step.Action != null) yield return step.Action;
                }
                yield break;
            }
            var ifAct = activity as If;
            if (ifAct != null)
            {
                if (ifAct.Then != null) yield return ifAct.Then;
                if (ifAct.Else != null) yield return ifAct.Else;
                yield break;
            }
            // Switch<T> of any T: its cases and default.
            var type = activity.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Switch<>))
            {
                var cases = type.GetProperty("Cases").GetValue(activity, null) as System.Collections.IEnumerable;
                foreach (var pair in cases)
                {
                    var value = pair.GetType().GetProperty("Value").GetValue(pair, null) as Activity;
                    if (value != null) yield return value;
                }
                var def = type.GetProperty("Default").GetValue(activity, null) as Activity;
                if (def != null) yield return def;
            }
        }
    }
}
