/*
 * Defines three indexing modes; None is 1, so default(VariableIndexing) is IndexOnly.
 */
namespace WELLATRO.Express.Pro
{
    public enum VariableIndexing
    {
        IndexOnly = 0,
		None = 1,
		IndexAndVariable = 2
	}
}
