/*
 * Picks a data source from a type or an address: only enDataSourceType.typeMaf yields a
 * DataSourceMAF, and every other type yields null. An address counts as typeMaf only when ".maf"
 * occurs after its first character; any other address maps to typeWebService and so yields null.
 */
using System;
using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public static class DataSourceFactory
    {
        public static DataSourceBase getConnection(enDataSourceType t)
        {
            if (t == enDataSourceType.typeMaf)
                return new DataSourceMAF();
            else
                return null;
        }

        public static DataSourceBase getConnection(string address)
        {
            if( 0 < address.IndexOf(".maf") )
                return getConnection(enDataSourceType.typeMaf);
            else
                return getConnection(enDataSourceType.typeWebService);
        }
    }
}
