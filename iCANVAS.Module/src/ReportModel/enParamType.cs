namespace iCANVAS.Module.ReportModel
{
    public enum enParamType
    {
        Numeric,
        StringType
    }
}
