namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Late-bound reads in the two-argument form the callers use (see InvokeHelper).
    /// </summary>
    public static class InvokeHelperEx
    {
        public static object GetPropertyValue(object obj, string name)
        {
            return InvokeHelper.GetPropertyValue(obj, name);
        }
    }
}
