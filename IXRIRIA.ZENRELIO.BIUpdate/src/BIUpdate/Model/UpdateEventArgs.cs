/*
 * Carries an update status to event handlers: the constructor sets one of four states, and Message
 * may be assigned afterwards.
 */
using System;

namespace IXRIRIA.ZENRELIO.BIUpdate.Model
{
    public class UpdateEventArgs : EventArgs
    {
        public enum enStatus
        {
            Complete,
            BeforeInstall,
            Cancel,
            Error
        }

        public UpdateEventArgs.enStatus Status { get; set; }

        public string Message { get; set; }

        public UpdateEventArgs(UpdateEventArgs.enStatus status)
        {
            this.Status = status;
        }
    }
}
