/*
 * Turns an exception into a two-section text message through one lazily created shared instance.
 */
using System;
using System.Linq;
using System.Text;

namespace IXRIRIA.WPF.Common.Others
{
    public class ExceptionBuilder
    {
        private ExceptionBuilder()
        {

        }

        private static ExceptionBuilder instance = null;
        public static ExceptionBuilder Instance
        {
            get
            {
                if (instance == null)
                    instance = new ExceptionBuilder();
                return instance;
            }
        }

        /// <summary>
        /// Output is a header, the message, a blank line, a second header, then the stack trace; a
        /// never-thrown exception's null StackTrace appends nothing.
        /// </summary>
        public string BuildErrorMessage(Exception Ex)
        {
            var sb = new StringBuilder();
            sb.Append("Error Message : \n");
            sb.Append(Ex.Message);
            sb.Append("\n\nStack Trace : \n");
            sb.Append(Ex.StackTrace);
            return sb.ToString();
        }
    }
}
