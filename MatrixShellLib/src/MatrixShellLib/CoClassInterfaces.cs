using System.Runtime.InteropServices;

namespace MatrixShellLib
{
    // The coclass interfaces and event interfaces of the MatrixShellLib type library that the
    // interop classes in Interop.MatrixShellLib.cs name. The *_Event interfaces carry no members:
    // nothing in the repository subscribes to these events through them.

    [ComImport, Guid("F24FA3E6-3C87-47FA-9803-3D135ECED88F"), CoClass(typeof(DialogsClass))]
    public interface Dialogs : IDialogs, _IDialogsEvents_Event
    {
    }

    [ComImport, Guid("8C06A8D6-0212-4DB4-B4FB-F55CF5D70228"), CoClass(typeof(FolderFileListCtrlClass))]
    public interface FolderFileListCtrl : IFolderFileListCtrl, _IFolderFileListCtrlEvents_Event
    {
    }

    [ComImport, Guid("3D7C35FF-FFB0-4394-978A-46319227DD02"), CoClass(typeof(FolderTreeCtrlClass))]
    public interface FolderTreeCtrl : IFolderTreeCtrl, _IFolderTreeCtrlEvents_Event
    {
    }

    [ComImport, Guid("C94A4810-A88F-4EBE-AC12-1292208473E7"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IDialogsEvents
    {
    }

    [ComImport, Guid("0847990A-5579-483D-8C08-4DFD6AD8C2B9"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IFolderTreeCtrlEvents
    {
    }

    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IDialogsEvents), typeof(_IDialogsEvents_EventProvider))]
    public interface _IDialogsEvents_Event
    {
    }

    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IFolderFileListCtrlEvents), typeof(_IFolderFileListCtrlEvents_EventProvider))]
    public interface _IFolderFileListCtrlEvents_Event
    {
    }

    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IFolderTreeCtrlEvents), typeof(_IFolderTreeCtrlEvents_EventProvider))]
    public interface _IFolderTreeCtrlEvents_Event
    {
    }
}
