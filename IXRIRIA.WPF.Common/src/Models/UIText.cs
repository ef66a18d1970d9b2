using System.Collections.Generic;

namespace IXRIRIA.WPF.Common.Models
{
    /// <summary>
    /// A text of the language dictionary, with the placeholders (e.g. "{0}") it holds.
    /// </summary>
    public class UIText
    {
        public UIText(string text, List<string> paramList)
        {
            Text = text;
            ParamList = paramList ?? new List<string>();
        }

        public string Text { get; set; }
        public List<string> ParamList { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
