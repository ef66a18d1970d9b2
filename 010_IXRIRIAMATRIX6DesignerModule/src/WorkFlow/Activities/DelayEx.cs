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

        /// <summary>
        /// Duration is copied onto the inner Delay before it is registered, so the inner activity
        /// sees the argument the user bound.
        /// </summary>
        protected override void CacheMetadata(NativeActivityMetadata metadata) {
            Delay.Duration = Duration;
            metadata.AddImplementationChild(Delay);
        }

        protected override void Execute(NativeActivityContext context) {
            // The inner Delay is scheduled as a child; this step finishes when it completes.
            context.ScheduleActivity(Delay, OnCompleted);
        }

        private void OnCompleted(NativeActivityContext context, ActivityInstance inst) {
            
        }
    }
}
