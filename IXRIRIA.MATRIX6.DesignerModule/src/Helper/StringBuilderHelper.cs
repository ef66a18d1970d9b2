/*
 * Wraps a single StringBuilder in a COM-visible class, so COM callers can build a string piece by
 * piece, clear it and read it back through ToString.
 */
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    [ComVisible(true)]
    public class StringBuilderHelper
    {
        private StringBuilder _sb;

        public StringBuilderHelper()
        {
            _sb = new StringBuilder();
        }

        public override string ToString()
        {
            return _sb.ToString();
        }

        public void Append(string value)
        {
            _sb.Append(value);
        }

        public void AppendLine(string value)
        {
            _sb.AppendLine(value);
        }
        public void AppendFormat(string format, params object[] args)
        {
            _sb.AppendFormat(format, args);
        }

        public void Clear()
        {
            _sb.Clear();
        }

    }
}
