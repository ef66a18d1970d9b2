/*
 * An IScriptParser reads a SyntaxEditor document at a character offset against an APIDocument. It
 * returns member-list services, parameter strings or help. Each service fills an IntelliPrompt
 * member list or says whether it has a named member.
 */
using System.Collections.Specialized;
using ActiproSoftware.SyntaxEditor;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MatrixScriptEditor {
    [ComVisible(false)]
    public interface ISupoortPromptMemberListService {
        void FillPropptMemberList(IntelliPromptMemberList memberList);
        string Name { get; set; }

        bool HasMember(string name);
    }

    [ComVisible(false)]
    public interface IScriptParser {
        ISupoortPromptMemberListService getPromptMember(APIDocument api, ActiproSoftware.SyntaxEditor.Document doc, int offset);
        ISupoortPromptMemberListService getEnumValues(APIDocument api, ActiproSoftware.SyntaxEditor.Document doc, int offset);

        /// <summary>
        /// Unlike the other lookups, this one returns plain strings rather than a service.
        /// </summary>
        StringCollection getPromptParameters(APIDocument api, ActiproSoftware.SyntaxEditor.Document doc, int offset);
        ISupoortPromptMemberListService getHelpInfo(APIDocument api, ActiproSoftware.SyntaxEditor.Document doc, int offset);
    }
}
