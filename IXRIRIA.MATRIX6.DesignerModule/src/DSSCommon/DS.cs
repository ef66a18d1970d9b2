namespace IXRIRIA.MATRIX6.DesignerModule.DSSCommon
{
    /// <summary>The names the portal's view models log under (MTXTrace module names).</summary>
    public static class DS
    {
        public const string PROGRAM = Constants.ModuleName;
        public const string NAME = "DesignerModule";
    }
}
