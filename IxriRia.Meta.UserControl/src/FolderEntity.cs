/*
 * Extends the base schema entry with the name of the schema that owns the given info, found by
 * walking up its parents: a schema names itself, a table uses its parent and a field uses its
 * parent's parent. The base constructor first copies code, name, description and connection, and
 * for tables and fields the description is then read again from the typed info. Any other kind of
 * info leaves the schema empty.
 */
using System.ComponentModel;
using QueryBuilder.Diagram.Info;
using QueryBuilder.Diagram.Core;

namespace IxriRia.Meta.UserControl
{
    class FolderEntity : SchemaEntity
    {
        /// <summary>
        /// Folder 정보 
        /// </summary>
        [Category("Data")]
        [Description("Schema")]
        private string FSchema = "";
        public FolderEntity() { }
        public FolderEntity(InfoBase info, string dbmsName)
            :base(info, dbmsName)
        {
            try
            {
                if (info is SchemaInfo)
                    FSchema = ((SchemaInfo)info).Name;
                else if (info is TableInfo)
                {
                    // With no parent the schema stays empty.
                    if ((((TableInfo)info).Parent != null)
                        && ((((TableInfo)info).Parent) != null))
                        FSchema = ((TableInfo)info).Parent.Name;
                   mDescription  = (info as TableInfo).Description;
                }
                else if (info is TableFieldInfo)
                {
                    if (((TableFieldInfo)info).Parent != null
                        && ((TableFieldInfo)info).Parent != null
                        && ((TableFieldInfo)info).Parent.Parent != null
                        && ((TableFieldInfo)info).Parent.Parent != null
                        )
                    {
                        // Two levels up: field to table to schema.
                        FSchema = ((TableFieldInfo)info).Parent.Parent.Name;
                    }
                    mDescription = (info as TableFieldInfo).Description;
                }
            }
            finally
            {
            }
        }
        #region Public Properties
        // Property: TypeName
        [Category("Data"), Description("TypeName")]
        public string TypeName
        {
            // Fixed value; TableEntity hides it with its own.
            get { return "Folder"; }
        }
        // Property: Schema
        public string Schema
        {
            get { return FSchema; }
        }
        #endregion
    }
}
