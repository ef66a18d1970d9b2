/*
 * Numbers the query editor's events explicitly; NONE is zero though listed near the end.
 */
namespace IXRIRIA.MATRIX.QueryEditor.Helper.QueryEvent
{
    public enum QueryEventType
    {
        LIST_PLAY = 1
        ,OLAY_PLAY = 2
        ,NONE_PLAY  = 3
        ,SQL_IMPORT = 4
        ,SQL_EXPORT = 5
        ,DB_CONNECT_ATTEMPTED = 6
        ,TABLE_DEFINE =7
        ,CREATE_INPUT_SCREEN = 8
        ,VAR_SETTING = 9
        ,ClOSE = 10
        ,SQL_EXPORT_FILE = 11
        ,NONE = 0
        ,TITLE_CHANGE = 12
        ,DB_LOAD_COMPLETED = 13
        ,TABLE_FORM = 14
        ,GENERATE_DATA = 15,
        /// <summary>
        /// TableInfo and CRUDTemplate equal 7 and 8, so a switch cannot have cases for both names
        /// of a pair.
        /// </summary>
        TableInfo = TABLE_DEFINE,
        CRUDTemplate = CREATE_INPUT_SCREEN,
    }

 
}
