using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace iCanvasBrowser.UrlHistoryLibrary
{
    /// <summary>
    /// The Internet Explorer history (the UrlHistory COM object of urlhist.h), enumerated entry by entry.
    /// </summary>
    public class UrlHistoryWrapperClass
    {
        [ComImport, Guid("3C374A40-BAE4-11CF-BF7D-00AA006946EE")]
        private class UrlHistory
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct NativeSTATURL
        {
            public int cbSize;
            public IntPtr pwcsUrl;
            public IntPtr pwcsTitle;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastVisited, ftLastUpdated, ftExpires;
            public int dwFlags;
        }

        [ComImport, Guid("3C374A42-BAE4-11CF-BF7D-00AA006946EE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IEnumSTATURL
        {
            [PreserveSig] int Next(int celt, ref NativeSTATURL rgelt, out int pceltFetched);
            void Skip(int celt);
            void Reset();
        }

        [ComImport, Guid("3C374A41-BAE4-11CF-BF7D-00AA006946EE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IUrlHistoryStg
        {
            void AddUrl([MarshalAs(UnmanagedType.LPWStr)] string pocsUrl, [MarshalAs(UnmanagedType.LPWStr)] string pocsTitle, int dwFlags);
            void DeleteUrl([MarshalAs(UnmanagedType.LPWStr)] string pocsUrl, int dwFlags);
            void QueryUrl([MarshalAs(UnmanagedType.LPWStr)] string pocsUrl, int dwFlags, ref NativeSTATURL lpSTATURL);
            void BindToObject([MarshalAs(UnmanagedType.LPWStr)] string pocsUrl, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvOut);
            IEnumSTATURL EnumUrls();
        }

        private readonly IUrlHistoryStg mStorage = (IUrlHistoryStg)new UrlHistory();

        public STATURLEnumerator GetEnumerator()
        {
            return new STATURLEnumerator(mStorage.EnumUrls());
        }

        /// <summary>One visited page: its address and title.</summary>
        public class STATURL
        {
            public string URL { get; set; }
            public string Title { get; set; }
        }

        public class STATURLEnumerator : IEnumerator
        {
            private readonly IEnumSTATURL mEnum;
            private STATURL mCurrent;

            internal STATURLEnumerator(IEnumSTATURL enumerator)
            {
                mEnum = enumerator;
            }

            public STATURL Current { get { return mCurrent; } }
            object IEnumerator.Current { get { return mCurrent; } }

            public bool MoveNext()
            {
                NativeSTATURL native = new NativeSTATURL { cbSize = Marshal.SizeOf(typeof(NativeSTATURL)) };
                int fetched;
                if (mEnum.Next(1, ref native, out fetched) != 0 || fetched == 0) return false;
                mCurrent = new STATURL { URL = Take(native.pwcsUrl), Title = Take(native.pwcsTitle) };
                return true;
            }

            public void Reset()
            {
                mEnum.Reset();
            }

            /// <summary>The enumerator's strings are the caller's to free.</summary>
            private static string Take(IntPtr text)
            {
                if (text == IntPtr.Zero) return null;
                string value = Marshal.PtrToStringUni(text);
                Marshal.FreeCoTaskMem(text);
                return value;
            }
        }
    }
}
