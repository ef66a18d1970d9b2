/*
 * Binds a COM sheet-protection object that has string serialization and two calls taking a sheet
 * as IDispatch, all reported through int results.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("A9A1262B-F83C-4CBA-B3DD-9F8F788C8F29")]
    [ComImport, TypeLibType(0x10c0)]
    public interface ISheetProtect
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Serialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6f)]
        int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
        /// <summary>
        /// Both sheet calls marshal pdispSh as IDispatch, so any late-bound sheet object can be
        /// passed in. Each call returns an int status.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x70)]
        int GetSheetProtectInfo([In, MarshalAs(UnmanagedType.IDispatch)] object pdispSh);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x71)]
        int ProtectSheet([In, MarshalAs(UnmanagedType.IDispatch)] object pdispSh);
    }
}
