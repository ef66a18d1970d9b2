using System.Runtime.InteropServices;

namespace MatrixCoreLib
{
    // The coclass interfaces, event interfaces and event delegates of the MatrixCoreLib type library
    // that the interop classes and their callers name. The *_Event interfaces carry no members: the
    // classes that raise events declare them themselves (ConnectionClass.OnExecuteComplete).

    public interface ControlSheets : IControlSheets { }
    public interface ControlSheetProperty : IControlSheetProperty { }
    public interface CellEventProperties : ICellEventProperties { }
    public interface CellEventProperty : ICellEventProperty { }
    public interface sheetProperty : ISheetProperty { }
    public interface VariableProperties : IVariableProperties { }
    public interface VariableProperty : IVariableProperty { }
    public interface NodeItem : INodeItem { }
    public interface InterfaceBroker : IInterfaceBroker, _IInterfaceBrokerEvents_Event { }
    public interface ILicenseComponent { }
    public interface LicenseComponent : ILicenseComponent, _ILicenseComponentEvents_Event { }
    public interface RefreshComponent : IRefreshComponent, _IRefreshComponentEvents_Event { }
    public interface SheetProtect : ISheetProtect { }
    public interface StatusInfo : IStatusInfo { }
    public interface Connection : IConnection, _IConnectionEvents_Event { }
    public interface DataLoader : IDataLoader, _IDataLoaderEvents_Event { }
    public interface RepositoryProperty : IRepositoryProperty { }
    public interface MTXEncoder : IMTXEncoder, _IMTXEncoderEvents_Event { }

    [ComImport, Guid("3F716C68-2130-4F2C-9CAD-4499B7410F0A"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IConnectionEvents { }

    [ComImport, Guid("B572A592-2C7F-442D-9815-812588B48C61"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IMTXEncoderEvents { }

    [ComImport, Guid("F36ED955-248C-4E6F-BC03-042CBE4AB16F"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IRefreshComponentEvents { }

    public interface _IConnectionEvents_Event { }
    public interface _IDataLoaderEvents_Event { }
    public interface _IInterfaceBrokerEvents_Event { }
    public interface _ILicenseComponentEvents_Event { }
    public interface _IMTXEncoderEvents_Event { }
    public interface _IRefreshComponentEvents_Event { }

    public delegate void _IConnectionEvents_OnExecuteCompleteEventHandler(enRequestType requestType, object tag, int wParam, object lParam);
    public delegate void _IConnectionEvents_OnStatusChangeEventHandler(enRequestType requestType, StatusInfo status, object tag);
    public delegate void _IDataLoaderEvents_OnLoadCompleteEventHandler(enLoadType loadType, int wParam, NodeItem pNode);
    public delegate void _IInterfaceBrokerEvents_OnEventEventHandler(int eventID, int wParam, object lParam);
    public delegate void _ILicenseComponentEvents_OnExecuteCompleteEventHandler(enLicenseServiceType code, object tag, int wParam, object lParam);
    public delegate void _IRefreshComponentEvents_OnRefreshCompleteEventHandler(enRequestType requestType, object tag, int wParam, object lParam);
    public delegate void _IRefreshComponentEvents_OnStatusChangeEventHandler(enRequestType requestType, StatusInfo status, object tag);
    public delegate void _IRefreshComponentEvents_OnRefreshStartEventHandler(string name);
}
