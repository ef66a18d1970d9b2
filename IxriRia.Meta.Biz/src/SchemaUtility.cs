/*
 * Builds the dot-separated codes that name a database object, joining SID, owner, entity and
 * attribute with periods, and splits the SID back out of such a code. Every part is trimmed, and a
 * null owner, entity or attribute becomes an empty segment. With SID DB1, a null owner and entity
 * " T1 ", the entity code is DB1..T1.
 */
using System;
using IxriRia.Meta.Base;
using IxriRia.Meta.Doc;
using System.Windows.Forms;

namespace IxriRia.Meta.Biz
{
    public class SchemaUtility
    {
        public SchemaUtility()
        {
        }

        public static String GetMetaEntitySource(ConnectionInfo connection, Object owner, Object entity)
        {
            string o = (owner == null) ? "" : owner.ToString().Trim();
            string e = (entity == null) ? "" : entity.ToString().Trim();
            return String.Format("{0}.{1}", o, e);
        }

        /// <summary>
        /// The SID comes from global.getDataBaseSID for the connection's Key and SID and is then
        /// trimmed, so owner OWN gives DB1.OWN.
        /// </summary>
        public static String GetMetaSchemaCode(BaseGlobal global, ConnectionInfo connection, Object owner)
        {
            string o = (owner == null) ? "" : owner.ToString().Trim();
            return String.Format("{0}.{1}", global.getDataBaseSID(connection.Key, connection.SID).Trim(), o);
        }

        public static String GetMetaEntityCode(BaseGlobal global, ConnectionInfo connection, Object owner, Object entity)
        {
            string o = (owner == null) ? "" : owner.ToString().Trim();
            string e = (entity == null) ? "" : entity.ToString().Trim();
            return String.Format("{0}.{1}.{2}", global.getDataBaseSID(connection.Key, connection.SID).Trim(), o, e);
        }

        /// <summary>
        /// Returns the text before the first period, so DB1.OWN.T1 gives DB1. It returns an empty
        /// string when there is no period, and a null code throws on Split.
        /// </summary>
        public static string getSIDFromCode(string code)
        {
            string pCode = code;
            string[] keys = pCode.Split(new char[] { '.' });
            if (keys.Length > 1)
            {
                return keys[0].Trim();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The sid argument is read through getSIDFromCode, so it must be a dotted code. A bare SID
        /// such as DB1 gives an empty first segment: .OWN.T1.
        /// </summary>
        public static String GetMetaEntityCode(BaseGlobal global, string sid , Object owner, Object entity)
        {
            string s = getSIDFromCode(sid);
            string o = (owner == null) ? "" : owner.ToString().Trim();
            string e = (entity == null) ? "" : entity.ToString().Trim();
            return String.Format("{0}.{1}.{2}", s .Trim(), o, e);
        }

        /// <summary>
        /// Adds the attribute as a fourth segment, so DB1.OWN.T1.C1.
        /// </summary>
        public static String GetMetaAttributeCode(BaseGlobal global, ConnectionInfo connection, Object owner, Object entity, Object attrCode)
        {
            string o = (owner == null) ? "" : owner.ToString().Trim();
            string e = (entity == null) ? "" : entity.ToString().Trim();
            string a = (attrCode == null) ? "" : attrCode.ToString().Trim();
            return String.Format("{0}.{1}.{2}.{3}", global.getDataBaseSID(connection.Key, connection.SID).Trim(), o, e, a);
        }
    }
}
