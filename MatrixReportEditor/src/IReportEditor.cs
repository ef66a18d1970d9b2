using System;
using System.Windows.Forms;  
using System.Runtime.InteropServices;
using MatrixReportEditor;

namespace MatrixReportEditor
{
	/// <summary>
	/// 성능정보를 보여주기 위해 사용됨 - WEB 에서 Script를 사용하기 위한목적임
	/// 성능 정보를 구분하기 위해 Constants
	/// </summary>
	[ComVisible(false)]
	public enum enDebugType
	{
		/// <summary>
		/// WriteLog takes this type as an int, so callers across COM send plain numbers: env is 0,
		/// and each member counts up by one, up to ServerSQL at 5. Reordering or inserting members
		/// changes what those numbers mean.
		/// </summary>
		env=0,      //APIService의 ENV 
		Performance,//Performance검색시 
		Error,      //Error시  
		Debug,      //Debug시 
		SQL,        //SQL문장이 넘어왔을때 
		ServerSQL,
	};

	/// <summary>
	/// 샘플 보고서를 다운받기 위해 보고서의 종류를 Constants
	/// </summary>
	public enum enExecuteType
	{
		/// <summary>
		/// The values are pinned explicitly from 0 to 5, so each name keeps its number even if
		/// members are reordered.
		/// </summary>
		Schema = 0,
		Entity = 1,
		EntitySearch = 2,
		Attribute = 3,
		DataList = 4,
		ConnectionList =5
	};

	/// <summary>
	/// 자동보관 모드 설정
	/// </summary>
	public enum enAutoSaveMode
	{
		/// <summary>
		/// System is 0, which makes it the value an unset field of this type holds.
		/// </summary>
		System = 0,
		Yes,
		No
	};
	/// <summary>
	/// Page script reaches this interface through IDispatch. Keep the Guid and every DispId as they
	/// are, and give any new member a number not already used here.
	/// </summary>
	[
	Guid("6B0BDF3D-3CAE-49C2-9937-FEC152A5E72F"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(true)]    
	public interface IReportEditor
	{
		/// <summary>
		/// ServerAPI URL 설정 ( EAI)
		/// </summary>
		/// <param name="url"></param>
		[DispId(1)]
		void setServerAPIUrl(string url);

		/// <summary>
		/// Client API URL 설정 (의뢰처) 
		/// </summary>
		/// <param name="url"></param>
		[DispId(2)]
		void setClientAPIUrl(string url);

		/// <summary>
		/// Document 설정
		/// </summary>
		/// <param name="xml"></param>
		[DispId(3)]
		void setDocument(string xml);

		/// <summary>
		/// 폼 표시
		/// </summary>
		[DispId(4)]
		void Show();

		/// <summary>
		/// 폼 숨김
		/// </summary>
		[DispId(5)]
		void Close();

		/// <param name="reportCode"></param>
		/// <param name="reportName"></param>
		[DispId(6)]
		void setReportInfo(string reportCode, string reportName);

		[DispId(7)]
		void ReadAPIDocument();

		/// <summary>
		/// Script Document를 설정/갱신
		/// </summary>
		/// <param name="xml"></param>
		[DispId(8)]
		void UpdateDocument(string xml);

		/// <summary>
		/// APIService URL 설정
		/// </summary>
		/// <param name="url"></param>
		[DispId(9)]
		void setServiceURL(string url);

		/// <summary>
		/// 이벤트 처리를 위한 인터페이스  
		/// 1. ReportEditor 처리를 위한 Function Name과 Function 포인터 전달
		/// </summary>
		/// <param name="eventname"></param>
		/// <param name="callBackfunction"></param>
		[DispId(10)]
		void attachEventListener(string eventname, object callBackfunction);

		/// <summary>
		/// 각 트리의 Document를 반환
		/// </summary>
		/// <returns></returns>
		[DispId(11)]
		string getDocument();

		/// <summary>
		/// 일반화된 Add Control(버튼, 레이블, 등등) 에 대한 이벤트를 처리함
		/// </summary>
		/// <param name="eventName"></param>
		/// <param name="originalName"></param>
		[DispId(12)]
		void addControlEvent(string eventName, string originalName);

		/// <summary>
		/// Document 암호화 여부 설정
		/// </summary>
		/// <param name="value">true/false</param>
		[DispId(13)]
		void setEncrypted(bool value);

		/// <summary>
		/// Debug창에 정보를 Write
		/// </summary>
		/// <param name="type"></param>
		/// <param name="key"></param>
		/// <param name="value"></param>
		[DispId(14)]
		void WriteLog(int type, string key, string value);

		/// <summary>
		/// Error발생시 스크립터 정보를 설정
		/// </summary>
		/// <param name="key"></param>
		/// <param name="msg"></param>
		/// <param name="lineNo"></param>
		[DispId(16)]
		void SetScriptError(string key,string msg, int lineNo);
		
		/// <summary>
		/// Machine을 확인하기 위해 UserCode를 전달, 전달된 USERCODE가 허용된 값과 틀릴경우에는 Document를 로딩하지 않음
		/// </summary>
		/// <param name="userCode"></param>
		[DispId(17)]
		void setUserCode(string userCode, bool encrypted);
		
		/// <summary>
		/// 문서 Modefied가 발생했을때 문서를 갱신시켜줌
		/// </summary>
		[DispId(18)]
		bool SaveDocument();

		/// <summary>
		/// The property is addressed only by its name string, and GetPropertie reads back under the
		/// same name.
		/// </summary>
		[DispId(19)]
		void SetPropertie(string name, string value);

		[DispId(20)]
		string GetPropertie(string name);

		/// <summary>
		/// The five object arguments arrive as untyped variants from script, so each one may hold
		/// any type or none.
		/// </summary>
		[DispId(21)]
		void ShowWindow(string id, object arg1, object arg2, object arg3, object arg4, object arg5);

		[DispId(22)]
		void ShowDialogWindow(string id, object arg1, object arg2, object arg3, object arg4, object arg5);

		[DispId(23)]
		void DisposeMemory(string title);

		[DispId(24)]
		void PrintExcel(string templatePath, string reportPath, int mode, string vbaName, string message);
	}

	/// <summary>
	/// 트리에 표시할 노드 종류를 정의함
	/// </summary>
	public enum enNodeType
	{
		/// <summary>
		/// These numbers are implicit from 0 in declaration order. Folders do not always sit next
		/// to their item kind, so do not rely on a fixed offset between a folder and its items.
		/// </summary>
		ClientScriptFolder=0,
		ClientScript,
		ServerScript,
		ServerScriptFolder,
		SQL,
		SQLFolder,
		LogFile,
		DocumentFolder,
		Form,
		Control
	};

	/// <summary>
	/// SQLBuilder에서 Condition에 사용될 파라메터 타입 정의
	/// </summary>
	public enum enQueryParamType
	{
		/// <summary>
		/// Numeric is 0 and so is the default.
		/// </summary>
		Numeric =0,
			String
	};

	/// <summary>
	/// 데이타 종류정의
	/// </summary>
	public enum enDataType
	{
		String = 0,
			Number,
			DateTime
	};

	/// <summary>
	/// QueryBuilderDesignTimeControl에서 인텔리센스를 위해 구분할 메타 정보 종류 
	/// </summary>
	public enum enMetaType
	{
		None = 0,
		Table,
		View,
		Synonym,
		Sequence,
		MaterializedView,
		ExtendTable,
		ExtendColumn,
		Schema,
		Folder,
		Column,
		MetaSchemaTableFolder,
		MetaSchemaViewFolder,
		MetaSchemaSynomFolder,
		CopyTable,
		/// <summary>
		/// The members before this one run from 0 to 14. A member added after CopyTable without a
		/// value gets 15, and one added after PublicSynonym gets 34.
		/// </summary>
		PublicSynonym = 33,
	}

	/// <summary>
	/// 토큰 종류 정의
	/// </summary>
	[ComVisible(false)]
	public enum enTokenType
	{
		/// <summary>
		/// This enum is not exposed to COM, so page script never sees these values.
		/// </summary>
		Variable = 0,
		Operator,
		Function,
		Constant
	}
}
