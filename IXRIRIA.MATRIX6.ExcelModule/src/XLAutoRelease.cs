using System;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Releases an Excel object at the end of a using block.
    /// </summary>
    public class XLAutoRelease<T> : IDisposable where T : class
    {
        public XLAutoRelease(T comObject)
        {
            ComObject = comObject;
        }

        public T ComObject { get; private set; }

        public void Dispose()
        {
            if (ComObject != null) Marshal.ReleaseComObject(ComObject);
            ComObject = null;
        }
    }
}
