/*
 * Extends the name contract with a read-only Type for the identifier.
 */
using System;

namespace WELLATRO.Express.Pro
{
    public interface ITypedIdentifier : IIdentifier
    {
        Type Type{get;}
    }
}
