/*
 * Roots against which a server path is resolved; EnumMember marks each value for data-contract
 * serialization.
 */
#region System used namespace
using System.Runtime.Serialization;
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enServerPath
	/// </summary>
	public enum enServerPath {
		[EnumMember]
		pathAbsolute = 0,
		
		[EnumMember]
		pathContextRoot = 1,
		
		[EnumMember]
		pathReportRoot = 2,
		
		[EnumMember]
		patchCacheRoot = 3
	}
}
