/*
 * Declares the creatable COM class that brokers between an application object and the library.
 * Initialize receives that application object as IDispatch. The other members cover printing,
 * refreshing a named sheet, sending messages, reporting status, raising events and converting
 * objects to and from strings, and the COM server implements all of them. Events from
 * _IInterfaceBrokerEvents reach managed handlers through the _IInterfaceBrokerEvents_Event
 * interface.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FCanCreate lets new InterfaceBrokerClass() create the COM object by this CLSID.
    /// ClassInterfaceType.None means no class interface is generated, so members are reached
    /// through the implemented interfaces. ComSourceInterfaces names the event interface, with the
    /// double-null terminator that the attribute's string format expects.
    /// </summary>
    [Guid("19C316B2-FBBC-4ECC-A9DC-D26AFE7988AA"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("MatrixCoreLib._IInterfaceBrokerEvents\0\0"), ComImport]
    public class InterfaceBrokerClass : IInterfaceBroker, InterfaceBroker, _IInterfaceBrokerEvents_Event
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern int Initialize([In, MarshalAs(UnmanagedType.IDispatch)] object xlApplication);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void PrintPreview();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void PrintOut();
        /// <summary>
        /// Selects the target sheet by name and passes every extra argument as one string. The
        /// result is an int status.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern int RefreshData([In, MarshalAs(UnmanagedType.BStr)] string strTargetSheetname, [In, MarshalAs(UnmanagedType.BStr)] string strParam);
        /// <summary>
        /// Sends a numeric message id with both a string and a VARIANT payload.
        /// MessageSendControlID adds a control id in front of the same three values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern int MessageSend([In] int messageID, [In, MarshalAs(UnmanagedType.BStr)] string strParam, [In, MarshalAs(UnmanagedType.Struct)] object varParam);
        /// <summary>
        /// All five values go to the COM object by value, and isShow crosses as a COM boolean.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void SetStatusInfo([In] int progressCode, [In, MarshalAs(UnmanagedType.BStr)] string detail, [In] int step, [In] bool isShow, [In] int attribute2);
        /// <summary>
        /// lParam is a VARIANT, so any object can travel with the integer event id and wParam.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern void RaiseEvent([In] int eventID, [In] int wParam, [In, MarshalAs(UnmanagedType.Struct)] object lParam);
        /// <summary>
        /// Pairs by type with UnMarshallObject: this call turns an IDispatch object into a BSTR,
        /// and the other takes a string and returns an IDispatch object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string MarshallObject([In, MarshalAs(UnmanagedType.IDispatch)] object pObject);
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object UnMarshallObject([In, MarshalAs(UnmanagedType.BStr)] string strObject);
        /// <summary>
        /// Same payload as MessageSend, with a control id as the first argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern int MessageSendControlID([In, MarshalAs(UnmanagedType.BStr)] string controlID, [In] int messageID, [In, MarshalAs(UnmanagedType.BStr)] string strParam, [In, MarshalAs(UnmanagedType.Struct)] object varParam);
    }
}
