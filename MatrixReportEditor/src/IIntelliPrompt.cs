using ACM = ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor;
using System.ComponentModel;
using System.Windows.Forms;

namespace MatrixReportEditor
{
	/// <summary>
	/// Prompt멤버 서비스를 제공함.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public interface ISupoortPromptMemberListService
	{    
		/// <summary>
		/// IntelliPromptMemberListItem을 memberList에 추가한다. 
		/// </summary>
		/// <param name="memberList"></param>
		void FillPropptMemberList(IntelliPromptMemberList memberList);

		/// <summary>
		/// Namespace를 설정, 조회한다. 
		/// </summary>
		string Name { get; set;}

		/// <summary>
		/// memberList가 있는 검사한다.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		bool HasMember(string name);
	}  

	/// <summary>
	/// IScriptParser Interface
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IScriptParser
	{
		/// <summary>
		/// PromptMemberListItem 목록을 제공하는 지원객체를 얻는다.
		/// </summary>
		/// <param name="api"></param>
		/// <param name="doc"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		ISupoortPromptMemberListService getPromptMember(APIDocument api, ACM.Document doc, int offset);

		/// <summary>
		/// PromptMemberListItem 목록을 제공하는 지원객체를 얻는다.
		/// </summary>
		/// <param name="api"></param>
		/// <param name="doc"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		ISupoortPromptMemberListService getEnumValues(APIDocument api, ACM.Document doc, int offset);

		/// <summary>
		/// OnParameterInfoNeeded 를 위한 파라메터를 제공한다.
		/// </summary>
		/// <param name="api"></param>
		/// <param name="doc"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		System.Collections.Specialized.StringCollection getPromptParameters(APIDocument api, ACM.Document doc, int offset);

		/// <summary>
		/// OnMethodeTooltip 를 위해 사용될 지원객체를 얻는다.
		/// </summary>
		/// <param name="api"></param>
		/// <param name="doc"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		ISupoortPromptMemberListService getHelpInfo(APIDocument api, ACM.Document doc, int offset);
	}

	/// <summary>
	/// IIntelliPrompt Interface
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IIntelliPrompt
	{
		/// <summary>
		/// The editor raises this trigger event. The member list it opens goes through the
		/// IScriptParser calls, and each of those takes an APIDocument, a document and an offset.
		/// </summary>
		void TriggerActivated(SyntaxEditor editor, TriggerEventArgs e); // OnMemberListRequested
		void KeyTyping(SyntaxEditor editor, KeyTypingEventArgs e); // Key Removing 

		/// <summary>
		/// This is the APIDocument that member, enumeration, parameter and help lookups need.
		/// </summary>
		APIDocument API { get; set;}

		void FindEnumerationValues(ActiproSoftware.SyntaxEditor.SyntaxEditor editor);

		/// <summary>
		/// The CancelEventArgs carries a Cancel flag that the handler can set.
		/// </summary>
		void IntelliPromptMemberListClosed(ACM.SyntaxEditor editor, System.ComponentModel.CancelEventArgs e);

		/// <summary>
		/// This returns the same service type as getHelpInfo, so one HasMember and member-list
		/// contract serves both.
		/// </summary>
		ISupoortPromptMemberListService FindHelpService(ACM.SyntaxEditor editor);
		/// <summary>
		/// The offset is passed in explicitly rather than read from the caret.
		/// </summary>
		void ShowMethodHelp(ACM.SyntaxEditor editor, int offset);
	}   
}
