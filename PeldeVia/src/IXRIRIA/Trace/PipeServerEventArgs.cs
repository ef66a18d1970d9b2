/*
 * Event data carrying one text message, set by the constructor and changeable afterwards.
 */
using System;

namespace IXRIRIA.Trace
{
	public class PipeServerEventArgs : EventArgs
	{
		public PipeServerEventArgs(string message)
		{
			this.Message = message;
		}

		public string Message { get; set; }
	}
}
