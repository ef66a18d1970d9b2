using System.Collections.Generic;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Shell;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
    /// <summary>
    /// What a popup process is started with, and the JSON frame a browser page sends over the local
    /// WebSocket: the property, the command (CommandType, Name), its text parameters (Param1 is the
    /// report code, Param6 the fixed parameters), the token of the viewer it is meant for (Tag), the
    /// portal window that owns it (Handle, 0 for none) and the answer (result).
    /// </summary>
    public class RFBArgument
    {
        public MatrixProperty Property { get; set; }
        public string Tag { get; set; }
        public enCommandType CommandType { get; set; }
        public string Name { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public string Param3 { get; set; }
        public string Param4 { get; set; }
        public string Param5 { get; set; }
        public string Param6 { get; set; }
        public int Handle { get; set; }
        public object result { get; set; }

        /// <summary>The argument that opens item: its code as Param1, its fixed parameters as Param6.</summary>
        public static RFBArgument GetRFBArgument(ShellItem item)
        {
            return new RFBArgument { Param1 = item.Code, Param6 = item.Extention ?? "" };
        }

        /// <summary>
        /// The item arg opens: the repository's entry for Param1 (a new item named by its code when the
        /// server does not know it), with Param6 as its fixed parameters.
        /// </summary>
        public static ShellItem GetShellItem(RFBArgument arg, ShellModel shell)
        {
            ShellItem item = null;
            if (shell != null && !string.IsNullOrEmpty(arg.Param1))
                item = shell.GetFileInfo(arg.Param1);
            if (item == null)
                item = new ShellItem(arg.Param1, arg.Param1);
            item.Extention = arg.Param6 ?? "";
            return item;
        }

        /// <summary>
        /// Param1..Param6 up to the last one given, as the arguments of the method Name. Values that
        /// come encoded by the portal (notOriginalData) get their '&amp;' back from "&lt;@c@&gt;".
        /// </summary>
        public object[] GetParams(bool notOriginalData)
        {
            string[] all = { Param1, Param2, Param3, Param4, Param5, Param6 };
            int count = all.Length;
            while (count > 0 && all[count - 1] == null) count--;
            List<object> pars = new List<object>();
            for (int i = 0; i < count; i++)
                pars.Add(notOriginalData && all[i] != null ? all[i].Replace("<@c@>", "&") : all[i]);
            return pars.ToArray();
        }
    }
}
