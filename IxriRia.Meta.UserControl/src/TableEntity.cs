/*
 * Table entry that keeps the inherited schema and adds a type label chosen from the info's meta
 * type.
 */
using System;
using System.ComponentModel;
using QueryBuilder.Diagram.Info;
using QueryBuilder.Diagram.Core;

namespace IxriRia.Meta.UserControl
{
    class TableEntity : FolderEntity
    {
        [Description("TypeName"), Category("Data")]
        private string FTypeName="";
        public TableEntity() { }
        public TableEntity(InfoBase info, string dbmsName)
            :base(info,dbmsName)
        {
            // An ExternalTable gets "Extend Table"; every other meta type gets "Table".
            if (info .Type == enMetaType.ExternalTable) FTypeName = "Extend Table";
            else FTypeName = "Table";
            mDescription  = info.Description;
        }

        // TypeName Property
        public string TypeName
        {
            // Hides FolderEntity.TypeName, so through a FolderEntity-typed reference this entry
            // still reads "Folder".
            get { return FTypeName; }
        }

    }
}
