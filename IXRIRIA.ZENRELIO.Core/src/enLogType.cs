/*
 * Codes for the kinds of events written to a usage log. They are spaced by tens so an event's
 * start, end and error forms take consecutive values, as with report open at 40, 41 and 42.
 */
#region System used namespace
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enLogType
	/// </summary>
	public enum enLogType {
		logLogin = 10,
		logLogOut = 20,
		logWindowClose = 30,
		logReportOpen = 40,
		logReportOpenEnd = 41,
		logReportOpenError = 42,
		logReportClose = 50,
		logPrintPreview = 60,
		logPrintOut = 70,
		logDataRefresh = 80,
		logDataRefreshEnd = 81,
		logDataRefreshError = 82,
		logSaveAs = 90,
		logCreate = 100,
		logModify = 110,
		logDelete = 120,
		logAuthoritySet = 130,
		logPublishFail = 150,
		logPublished = 160,
		logDBConnectFail = 170,
		logDBConnected = 180,
		logSQLExecuteStart = 190,
		logSQLExecuteFail = 200,
		logSQLExecuteEnd = 210,
		logCRUD = 220,				//User Access Log
		/// <summary>
		/// File actions reuse the create, modify and delete codes, so a log reader cannot tell them
		/// apart by value.
		/// </summary>
		logFileUpload = logCreate,
		logFileMove = logModify,
		logFileDelete = logDelete,
		// Spellings other parts use.
		ReportOpenRequest = logReportOpen,
		ReportOpenError = logReportOpenError,
		PrintPreview = logPrintPreview,
		RefreshData = logDataRefresh,
		RefreshDataComplete = logDataRefreshEnd,
		Execute = logSQLExecuteStart,
		Query = logSQLExecuteStart,
		HEADER = logSQLExecuteStart,
		FormDesigner = logReportOpen,
		/// <summary>
		/// FormLoad and MenuView take 221 and 222, just past logCRUD at 220, instead of sharing an
		/// existing code.
		/// </summary>
		FormLoad = 221,
		ENDREPORT = logReportClose,
		MATRIX6_INFO_SAVE_AS_MTX = logSaveAs,
		MenuView = 222,
	}
}
