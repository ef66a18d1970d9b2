/*
 * Adds aliases and an indexing mode to a named, typed identifier.
 */
namespace WELLATRO.Express.Pro
{
    public interface IVariable : ITypedIdentifier, IIdentifier
    {
        AliasesCollection Aliases{get;}
        VariableIndexing Indexing{get;}
    }
}
