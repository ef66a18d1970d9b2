/*
 * Holds a server's URL and name as two public string fields, with no behavior.
 */
using System;

namespace IXRIRIA.MATRIX6.ExcelModule.UI.SKI
{
    public class ServerModel
    {
        public String ServerURL;
        public String ServerName;

        public ServerModel()
        {

        }
    }
}
