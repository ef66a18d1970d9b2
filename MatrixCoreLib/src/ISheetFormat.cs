/*
 * Declares the managed binding for a COM sheet-formatting object: header and data colours and
 * fonts, starting row and column, arrangement, layout flags and zoom. Every property is read and
 * written on the COM object, not stored in managed memory. Each getter and setter repeats its
 * property's DispId, so late-bound callers and this binding reach the same member. Serialize and
 * DeSerialize move the whole set of settings to and from one string, which lets a format be stored
 * and restored.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid must match the interface ID that the COM server exposes. With ComImport, the
    /// runtime queries the object for this ID when code casts to the interface, so a changed value
    /// makes that cast fail.
    /// </summary>
    [Guid("D5E80661-49B4-4965-B67C-344A40B620EA")]
    [ComImport, TypeLibType(0x10c0)]
    public interface ISheetFormat
    {
        /// <summary>
        /// COM pairs a property's get and put under one DispId, so both accessors carry the same id
        /// as the property.
        /// </summary>
        [DispId(1)]
        bool DisplayHeader { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [param: In] set; }

        [DispId(2)]
        bool AutoFilter { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [param: In] set; }

        [DispId(3)]
        bool AutoSpan { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }

        [DispId(4)]
        bool ClearSheet { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [param: In] set; }

        [DispId(5)]
        bool KeepFormat { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [param: In] set; }

        [DispId(6)]
        bool UsedChartSource { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [param: In] set; }

        [DispId(7)]
        int StartRow { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [param: In] set; }

        [DispId(8)]
        int StartColumn { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [param: In] set; }

        /// <summary>
        /// The enum crosses as its underlying integer value under default interop marshaling.
        /// </summary>
        [DispId(9)]
        enDataArrangeType DataArrangeType { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [param: In] set; }

        /// <summary>
        /// Colours cross as plain 32-bit integers, and the binding gives them no interpretation.
        /// </summary>
        [DispId(10)]
        int HeaderBackColor { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [param: In] set; }

        [DispId(11)]
        int HeaderForeColor { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [param: In] set; }

        /// <summary>
        /// Marshaled as a VARIANT (UnmanagedType.Struct on object), so the font arrives as whatever
        /// the COM object puts in the variant, and callers must cast the result themselves.
        /// </summary>
        [DispId(12)]
        object HeaderFont { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(13)]
        int DataBackColor { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] [param: In] set; }

        [DispId(14)]
        int DataForeColor { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] [param: In] set; }

        [DispId(15)]
        object DataFont { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// 0x10 is DispId 16, which continues the sequence straight after DataFont.
        /// </summary>
        [DispId(0x10)]
        int Zoom { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)] [param: In] set; }

        /// <summary>
        /// Returns the settings as a BSTR, marshaled to a managed string. DispId 110 sits apart
        /// from the property range 1 to 16.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Serialize();
        /// <summary>
        /// 0x6f is DispId 111, the id right after Serialize. The int result is the COM object's own
        /// status, and the binding defines no meaning for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6f)]
        int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
    }
}
