#region System used namespace
using System;
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enRequestType
	/// </summary>
	public enum enRequestType
	{
		/// <summary>
		/// Values 0 to 5 share tag 0x0001, login uses 0x0100 and connect 0x1000; the enum value
		/// itself is not the tag.
		/// </summary>
		reqOpen = 0,	// Tag => 0x0001
		reqExecute = 1,	// Tag => 0x0001
		reqExecuteDML = 2,	// Tag => 0x0001
		reqExecuteService = 3,	// Tag => 0x0001
		reqSendRepositoryLog = 4,	// Tag => 0x0001	Schema, ReportLog. 실행전 보고서에 대한 정보를 레파지에 서버에 Send한다.
		reqStop = 5,	// Tag => 0x0001
		reqLogin = 6,	// Tag => 0x0100
		reqConnect = 7,	// Tagg => 0x1000
		/// <summary>
		/// Requests from 8 onward carry no tag note here.
		/// </summary>
		reqDownloadFile = 8,
		reqUploadFile = 9,
		reqRefresh = 10,
		reqPost = 11,
		reqExport = 12,
		reqLicenseCheck = 13,
		reqSQLSyntaxCheck = 14,	//SQL Syntax Checking for QueryService Type
		reqMETAService = 15,
		// Spellings other parts use.
		Select = reqExecute, SELECT = reqExecute, Query = reqExecute, DataQuery = reqExecute, RetrieveDB = reqExecute,
		Update = reqExecuteDML, ExecuteDML = reqExecuteDML,
		DownloadFile = reqDownloadFile,
		ResourceFilePost = reqUploadFile,
		QuerySyntaxCheck = reqSQLSyntaxCheck, SQLSYNTAXCHECK = reqSQLSyntaxCheck,
		Post = reqPost, Da = reqPost, Aq = reqPost, FORM_DATA = reqPost, KEYVALUE = reqPost, TYPE_APPLICATION_FORMURLENCORD = reqPost,
		UserDefined = reqPost, Page = reqPost, Raw = reqPost, XML = reqPost, Auto = reqPost,
	}
}
