using System.Collections.Generic;

namespace IxriRia.ComLib
{
    /// <summary>
    /// Dictionary Key 설정
    /// ConnectionList, Grid, Sheet, TableList, Login, QueryBuilder, WaitForResponse, QueryBuilderLanguage
    /// </summary>
    public enum ExecuteDic
    {
        /// <summary>
        /// Values start at 1 and count up, so QueryBuilderLanguge is 8. Inserting a member shifts
        /// later values.
        /// </summary>
        ConnectionList = 1,
        Grid, 
        Sheet,
        TableList,
        Login,
        QueryBuilder,
        WaitForResponse,
        QueryBuilderLanguge
    }
}
