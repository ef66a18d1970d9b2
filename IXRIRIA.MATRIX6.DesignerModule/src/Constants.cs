namespace IXRIRIA.MATRIX6.DesignerModule
{
    /// <summary>The module's name under the short class name the add-in logs with (ConstantsDesignerModule's).</summary>
    public static class Constants
    {
        public const string ModuleName = Model.ConstantsDesignerModule.ModuleName;
    }
}
