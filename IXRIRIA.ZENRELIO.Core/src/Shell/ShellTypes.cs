#region used namespaces
#endregion

namespace IXRIRIA.ZENRELIO.Core.Shell {
	/// <summary>
	/// enReportAuthority
	/// </summary>
	public enum enReportAuthority {
		/// <summary>
		/// Bits start at 2; value 1 is unused, so flags combine as in Refresh | Print = 36.
		/// </summary>
		None = 0,
    	Edit =  2,
    	Refresh = 4,
    	SaveAs = 8,
    	Export = 16,
    	Print = 32,
    	ExcelOption = 64,
    	MetaOpen = 128,
    	MetaSave = 256,
    	MetaView = 512
	}
	
	/// <summary>
	/// Sequential codes, not flags; they cannot be combined.
	/// </summary>
	public enum enResourceType {
		resNone = 0,
		resFolder = 1,
		resCategory = 2,
		resMTX = 3,
		resMTC = 4,
		resMTM = 5,
		resMTQ = 6, 	// @since 08.02.20
    	resDept = 7 ,	// @since 08.05.26
    	resGroup = 8 , 	// @since 08.05.27
    	resUser = 9 , 	// @since 08.05.28
    	resMTMV = 10,
    	resConnection = 11,	// @since 08.09.08
    	resMTW = 12,
    	resFile = 13,
    	resSX = 14,
    	resST = 15,
    	// The spellings of the designer module (010) and the browser (053): the module codes D0, SX, ST
    	// (ShellItem.GetItemTypeFromModuleCode) and a web page (a URL item).
    	Report = resMTX,
    	NSuiteReport = resSX,
    	ReportBuilder = resST,
    	Web = 16,
    	WebPage = Web,
		Sites = 17,
		BOARD = 18,
		Root = 19,
		Menu = 20,
		BookShell = 21,
		Folder = resFolder,
		MTX = resMTX,
		File = resFile,
		Category = resCategory,
		Unknown = resNone,
    }
	
	/// <summary>
	/// Powers of two, so several namespaces combine into one mask.
	/// </summary>
	public enum enFolderNamespace {
		nsRepository = 1,
		nsRepositoryFolder = 2,
		nsRepositoryCategory = 4,
		nsRepositoryDeptment = 8,
		nsRepositoryGroup = 16,
		nsLocalDesktop = 32,
		nsLocalMyComputer = 64,
		nsLocalMydocument = 128,
		nsRepositoryMydocument = 256,
		nsRepositoryFavorite = 512,
		nsHistory = 1024
	}
	
	public enum enFileDialogType {
		enNone = 0,
		enOpen = 1,
		enSave = 2,
	}
}
