/*
 * Binds a COM status object with three parameterless calls, Start, End and Clear, at DispIds 50 to
 * 52. Nothing in this binding enforces an order between them.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("5BAD1D67-07C3-4D66-B061-DDD4A5D32C15")]
    [ComImport, TypeLibType(0x10c0)]
    public interface IStatusInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(50)]
        void Start();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x33)]
        void End();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x34)]
        void Clear();
    }
}
