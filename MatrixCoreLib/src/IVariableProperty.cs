/*
 * Binds one COM variable property whose only exposed operations turn it into a string and rebuild
 * it from one. The rebuild returns an int status.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("3B96DF39-AA18-4FFA-86AD-640958245F11")]
    [ComImport, TypeLibType(0x10c0)]
    public interface IVariableProperty
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Serialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6f)]
        int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
    }
}
