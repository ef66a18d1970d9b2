/*
 * Enumerates tree node kinds, from folders and scripts to database objects and code members.
 * Values count up from zero in declaration order, so inserting a member renumbers every later one.
 */
namespace iCANVAS.Dialog.Controls.TreeControl
{
    public enum enNodeType
    {
        Folder,
        ClientScript,
        ServerScript,
        ScriptFolder,
        SQL,
        SQLFolder,
        LogFile,
        DocumentFolder,
        Form,
        Control,
        Variable,
        SQLColumn,
        Class,
        Event,
        Method,
        Property,
        Enumeration,
        DataBase,
        Schema,
        Table,
        Measure,
        Dimension,
        SystemTableFolder,
        SystemViewFolder,

        SystemSynonymFolder,

        MainDesigner
    }
}
