/*
 * Shared compile-time values: an HTTP timeout and buffer sizes, the markers that split a flat text
 * response into records, columns and nulls, response flags, and fixed strings for HTTP headers,
 * titles and a history file path. Two delimiter schemes sit side by side: multi-character tags and
 * single control characters, each with its own length constant.
 */
#region System used namespace
using System;
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// Description of Constants.
	/// </summary>
	public static class Constants
	{ 
		public const int DefaultTimeout = 4000; // Http timeout in miliseconds		
		/// <summary>
		/// 1024 × 1024 bytes.
		/// </summary>
		public const int FileTransferBufferSize = 1048576; // 1MB
		public const int UnzipBufferSize = 1024;	// UnZip buffer		
		
		#region Record Delimiter
		/// <summary>
		/// Length of the five-character RecordDelimiter tag; change both together.
		/// </summary>
		public const int RecordDelimiterSize = 5;
		public const int NewRecordDelimiterSize = 1;
		
		public const string RecordDelimiter = "<@r@>";
		/// <summary>
		/// ASCII 30, the record separator; its one-character length is NewRecordDelimiterSize.
		/// </summary>
		public const char NewRecordDelimiter = (char)30;
		
		public const string ColumnDelimiter = "<@t@>";
		/// <summary>
		/// ASCII 31, the unit separator.
		/// </summary>
		public const char NewColumnDelimiter = (char)31;
		
		public const string NullValue = "<@n@>";
		#endregion
		
		#region Response Flag
		public const string EndOfSchema = "end-of-schema";
		public const string StartFlag = "<@s@>";
		public const string ErrorFlag = "<@e@>";
		#endregion
		
		#region Matrix In Memory Default Table Name
		public const string DefaultTableName = "MATRIX_TABLE";
		#endregion
		
		public const string RepositoryConnectionID = "MTXRPTY";	// repository connection id
		
		public const string DefaultPostContentType = "application/x-www-form-urlencoded";
		public const string XMLPostContentType = "text/xml";
		
		public const string MODULE_NAME = "i-MATRIX";
		public const string MessageTitle = "i-MATRIX";	// m5message title
		public const string HistoryFilename = @"IXRIRIA\MATRIX 5.0\FileHistory.xml"; // matrix recent history file name
		
		public const string AgentName = "MatrixCore3.0 WinHTTP";
		public const string AcceptString = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";

	}
}
