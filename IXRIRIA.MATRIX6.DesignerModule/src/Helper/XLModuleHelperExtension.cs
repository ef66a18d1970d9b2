namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// XLModuleHelper.InvokeMethod in the form 022's condition view calls it: the arguments one by one.
    /// </summary>
    public static class XLModuleHelperExtension
    {
        public static object InvokeMethod(this XLModuleHelper helper, string name, params object[] param)
        {
            return helper.InvokeMethod(name, param, false);
        }
    }
}
