/*
 * Binds one COM sheet property that can be saved to a string, restored from one, and copied
 * between itself and a sheet object passed as IDispatch.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("0008812B-F8A8-4E37-BCD8-CABEFD49F318")]
    [ComImport, TypeLibType(0x10c0)]
    public interface ISheetProperty
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Serialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6f)]
        int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
        /// <summary>
        /// Read and Write both take the sheet as IDispatch and return an int status whose meaning
        /// the binding does not define.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x70)]
        int Read([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x71)]
        int Write([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
    }
}
