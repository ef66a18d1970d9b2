namespace iCANVAS.Module.ReportModel
{
    public enum enMetaSQLExecuteType
    {
        Default
    }
}
