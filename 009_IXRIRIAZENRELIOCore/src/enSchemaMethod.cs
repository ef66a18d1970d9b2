#region System used namespace
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enSchemaMethod
	/// </summary>
	public enum enSchemaMethod {
		/// <summary>
		/// Composite loading is the third mode beyond the physical and logical ones.
		/// </summary>
		loadPhysical = 0,
		loadLogical = 1,
		loadComposit = 2,
	}
}
