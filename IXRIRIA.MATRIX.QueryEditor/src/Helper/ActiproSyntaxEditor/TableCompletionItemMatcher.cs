/*
 * Matches completion items where the typed text follows a '.' or '_' in the item text, ignoring
 * case, so typing "na" finds "t.name" or "user_name".
 */
namespace IXRIRIA.MATRIX.QueryEditor.Helper.ActiproSyntaxEditor
{
	using System.Text.RegularExpressions;
	using ActiproSoftware.Windows.Controls.SyntaxEditor;
	using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
	using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
	
	public class TableCompletionItemMatcher : RegexCompletionItemMatcherBase
	{
		protected override Regex GetRegex(string text)
		{
			// Escape makes typed characters such as '*' match literally.
			return new Regex(@"[\._](" +
				Regex.Escape(text) + @")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}

		public override string Key
		{
			get
			{
				return "Custom";
			}
		}
	}
}
