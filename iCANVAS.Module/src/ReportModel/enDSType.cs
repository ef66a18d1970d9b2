namespace iCANVAS.Module.ReportModel
{
    /// <summary>
    /// A data source run from the client (DataSource) or a SQL kept on the server (SERVER_SQL).
    /// </summary>
    public enum enDSType
    {
        DataSource,
        SERVER_SQL
    }
}
