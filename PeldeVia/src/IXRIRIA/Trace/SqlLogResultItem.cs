/*
 * Receives the server's JSON reply: a return code, log text and a message.
 */
using System.Windows.Forms;


using System.Diagnostics;





namespace IXRIRIA.Trace

{
    public class SqlLogResultItem

    {



        public string retCode { get; set; }
        public string logstr { get; set; }
        public string retMsg { get; set; }

    }

}
