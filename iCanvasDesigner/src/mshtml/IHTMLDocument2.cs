using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
#pragma warning disable 108, 114

    [ComImport, TypeIdentifier, Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        /// <summary>
        /// InternalCall with Runtime code type means there is no managed body, so the runtime
        /// routes calls through COM. Params accepts any number of values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1054)]
        void write([In] params object[] psarray);

        /// <summary>
        /// When the first argument is omitted it becomes "text/html", and the result is returned as
        /// an IDispatch-marshalled object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1056)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object open([In, Optional, DefaultParameterValue("text/html"), MarshalAs(UnmanagedType.BStr)] string url, [In, Optional, MarshalAs(UnmanagedType.Struct)] object name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object features, [In, Optional, MarshalAs(UnmanagedType.Struct)] object replace);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1057)]
        void close();
    }
#pragma warning restore 108, 114

}
