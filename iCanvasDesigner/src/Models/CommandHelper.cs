/*
 * Routes menu commands to one active IMenuCommandSupport control held in static state. Controls
 * register with ActiveControl and leave with DeActiveControl, and CanExecute and Execute ask that
 * control. OnMenuExecuteArgs carries a command and a tag for menu events.
 */
using System;

namespace iCanvasDesigner.Models
{
    public static class CommandHelper
    {
        static private IMenuCommandSupport CommandSupportControl { get; set; }

        static public void ActiveControl(IMenuCommandSupport ctl)
        {
            CommandSupportControl = ctl;
        }
        static public void DeActiveControl(IMenuCommandSupport ctl)
        {          
            // Clears only if ctl is still the active control, so a control that leaves after
            // another has taken over does not unregister the newer one.
            if (CommandSupportControl == ctl)
            {
                CommandSupportControl = null;
            }
        }

        static public bool? CanExecute(enMenuCommandType t)
        {
            if (CommandSupportControl != null)
            {
                if (CommandSupportControl.SupportExecute(t))
                {
                    return CommandSupportControl.CanExecute(t);
                }
            }
            // Null means either no control is active or the active control does not support the
            // command.
            return null;
        }

        /// <summary>
        /// null : can't execute
        /// true : success
        /// false : fail
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        static public bool? Execute(enMenuCommandType t)
        {
            if (CommandSupportControl != null)
            {
                // With an active control, an unsupported or currently disabled command returns
                // false. Null comes only when no control is active.
                if (CommandSupportControl.SupportExecute(t) && CommandSupportControl.CanExecute(t))
                {
                    return CommandSupportControl.Execute(t);
                }
                else return false;            
            }
            return null;
        }
    }
    public class OnMenuExecuteArgs : EventArgs
    {
        public OnMenuExecuteArgs(enMenuCommandType t, object tag)
        {
            Command = t;
            Tag = tag;
        }
        public enMenuCommandType Command { get; set; }
        public object Tag { get; set; }
        public bool CanExecute { get; set; }
        public bool Handled { get; set; }
    }
}
