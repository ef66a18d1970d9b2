#region System used namespace
using System.Linq;


#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enErrorCode
	/// </summary>
	public enum enErrorCode {
		errNone = 0,
		/// <summary>
		/// The only negative code; callers testing for values above zero will miss it.
		/// </summary>
		errServerNotOpened = -1,	// Server is not opened or connected to specific server.
		
		// Http Access Error
		errHttpInvalidServerURL = 256,	// http invalid server url
		/// <summary>
		/// Http failures run 256 to 267; codes at 268 and above are protocol and application
		/// errors.
		/// </summary>
		errHttpSessionInitFail = 257,
		errHttpConnectionInitFail = 258,
		errHttpOpenRequestFail = 259,
		errHttpGetConfigurationFail = 260,
		errHttpSetStatusCallbackFail = 261,
		errHttpSendRequestFail = 262,
		errHttpQueryHeaders = 263,
		errHttpStatus = 264,			// no matrix transfer protocol returned => 404 not found or server status
		errHttpReadData = 265,
		errHttpReceiveResponse = 266,
		errHttpCallback = 267,
		
		errCreateRecordset = 268,		// recievd data from server is not recordset object(must be returned from server)
		errParseMAFHeader = 269,		// Not matrix metastudio dataset format
		
		errInvalidServiceArgument = 270,
		errUserNotFound = 271,	
		errInvalidPassword = 272,	
		errAuthorityFail = 273,	// Has no authority for access item on server
		errNotFoundDatabase = 274,
		errExecuteFail = 275,
		errUserCancel = 276,
		errNotFoundSheetProperty = 277,		//not found sheet property for refresh item
		errNotFountSheet = 278,		// not found sheet for refresh item
		errNoRefreshSheet = 279,	// has no need to refresh item
		errNotFoundMatrixPivotTable = 280,	// not found matrix pivot table in sheet
		errIsBusy = 281,		// process is busy
		errCopyFromRecordset = 282,	// recordset copy to sheet error from recordset
		errWriteSheet = 283,
		errInitDataSheet = 284,	// can not init data sheet clear data error
		errSerialize = 285,	// Unhandled error occur in serialize(Matrix6 Core)
		errDeSerialize = 286,	//Unhandled error occur in deserialize(Matrix6 Core)
		errNullptr = 287,
		errFileCreate = 288,	//FileSource Stream Creating Error(Matrix6 Core)
		errFileOpen = 289,		//File Not Found Error
		errUploadFail = 290,	//File Upload is failed	
		errComError  = 291,		//Microsoft Excel Access Error
		/// <summary>
		/// Limit bytes apply to file length checks before upload.
		/// </summary>
		errLimitBytes = 292,	//File length is over LimitBytes(default 2M)
		errUnknown = 293,		//undefined by Matrix
		/// <summary>
		/// New codes must keep increasing past 294 so existing numeric values stay stable.
		/// </summary>
		errCalendarFromTo = 294,
		// Spellings other parts use.
		Success = errNone, SUCCESS = errNone, Succeed = errNone, OK = errNone, Normal = errNone, none = errNone,
		NO_ERROR = errNone, ERROR_SUCCESS = errNone, enNOERROR = errNone,
		SizeOver = errLimitBytes,
		RPTException278 = errNotFountSheet,
		AlreadyExist = errIsBusy,
	};
}
