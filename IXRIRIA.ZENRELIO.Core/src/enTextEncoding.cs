/*
 * Text encoding choice; UTF-8 is zero, so a default value means UTF-8.
 */
#region System used namespace
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enTextEncoding
	/// </summary>
	public enum enTextEncoding {
		encUTF8 = 0,
		encANSI = 1
	}
}
