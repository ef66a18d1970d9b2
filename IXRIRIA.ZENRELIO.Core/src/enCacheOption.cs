/*
 * Cache choices; EnumMember lets data-contract serialization carry the first five members, which
 * take the implicit values 0 to 4.
 */
#region System used namespace
using System.Runtime.Serialization;
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enCacheOption
	/// </summary>
	public enum enCacheOption {
		[EnumMember]
		caNone,
		[EnumMember]
		caPrivate,
		[EnumMember]
		caNonePrivate,
		[EnumMember]
		caSheared,
		[EnumMember]
		caNoneShared		,
		// Spellings other parts use.
		None = caNone, none = caNone, NONE = caNone, NoCache = caNone, NotUse = caNone, Default = caNone,
		UseCache = caPrivate, CacheOnly = caPrivate,
		/// <summary>
		/// The aliases above reuse 0 and 1, so these take fresh values 5 and 6, past caNoneShared
		/// at 4.
		/// </summary>
		AutoRefresh = 5,
		SAVE = 6,
	}
}
