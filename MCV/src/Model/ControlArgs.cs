/*
 * Event data carrying a control name and an optional key, which stays null when omitted.
 */
using System;

namespace MCV.Model
{
    public class ControlArgs : EventArgs
    {
        public string Key {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public ControlArgs(string name, string key = null)
        {
            Name = name;
            Key = key;
        }
    }
}
