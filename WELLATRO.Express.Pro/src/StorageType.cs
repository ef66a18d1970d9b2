/*
 * Names two numeric storage choices, Double and Decimal, numbered 0 and 1.
 */
using System;

namespace WELLATRO.Express.Pro
{
    public enum StorageType
    {
        Double,
        Decimal
    }
}
