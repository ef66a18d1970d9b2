using System.Text.RegularExpressions;

namespace iCanvasDesigner.Component.Editor
{
    /// <summary>
    /// The client (page) script editor: the same JScript editor as the server script's (language, syntax check,
    /// IntelliPrompt), fed with the client API catalogue (ClientScriptView).
    /// </summary>
    public class JScriptEditor : ServerScriptEditor
    {
        /// <summary>
        /// Whether the line holds the word as a whole script name, not as a part of a longer one.
        /// </summary>
        public static bool HasVariable(string line, string word)
        {
            return Regex.IsMatch(line, @"(?<![\w$])" + Regex.Escape(word) + @"(?![\w$])");
        }
    }
}
