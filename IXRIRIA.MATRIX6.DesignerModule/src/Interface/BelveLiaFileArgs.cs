/*
 * Declares a COM-visible dual interface, callable early bound or through IDispatch, for file
 * arguments. It carries identity, description, authority number, parent and full name, a command
 * with its parameters, and a sync flag.
 */
using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Interface
{
    [ComVisible(true)]
    [Guid("35C608A8-D342-4E26-B0F5-16F2DBB7B7A5")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface BelveLiaFileArgs
    {
        string Code { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        long AuthorityNumber { get; set; }

        string ParentCode { get; set; }

        string FullName { get; set; }

        string Command { get; set; }

        string Params { get; set; }

        bool IsSync { get; set; }
    }
}
