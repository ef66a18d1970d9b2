/*
 * Declares an internal view of a model's property set and workbooks, plus the IObjectSafety COM
 * interface and its option flags.
 */
using IXRIRIA.MATRIX6.DesignerModule.Collection;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    interface BelveLiaModel
    {
        MatrixProperty Property { get; }
        BookCollection Books { get; }
    }

    /// <summary>
    /// 엑셀 예약 인터페이스 IDispatch 가 정의되지 않아서 IUnknown에 있는 객체를 직접 설정하기 위해서 사용함.
    /// </summary>
    [ComImport, ComVisible(true), Guid("CB5BDC81-93C1-11cf-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectSafety
    {
        /// <summary>
        /// ComImport with an IUnknown layout binds these methods by vtable order, so reordering
        /// them breaks calls.
        /// </summary>
        void GetInterfaceSafetyOptions(
            ref Guid riid,
            out int supportedOptions,
            out int enabledOptions);

        /// <summary>
        /// optionSetMask selects which option bits change, and enabledOptions gives their new
        /// values.
        /// </summary>
        void SetInterfaceSafetyOptions(
            ref Guid riid,
            int optionSetMask,
            int enabledOptions);
    }

    [Flags]
    public enum ObjectSafetyFlags
    {
        INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001,
        INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002,    // Use when script access untrusted data.
        INTERFACE_USES_DISPEX = 0x00000004,
        INTERFACE_USES_SECURITY_MANAGER = 0x00000008,

        /// <summary>
        /// Combines the first two flags: 0x1 | 0x2 = 3.
        /// </summary>
        SafeForScripting = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA,
    }

}
