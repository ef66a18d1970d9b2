using System;
using System.Windows;

namespace iCanvasBrowser
{
    /// <summary>
    /// The browser's start URL and the window.open feature string.
    /// </summary>
    public static class Utility
    {
        /// <summary>The URL the browser was started with (its first argument), or "" for a blank tab.</summary>
        public static string getCommandParamURL()
        {
            string[] args = Environment.GetCommandLineArgs();
            return args.Length > 1 ? args[1] : "";
        }

        /// <summary>
        /// The bounds in a window.open feature string ("left=10,top=20,width=300,height=200"); a missing size is 0.
        /// </summary>
        public static Rect getRectByParameter(string spec)
        {
            double left = 0, top = 0, width = 0, height = 0;
            foreach (string part in (spec ?? "").Split(','))
            {
                string[] pair = part.Split('=');
                double value;
                if (pair.Length != 2 || !double.TryParse(pair[1].Trim().Replace("px", ""), out value)) continue;
                switch (pair[0].Trim().ToLower())
                {
                    case "left": left = value; break;
                    case "top": top = value; break;
                    case "width": width = value; break;
                    case "height": height = value; break;
                }
            }
            return new Rect(left, top, width, height);
        }
    }
}
