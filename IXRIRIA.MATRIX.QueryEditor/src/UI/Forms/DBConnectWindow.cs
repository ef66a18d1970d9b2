using System.Data;
using System.Windows;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Views.SubForms;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.MATRIX.QueryEditor.UI.Forms
{
    /// <summary>
    /// Picks the connection of a dataset: the common library's connection dialog (DBConnManagerWindow,
    /// the repository's connections of the editor state in QueryManagerStore), and the chosen row's fields.
    /// </summary>
    public class DBConnectWindow
    {
        public DBConnectWindow(RepositoryProperty repositoryProperty, string orgPath)
        {
            RepositoryProperty = repositoryProperty;
            OrgPath = orgPath;
        }

        public RepositoryProperty RepositoryProperty { get; }
        public string OrgPath { get; }
        public Window Owner { get; set; }

        public string DBMS_CODE { get; private set; }
        public string DBMS_ALIAS_NAME { get; private set; }
        public string DBMS_SID { get; private set; }
        public string DBMS_UID { get; private set; }
        public string DBMS_OID { get; private set; }
        public enDBType DBMS_TYPE { get; private set; }

        public bool? ShowDialog()
        {
            DBConnManagerWindow window = new DBConnManagerWindow { Owner = Owner, ShowInTaskbar = false };
            if (Owner != null)
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.InitGridView();
            bool? result = window.ShowDialog();
            DataRowView row = window.Tag as DataRowView;
            if (result != true || row == null)
                return false;
            DBMS_CODE = row[DatabaseManager.DBMS_CODE_COLUMN_NAME].ToString();
            DBMS_ALIAS_NAME = row[DatabaseManager.DB_CONNECTION_COLUMN_NAMES[0]].ToString();
            DBMS_SID = row[DatabaseManager.SID_COLUMN_NAME].ToString();
            DBMS_OID = row[DatabaseManager.INIT_SELECTED_SCHEMA_COLUMN_NAME].ToString();
            DBMS_UID = row.Row.Table.Columns.Contains("DBMS_UID") ? row["DBMS_UID"].ToString() : string.Empty;
            DBMS_TYPE = (enDBType)System.Convert.ToInt32(row[DatabaseManager.DB_TYPE_COLUMN_NAME]);
            return true;
        }
    }
}
