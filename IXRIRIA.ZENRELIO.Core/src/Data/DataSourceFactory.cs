/*
 * Picks a data source object. Only the MAF type yields an instance; every other type, the
 * web-service route included, comes back as null.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public static class DataSourceFactory
    {
        public static DataSourceBase getConnection(enDataSourceType t)
        {
            if (t == enDataSourceType.typeMaf) return new DataSourceMAF();

            return null;
        }
        public static DataSourceBase getConnection(String address)
        {
            // The check is 0 < IndexOf, so "host/a.maf" picks MAF, but an address that begins with
            // ".maf" or lacks it takes the web-service route.
            if (0 < address.IndexOf(".maf"))
                return getConnection(enDataSourceType.typeMaf);
            return getConnection(enDataSourceType.typeWebService);
        }

    }
}
