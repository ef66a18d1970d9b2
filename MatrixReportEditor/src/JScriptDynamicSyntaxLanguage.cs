using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ActiproSoftware.SyntaxEditor;

namespace MatrixReportEditor
{
    /// <summary>
    /// The language the JScript, Java and SQL definitions name (SyntaxLanguageTypeName): the editor's
    /// IntelliPrompt on the API document, through JScriptParser. "." lists the members of what stands
    /// before it, "(" shows the method's parameters, FindEnumerationValues lists the enumeration
    /// values an argument or property takes.
    /// </summary>
    [ComVisible(false)]
    public class JScriptDynamicSyntaxLanguage : DynamicSyntaxLanguage, IIntelliPrompt
    {
        private readonly JScriptParser mParser = new JScriptParser();

        public APIDocument API { get; set; }

        public void TriggerActivated(SyntaxEditor editor, TriggerEventArgs e)
        {
            if (e.Trigger.Key == "MemberListTrigger")
                ShowMemberList(editor, mParser.getPromptMember(API, editor.Document, editor.Caret.Offset));
        }

        public void KeyTyping(SyntaxEditor editor, KeyTypingEventArgs e)
        {
            if (e.KeyChar == '(') ShowMethodHelp(editor, editor.Caret.Offset);
            else if (e.KeyChar == ')') editor.IntelliPrompt.ParameterInfo.Hide();
        }

        public void FindEnumerationValues(SyntaxEditor editor)
        {
            ShowMemberList(editor, mParser.getEnumValues(API, editor.Document, editor.Caret.Offset));
        }

        public void IntelliPromptMemberListClosed(SyntaxEditor editor, CancelEventArgs e)
        {
            editor.IntelliPrompt.ParameterInfo.Hide();
        }

        public ISupoortPromptMemberListService FindHelpService(SyntaxEditor editor)
        {
            return mParser.getHelpInfo(API, editor.Document, editor.Caret.Offset);
        }

        public void ShowMethodHelp(SyntaxEditor editor, int offset)
        {
            if (API == null) return;
            StringCollection parameters = mParser.getPromptParameters(API, editor.Document, offset);
            if (parameters == null || parameters.Count == 0) return;
            editor.IntelliPrompt.ParameterInfo.Info.Clear();
            foreach (string text in parameters) editor.IntelliPrompt.ParameterInfo.Info.Add(text);
            editor.IntelliPrompt.ParameterInfo.Show(offset);
        }

        private void ShowMemberList(SyntaxEditor editor, ISupoortPromptMemberListService service)
        {
            if (API == null || service == null) return;
            IntelliPromptMemberList list = editor.IntelliPrompt.MemberList;
            list.Clear();
            service.FillPropptMemberList(list);
            list.Show();
        }
    }
}
