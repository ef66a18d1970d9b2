#region System used namespace
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enLicenseStatus
	/// </summary>
	public enum enLicenseStatus {
		/// <summary>
		/// Zero means status unknown, not a valid license.
		/// </summary>
		licNone = 0,	//ライセンス状態が不明な場合
		licTrial = 1,	// 体験版の場合
		licExpired = 2,	// ライセンスの有効期限が切れた場合
		licRegistered = 3,	// 正規ユーザーの場合
		licOverCount = 4,	// 正規ユーザーの数を超えた場合
		licInvalid = 5,	// ライセンスの値が不正
		licIllegal = 6,	// ライセンスの値が不正
		// Spellings other parts use.
		None = licNone,
		TrialLicensed = licTrial,
		Expired = licExpired,
		Licensed = licRegistered,
		OverRepositoryUser = licOverCount,
		OverViewerUser = licOverCount,
		InValidLicense = licInvalid,
	}
}
