using System;
using System.Runtime.InteropServices;
using Esprima;

namespace MatrixReportEditor
{
    /// <summary>
    /// Checks a script's JavaScript syntax (Esprima's parser) and reports the result, with the line of
    /// the first error, through OnScriptTestEnd.
    /// </summary>
    [ComVisible(false)]
    public class JScriptChecker
    {
        public event EventHandler<ScriptDebugArgs> OnScriptTestEnd;

        public void CheckScript(string script)
        {
            ScriptDebugArgs result;
            try
            {
                new JavaScriptParser(new ParserOptions { Tolerant = false }).ParseScript(script ?? "");
                result = new ScriptDebugArgs(true, -1, "");
            }
            catch (ParserException ex)
            {
                result = new ScriptDebugArgs(false, ex.LineNumber, ex.Description);
            }
            if (OnScriptTestEnd != null) OnScriptTestEnd(this, result);
        }
    }
}
