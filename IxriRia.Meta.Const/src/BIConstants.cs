namespace IxriRia.Meta.Const
{
    public static class BIConstants
    {
        /// <summary>Between the statements of one DML post: the server runs each in turn.</summary>
        public const string QUERY_SEPARATOR = "<@r@>";

        /// <summary>The authority subject that stands for every user.</summary>
        public const string AUTHORITY_ALL_CODE = "ALL";
    }
}
