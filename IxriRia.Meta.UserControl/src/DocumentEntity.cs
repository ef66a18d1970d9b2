/*
 * Wraps a Document so that its name, description, join-loop flag and connection can be edited as
 * properties in the Data category of a property grid. Connection reads and writes through the rows
 * of mGlobal.ConnectionList. The DBMS_ALIAS_NAME column of those rows supplies both the names
 * listed by getConnectionList and the key that the Connection setter matches on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using IxriRia.Meta.Base;
using IxriRia.Meta.Doc;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Const;

namespace IxriRia.Meta.UserControl
{
    public class DocumentEntity
    {
        private BaseGlobal mGlobal = null;
        private Document mDocument = null;
        public DocumentEntity(BaseGlobal g, Document d)
        {
            mGlobal = g;
            mDocument = d;
        }

        /// <summary>
        /// The finalizer only drops both references and releases nothing else.
        /// </summary>
        ~DocumentEntity()
        {
            mGlobal = null;
            mDocument = null;
        }

        /// <summary>
        /// Returns the alias names in row order. Duplicate aliases are kept, and a table with no
        /// rows gives an empty list.
        /// </summary>
        public List<string> getConnectionList()
        {
            List<string> retList = new List<string>();


            foreach (System.Data.DataRow dr in mGlobal.ConnectionList.Rows)
            {
                string connectionName = dr["DBMS_ALIAS_NAME"].ToString();
                retList.Add(connectionName);
            }

            return retList;
        }


        [Description("Name"), Category("Data")]
        public string Name
        {
            get { return mDocument.Name; }
            set { mDocument.Name = value; }
        }

        [Description("Description"), Category("Data")]
        public string Description
        {
            get { return mDocument.Description; }
            set { mDocument.Description = value; }
        }

        [Description("EnableJoinLoop"), Category("Data")]
        public bool EnableJoinLoop
        {
            get { return mDocument.EnableJoinLoop; }
            set { mDocument.EnableJoinLoop = value; }
        }

        /// <summary>
        /// The TypeConverter attribute below ties this property to ConnectionNameEditor in the
        /// grid.
        /// </summary>
        [Description("Connection"), Category("Data")]
        [TypeConverter(typeof(IxriRia.Meta.UserControl.PropertieClass.Converters.ConnectionNameEditor))]
        public string Connection
        {
            get { return mDocument.ConnectionInfo.Name; }
            // Copies code, alias, SID and description from the first row whose alias equals the
            // value by ordinal, case-sensitive comparison. If no row matches, ConnectionInfo is
            // left unchanged, so the getter keeps returning the old name.
            set
            {
                foreach (System.Data.DataRow dr in mGlobal.ConnectionList.Rows)
                {
                    string connectionName = dr["DBMS_ALIAS_NAME"].ToString();
                    if (connectionName.Equals(value))
                    {
                        mDocument.ConnectionInfo.Key = dr["DBMS_CODE"].ToString();
                        mDocument.ConnectionInfo.Name = dr["DBMS_ALIAS_NAME"].ToString();
                        mDocument.ConnectionInfo.SID = dr["DBMS_SID"].ToString();
                        mDocument.ConnectionInfo.Description = dr["DBMS_DESC"].ToString();

                        break;
                    }
                }
            }
        }      
    }
}
