namespace IxriRia.Meta.Const
{
    /// <summary>Which objects a physical table list asks for; the callers' other spellings are aliases.</summary>
    public enum enTableViewType
    {
        None = 0,
        Table = 1,
        View = 2,
        Synonmys = 3,
        MView = 4,
        All = 5,
        Both = 6,
        Group = 7,
        XTable = 8,
        XView = 9,
        XSynonym = 10,
        XMView = 11,
        Business_Relation = 12,
        TableOnly = Table,
        ViewOnly = View,
        TableAndView = Both,
        Synonyms = Synonmys,
        ALL = All,
    }
}
