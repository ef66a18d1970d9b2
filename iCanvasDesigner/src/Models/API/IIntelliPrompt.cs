/*
 * Declares three editor prompt contracts, all hidden from COM. IIntelliPrompt handles editor
 * trigger and key events and works from an APIDocument. IScriptParser reads an APIDocument and a
 * Document at a character offset. It returns either parameter strings or
 * ISupoortPromptMemberListService objects, the same type that FindHelpService returns. Those
 * objects fill an IntelliPromptMemberList and answer member lookups by name.
 */
using System.Runtime.InteropServices;
using ActiproSoftware.SyntaxEditor;
using System.ComponentModel;
namespace iCanvasDesigner.Models.API
{
    /// <summary>
    /// ComVisible(false) keeps this interface out of the assembly's COM type library even if the
    /// assembly is COM-visible.
    /// </summary>
    [ComVisible(false)]
    public interface IIntelliPrompt
    {
        /// <summary>
        /// mymainmenu 注入TriggerActivated方法到按键中
        /// </summary>
        /// <param name="e"></param>
        void TriggerActivated(SyntaxEditor editor, TriggerEventArgs e);

        /// <summary>
        /// mymainmenu 注入keyTyping方法到按键中
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="e"></param>
        void KeyTyping(SyntaxEditor editor, KeyTypingEventArgs e);

        /// <summary>
        /// mymainmenu注入API方法
        /// </summary>
        APIDocument API { get; set; }

        void FindEnumerationValues(SyntaxEditor editor);
        void IntelliPromptMemberListClosed(SyntaxEditor editor, CancelEventArgs e);
        ISupoortPromptMemberListService FindHelpService(SyntaxEditor editor);
        /// <summary>
        /// The offset is a character position in the editor's document, like the offset arguments
        /// of IScriptParser.
        /// </summary>
        void ShowMethodHelp(SyntaxEditor editor, int offset);        
    }

    [ComVisible(false)]
    public interface IScriptParser
    {
        /// <summary>
        /// Each method takes the same triple of API definitions, document and offset, so one parse
        /// position drives members, enumeration values, parameters and help.
        /// </summary>
        ISupoortPromptMemberListService getPromptMember(APIDocument api, Document doc, int offset);
        ISupoortPromptMemberListService getEnumValues(APIDocument api, Document doc, int offset);
        System.Collections.Specialized.StringCollection getPromptParameters(APIDocument api, Document doc, int offset);
        ISupoortPromptMemberListService getHelpInfo(APIDocument api, Document doc, int offset);
    }

    [ComVisible(false)]
    public interface ISupoortPromptMemberListService
    {
        void FillPropptMemberList(IntelliPromptMemberList memberList);

        string Name { get; set; }

        /// <summary>
        /// Lets callers test a name against the service's members without filling a list.
        /// </summary>
        bool HasMember(string name);
    }

}
