/*
 * Imports the MSHTML document interface by GUID so managed code can call write, open and close on
 * an HTML document through their dispatch IDs.
 */
namespace mshtml {
    using System.Runtime.InteropServices;
    using System;
    
    
    [
    Guid("332C4425-26CB-11D0-B483-00C04FD90119"),
    ComImport()
    ]
    public interface IHTMLDocument2 : IHTMLDocument {
        
        [DispId(1054)]
		void write([In()] params object[] psarray);
  
        /// <summary>
        /// When url is omitted it defaults to "text/html", and the result is marshalled as an
        /// IDispatch object.
        /// </summary>
        [return : MarshalAs(UnmanagedType.IDispatch)]
        [DispId(1056)]
		object open([In()] [Optional()] [DefaultParameterValue("text/html")] [MarshalAs(UnmanagedType.BStr)] string url, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object name, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object features, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object replace);

        [DispId(1057)]
		void close();
    }
}
