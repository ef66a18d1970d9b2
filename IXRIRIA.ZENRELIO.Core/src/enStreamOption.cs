/*
 * Flag-style values (1, 2, 4) for how a stream is read.
 */
#region System used namespace
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enStreamOption
	/// </summary>
	public enum enStreamOption {
		None = 0,
    	FileStrem = 1,
    	NewDelimiter = 2,
    	ADORecordset = 4,
		NONE = None
	}
}
