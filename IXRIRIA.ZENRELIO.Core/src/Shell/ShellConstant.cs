/*
 * Fixed string codes for the shell: a module name, the codes of the root items of the personal,
 * repository and organisation trees, and key names for report attributes such as name, size,
 * owner, description and dates.
 */
#region System used namespace
#endregion

namespace IXRIRIA.ZENRELIO.Core.Shell
{
	/// <summary>
	/// ShellConstant
	/// </summary>
	public static class ShellConstant
	{
		public const string ModuleName = "Shell";
		public const string MYDOCUMENT_ROOT_CODE = "MYDOCUMENT";	
		public const string ROOT_ITEM_CODE = "*ROOT*";
		public const string RPTY_ROOT_CODE = "DEFAULT";
		public const string MYORG_ROOT_CODE = "MYORG";
		
		public const string KEY_REPORT_NAME = "REPORT_NAME";
		public const string KEY_MODIFY_DATE = "MODIFY_DATE";
		public const string KEY_MODULE_CODE = "MODULE_CODE";
		public const string KEY_REPORT_SIZE = "REPORT_SIZE";
		public const string KEY_CREATE_DATE = "CREATE_DATE";
		public const string KEY_OWNER_CODE = "OWNER_CODE";
		public const string KEY_OWNER_NAME = "OWNER_NAME";
		public const string KEY_REPORT_DESC = "REPORT_DESC";
	}
}
