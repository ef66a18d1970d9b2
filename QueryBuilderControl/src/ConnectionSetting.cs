using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

namespace QueryBuilderControl
{
    /// <summary>
    /// The connection a query builder works on: the DBMS whose schema it browses and queries, and the
    /// repository (server URL, user, organisation) the hosts fill in through RepositoryProperty. The
    /// schema method is one for every builder: the hosts set it on the type.
    /// </summary>
    public class ConnectionSetting
    {
        public static enSchemaMethod SchemaServiceType { get; set; }

        public ConnectionSetting()
        {
            RepositoryProperty = new RepositoryProperty();
            MAX_RECORD = 100;
        }

        public string DBMSCODE { get; set; }
        public string DBMSSID { get; set; }
        public string DBMSNAME { get; set; }
        public enDBType DBType { get; set; }
        public string LanguageCode { get; set; }
        public string UserDeptPath { get; set; }
        public RepositoryProperty RepositoryProperty { get; set; }

        /// <summary>Rows the data preview asks for.</summary>
        public long MAX_RECORD { get; set; }

        /// <summary>When set, the data preview is offered only on the repository connection (MTXRPTY).</summary>
        public bool PRIVACY_OPTION { get; set; }

        // The hosts set the repository's server URL, user and organisation; the builder reads them under these names.
        public string ServiceURL { get { return RepositoryProperty.ServerURL; } }
        public string UserCode { get { return RepositoryProperty.UserID; } }
        public string OrgCode { get { return RepositoryProperty.OrgCode; } }
    }
}
