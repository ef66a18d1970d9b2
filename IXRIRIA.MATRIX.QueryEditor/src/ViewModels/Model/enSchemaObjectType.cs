/*
 * Numbers the kinds of schema object the model holds, from tables and views to folders, attributes
 * and databases.
 */
namespace IXRIRIA.MATRIX.QueryEditor.ViewModels.Model
{
    public enum enSchemaObjectType
    {
        NONE              =  0,
        TABLE             =  1,
        VIEW              =  2,
        SYNONYM           =  3,
        SEQUENCE          =  4,
        MATERIALIZEDVIEW   =  5,
        EXTENDTABLE       =  6,
        EXTENDCOLUMN      =  7,
        SCHEMA            =  8,
        FOLDER            =  9,
        ATTRIBUTE         = 10,
        METASCHEMATABLEFOLDER = 11,
        METASCHEMAVIEWFOLDER = 12,
        METASCHEMASYNOMFOLDER =13,
        /// <summary>
        /// Values are not contiguous (33, 101, 999), so they do not fit a dense range or array
        /// index.
        /// </summary>
        PUBLICSYNONYM = 33,
        ATTRIBUTE_PK     = 101,
        DATABASE          = 999
    }

}
