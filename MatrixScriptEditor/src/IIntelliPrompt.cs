/*
 * Contract, hidden from COM, for handlers that react to SyntaxEditor triggers and keystrokes. A
 * handler holds an APIDocument, lists enumeration values and returns an
 * ISupoortPromptMemberListService for an editor.
 */
using ActiproSoftware.SyntaxEditor;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace MatrixScriptEditor {
    [ComVisible(false)]
    public interface IIntelliPrompt {
        void TriggerActivated(SyntaxEditor editor, TriggerEventArgs e);
        void KeyTyping(SyntaxEditor editor, KeyTypingEventArgs e);
        APIDocument API { get; set; }
        void FindEnumerationValues(SyntaxEditor editor);
        void IntelliPromptMemberListClosed(SyntaxEditor editor, CancelEventArgs e);
        ISupoortPromptMemberListService FindHelpService(SyntaxEditor editor);
    }
}
