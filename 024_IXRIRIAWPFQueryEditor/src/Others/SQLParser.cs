using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using IXRIRIA.WPF.QueryEditor.Enumerations;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Models;

namespace IXRIRIA.WPF.QueryEditor.Others
{
    /// <summary>
    /// The variables of a query (":NAME" outside quotes and comments; "::" is a cast) and their binding.
    /// </summary>
    public static class SQLParser
    {
        private static bool IsVariableChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '$' || c == '#';
        }

        /// <summary>
        /// The variables in order of appearance, each once, of the editor's default type.
        /// </summary>
        public static ObservableCollection<Variable> ParseParameters(string query)
        {
            ObservableCollection<Variable> result = new ObservableCollection<Variable>();
            if (string.IsNullOrEmpty(query))
                return result;
            int i = 0;
            while (i < query.Length)
            {
                char c = query[i];
                char next = i + 1 < query.Length ? query[i + 1] : ' ';
                if (c == '\'' || c == '"')
                {
                    int end = query.IndexOf(c, i + 1);
                    i = end < 0 ? query.Length : end + 1;
                }
                else if (c == '-' && next == '-')
                {
                    int end = query.IndexOf('\n', i);
                    i = end < 0 ? query.Length : end + 1;
                }
                else if (c == '/' && next == '*')
                {
                    int end = query.IndexOf("*/", i + 2);
                    i = end < 0 ? query.Length : end + 2;
                }
                else if (c == ':' && next == ':')
                {
                    i += 2;
                }
                else if (c == ':' && IsVariableChar(next))
                {
                    int start = i;
                    i++;
                    while (i < query.Length && IsVariableChar(query[i]))
                        i++;
                    string name = query.Substring(start, i - start);
                    if (!result.Any(v => v.Name == name))
                        result.Add(new Variable(name, EditorManager.Instance.DefaultVariableType));
                }
                else
                {
                    i++;
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces each variable by its value (strings quoted, quotes doubled), longest names first so
        /// that ":AB" is bound before ":A".
        /// </summary>
        public static string GetParameterBindedSQL(string query, ObservableCollection<Variable> variables)
        {
            if (string.IsNullOrEmpty(query) || variables == null)
                return query;
            StringBuilder sql = new StringBuilder(query);
            foreach (Variable variable in variables.OrderByDescending(v => v.Name.Length))
            {
                string value = variable.InitValue == null ? string.Empty : variable.InitValue.ToString();
                if (variable.Type == VariableType.String)
                    value = "'" + value.Replace("'", "''") + "'";
                sql.Replace(variable.Name, value);
            }
            return sql.ToString();
        }

        /// <summary>
        /// The query bound for the server's syntax check: a variable without a value gets a neutral one
        /// ('' or 0) so that the statement parses.
        /// </summary>
        public static string GetParameterBindedSQLForSyntaxCheck(string query, ObservableCollection<Variable> variables)
        {
            ObservableCollection<Variable> found = ParseParameters(query);
            foreach (Variable variable in found)
            {
                Variable given = variables == null ? null : variables.FirstOrDefault(v => v.Name == variable.Name);
                if (given != null)
                {
                    variable.Type = given.Type;
                    variable.InitValue = given.InitValue;
                }
                if ((variable.InitValue == null || variable.InitValue.ToString().Length == 0) && variable.Type == VariableType.Numeric)
                    variable.InitValue = 0;
            }
            return GetParameterBindedSQL(query, found);
        }
    }
}
