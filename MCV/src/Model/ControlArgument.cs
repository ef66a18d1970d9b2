/*
 * Event data that carries a control's name and its value as two strings.
 */
using System;

namespace MCV.Model
{
    public class ControlArgument : EventArgs
    {
        public string ControlName { get; set; }
        public string ControlValue { get; set; }
    }

}
