/*
 * Binds a COM item that carries three string fields plus string serialization of the whole item.
 * Every string crosses as a BSTR in both directions.
 */
namespace MatrixCoreLib
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("B31A575C-9442-4B7E-916F-5FE30F9EF5FA")]
    [ComImport, TypeLibType(0x10c0)]
    public interface IUnitItem
    {
        /// <summary>
        /// The DispIds 1 to 3 follow declaration order. Both accessors of each string property
        /// marshal their value as a BSTR.
        /// </summary>
        [DispId(1)]
        string code { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(3)]
        string Description { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Serialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6f)]
        int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
    }
}
