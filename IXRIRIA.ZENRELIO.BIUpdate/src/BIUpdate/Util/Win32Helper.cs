using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.ZENRELIO.BIUpdate.Util
{
    /// <summary>
    /// ShellExecute, and IE's security zones (urlmon's InternetSecurityManager and InternetZoneManager): the updater
    /// adds its server to the trusted sites.
    /// </summary>
    public static class Win32Helper
    {
        public enum ShowCommands : int
        {
            SW_HIDE = 0,
            SW_SHOWNORMAL = 1,
            SW_NORMAL = 1,
            SW_SHOWMINIMIZED = 2,
            SW_SHOWMAXIMIZED = 3,
            SW_SHOW = 5,
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);

        public enum URLZONE : uint
        {
            URLZONE_LOCAL_MACHINE = 0,
            URLZONE_INTRANET = 1,
            URLZONE_TRUSTED = 2,
            URLZONE_INTERNET = 3,
            URLZONE_UNTRUSTED = 4,
        }

        public enum UrlZone : uint
        {
            LocalMachine = 0,
            Intranet = 1,
            Trusted = 2,
            Internet = 3,
            Untrusted = 4,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ZoneAttributes
        {
            public uint Size;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string DisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
            public string Description;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string IconPath;
            public uint TemplateMinLevel;
            public uint TemplateRecommended;
            public uint TemplateCurrentLevel;
            public uint Flags;
        }

        [ComImport, Guid("79eac9ee-baf9-11ce-8c82-00aa004ba90b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IInternetSecurityManager
        {
            [PreserveSig] int SetSecuritySite(IntPtr pSite);
            [PreserveSig] int GetSecuritySite(out IntPtr pSite);
            [PreserveSig] int MapUrlToZone([MarshalAs(UnmanagedType.LPWStr)] string pwszUrl, out uint pdwZone, uint dwFlags);
            [PreserveSig] int GetSecurityId([MarshalAs(UnmanagedType.LPWStr)] string pwszUrl, IntPtr pbSecurityId, ref uint pcbSecurityId, uint dwReserved);
            [PreserveSig] int ProcessUrlAction([MarshalAs(UnmanagedType.LPWStr)] string pwszUrl, uint dwAction, IntPtr pPolicy, uint cbPolicy, IntPtr pContext, uint cbContext, uint dwFlags, uint dwReserved);
            [PreserveSig] int QueryCustomPolicy([MarshalAs(UnmanagedType.LPWStr)] string pwszUrl, ref Guid guidKey, out IntPtr ppPolicy, out uint pcbPolicy, IntPtr pContext, uint cbContext, uint dwReserved);
            [PreserveSig] int SetZoneMapping(uint dwZone, [MarshalAs(UnmanagedType.LPWStr)] string lpszPattern, uint dwFlags);
        }

        [ComImport, Guid("79eac9ef-baf9-11ce-8c82-00aa004ba90b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        interface IInternetZoneManager
        {
            [PreserveSig] int GetZoneAttributes(uint dwZone, ref ZoneAttributes pZoneAttributes);
            [PreserveSig] int SetZoneAttributes(uint dwZone, ref ZoneAttributes pZoneAttributes);
        }

        static readonly Guid CLSID_InternetSecurityManager = new Guid("7b8a2d94-0ac9-11d1-896c-00c04fb6bfc4");
        static readonly Guid CLSID_InternetZoneManager = new Guid("7b8a2d95-0ac9-11d1-896c-00c04fb6bfc4");

        public static IInternetSecurityManager CreateInternetSecurityManager()
        {
            return (IInternetSecurityManager)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_InternetSecurityManager));
        }

        public class InternetZoneManager
        {
            readonly IInternetZoneManager _manager = (IInternetZoneManager)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_InternetZoneManager));

            public ZoneAttributes GetZoneAttributes(UrlZone zone)
            {
                ZoneAttributes attributes = new ZoneAttributes();
                attributes.Size = (uint)Marshal.SizeOf(typeof(ZoneAttributes));
                Marshal.ThrowExceptionForHR(_manager.GetZoneAttributes((uint)zone, ref attributes));
                return attributes;
            }

            public void SetZoneAttributes(UrlZone zone, ZoneAttributes attributes)
            {
                Marshal.ThrowExceptionForHR(_manager.SetZoneAttributes((uint)zone, ref attributes));
            }
        }
    }
}
