/*****************************************
* 딜레이
******************************************/
using System;
using System.Activities;
using System.Activities.Statements;
using System.ComponentModel;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    /// <summary>
    /// Wraps the built-in Delay so the designer can show its own view for it.
    /// </summary>
    [Designer(typeof(DelayExDesigner))]
    public sealed class DelayEx : NativeActivity
    {
        public InArgument<TimeSpan> Duration { get; set; }

        private Delay Delay = new Delay();

        private Variable<TimeSpan> durationValue = new Variable<TimeSpan>();

        /// <summary>
        /// Duration is registered on this activity and its value is handed to the inner Delay
        /// through an implementation variable, so the inner activity sees the value the user bound.
        /// </summary>
        protected override void CacheMetadata(NativeActivityMetadata metadata) {
            RuntimeArgument durationArgument = new RuntimeArgument("Duration", typeof(TimeSpan), ArgumentDirection.In, true);
            metadata.Bind(Duration, durationArgument);
            metadata.AddArgument(durationArgument);
            metadata.AddImplementationVariable(durationValue);
            Delay.Duration = new InArgument<TimeSpan>(durationValue);
            metadata.AddImplementationChild(Delay);
        }

        protected override void Execute(NativeActivityContext context) {
            // The inner Delay is scheduled as a child; this step finishes when it completes.
            durationValue.Set(context, Duration.Get(context));
            context.ScheduleActivity(Delay, OnCompleted);
        }

        private void OnCompleted(NativeActivityContext context, ActivityInstance inst) {
            
        }
    }
}
