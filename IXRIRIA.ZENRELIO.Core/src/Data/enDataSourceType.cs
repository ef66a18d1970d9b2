#region Used Namespaces
#endregion

namespace IXRIRIA.ZENRELIO.Core.Data
{
	/// <summary>
	/// enDataSourceType
	/// The actual Datasource Activation Component
	/// </summary>
	public enum enDataSourceType
	{
		/// <summary>
		/// Zero is the Metastudio query source, the default for an unset field.
		/// </summary>
		typeMaf = 0,				// Matrix Metastudio query datasource
		typeWebService = 1		// Metastudio query datasource which invoke from client
	}
}
