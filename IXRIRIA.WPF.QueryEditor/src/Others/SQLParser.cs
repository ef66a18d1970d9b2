using System.Collections.Generic;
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
            foreach (KeyValuePair<int, string> found in FindVariables(query))
            {
                if (!result.Any(v => v.Name == found.Value))
                    result.Add(new Variable(found.Value, EditorManager.Instance.DefaultVariableType));
            }
            return result;
        }

        /// <summary>
        /// Each variable of the query outside quotes and comments: its position and its name.
        /// </summary>
        private static IEnumerable<KeyValuePair<int, string>> FindVariables(string query)
        {
            if (string.IsNullOrEmpty(query))
                yield break;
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
                    yield return new KeyValuePair<int, string>(start, query.Substring(start, i - start));
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Replaces each variable that ParseParameters finds (outside quotes and comments) by its value
        /// (strings quoted, quotes doubled); text in literals and comments stays as written.
        /// </summary>
        public static string GetParameterBindedSQL(string query, ObservableCollection<Variable> variables)
        {
            if (string.IsNullOrEmpty(query) || variables == null)
                return query;
            StringBuilder sql = new StringBuilder();
            int last = 0;
            foreach (KeyValuePair<int, string> found in FindVariables(query))
            {
                Variable variable = variables.FirstOrDefault(v => v.Name == found.Value);
                if (variable == null)
                    continue;
                string value = variable.InitValue == null ? string.Empty : variable.InitValue.ToString();
                if (variable.Type == VariableType.String)
                    value = "'" + value.Replace("'", "''") + "'";
                sql.Append(query, last, found.Key - last).Append(value);
                last = found.Key + found.Value.Length;
            }
            return sql.Append(query, last, query.Length - last).ToString();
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
