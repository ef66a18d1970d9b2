namespace MatrixCoreLib
{
    // Enums of the type library that the callers name and 037 does not hold.
    public enum enQueryModeConstants
    {
        enClientSide = 1
    }

    public enum enMessageType
    {
        Information = 0
    }

    public enum enLogWriteMethod
    {
        IOWRITE = 0
    }
}
