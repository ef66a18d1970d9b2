/*
 * Shared vocabulary for the trace and check modules: a callback type for debug output,
 * enumerations for locale, registry roots, module kinds, encodings, file formats, trace modes,
 * window show commands and check commands, steps and categories, plus string marker constants.
 * Nothing here holds state or runs logic. Other code passes these values around and compares
 * against them, so renumbering a member changes what stored or exchanged values mean.
 */
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Web.Configuration;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net.Mail;
using System.Management;
using System.Security.Cryptography;
using System.Security;
using Microsoft.Win32;

using Newtonsoft.Json;

namespace IXRIRIA.Trace
{
    /// <summary>
    /// Callback that receives a process id and a text string. Any method with this shape can be
    /// attached.
    /// </summary>
    public delegate void OnOutputDebugStringHandler(int pid, string text);

    #region Enumeration
    public enum enLocale
    {
        ko = 0,
        en = 1,
        ch = 2,
        jp = 3,
        pl = 4,
        pt = 5,
        uz = 6,
        ru = 7
    }

    public enum enRegRoot
    {
        HKCR = 0,
        HKCU = 1,
        HKLM = 2,
        HKU = 3,
        HKCC = 4
    }

    public enum enModuleType
    {
        belveLia = 0,
        iCANVAS = 1,
        iServer = 2,
        iADMIN = 3,
        iCommon = 4
    }

    /// <summary>
    /// Each value is a distinct power of two, so encodings can be combined with bitwise OR and
    /// tested with AND. For example, encHEX | encZIP gives 0x005. encNone is zero and so never
    /// passes a flag test.
    /// </summary>
    public enum enEncodeType
    {
        encNone = 0x000,
        encHEX = 0x001,
        encSEED = 0x002,
        encZIP = 0x004,
        encUTF8 = 0x008,
        encANSI = 0x010,
        encADTG = 0x020,
        encXML = 0x040,
        encMD5 = 0x080,
        endBase64 = 0x100,
    }

    /// <summary>
    /// Members carry fixed, non-sequential codes, some of them negative, so cast values must be
    /// kept exactly as written.
    /// </summary>
    public enum enFileFormatNum
    {
        txt = -4158,
        xls97_2003 = -4143,
        csv = 6,
        prn = 36,
        xlsb = 50,
        xlsx = 51,
        xlsm = 52,
        xls2007_2013 = 56,
    }

    public enum enTraceMode
    {
        Trace = 0,
        Check = 1
    }

    public enum enTraceType
    {
        ENV = 0,
        PER = 1,
        SQL = 2,
        ERR = 3,
        DBG = 4,
        CHK = 5
    }

    /// <summary>
    /// Values follow the Win32 show-window commands, and several names share a number:
    /// SW_SHOWNORMAL and SW_NORMAL are both 1, and SW_MAX equals SW_FORCEMINIMIZE at 11. Converting
    /// a number back to a name may therefore return either alias.
    /// </summary>
    public enum ShowCommands : int
    {
        SW_HIDE = 0,
        SW_SHOWNORMAL = 1,
        SW_NORMAL = 1,
        SW_SHOWMINIMIZED = 2,
        SW_SHOWMAXIMIZED = 3,
        SW_MAXIMIZE = 3,
        SW_SHOWNOACTIVATE = 4,
        SW_SHOW = 5,
        SW_MINIMIZE = 6,
        SW_SHOWMINNOACTIVE = 7,
        SW_SHOWNA = 8,
        SW_RESTORE = 9,
        SW_SHOWDEFAULT = 10,
        SW_FORCEMINIMIZE = 11,
        SW_MAX = 11,
    }
    #endregion

    #region Internal Structure
    /// <summary>
    /// These are compile-time constants, so their values are copied into calling assemblies at
    /// build time. Changing one requires rebuilding every assembly that uses it.
    /// </summary>
    public static class Constant
    {
        public const string MTXHeader = "<@>MTX<@>";

        public const string MULTI_HEADER_S = "<@S@>";
        public const string MULTI_HEADER_E = "<@E@>";
        public const string MULTI_HEADER_EOF = "<@EOF@>";

        public const string ChkSuccess = "Success Details";
		public const string ChkError = "Error Details";

        public const string MODULE_NAME = "i-CHECK5";
        public const string XLModuleProgID = "belveLia6.ExcelModule";
        public const string RegistrySubKey = "Software\\IXRIRIA\\belveLia";

        #region CLASS_MTX_SQL
        public const string MTX_SQL_STARTOFKEY = "<@SOK@>";
        public const string MTX_SQL_ENDOFKEY = "<@EOK@>";
        public const string MTX_SQL_SEPARATOR = "<@!@>";
        public const string MTX_SQL_SRVURLKEY = "<@SU@>";
        #endregion
    }
    #endregion

	#region Internal Structure Sub

    /// <summary>
    /// ComVisible exposes this enumeration to COM clients, so its numeric values form part of an
    /// external contract.
    /// </summary>
    [ComVisible(true)]
    public enum enChkCommand
	{
		cmdNone = 0,
		cmdNew = 1,
		cmdClose = 2,
		cmdLoadComplete = 3,
		cmdCheckStart = 4,
		cmdCheckComplete = 5,
		cmdRecover = 6,
		cmdSave = 7,
		cmdHelp = 8
	}

	/// <summary>
	/// Steps run from 0 to 16 without gaps, which allows them to serve as an array index or as a
	/// loop bound over every step.
	/// </summary>
	public enum enCheckStep
	{
		chkMtxInstall = 0,
		chkMtxViewer = 1,
		chkOSver = 2,
		chkUAC = 3,
		chkExcel = 4,
		chkVBA = 5,
		chkDotNet = 6,
		chkADODB = 7,
		chkMSADDNDR = 8,
		chkSilverlight = 9,
		chkiMtxViewer = 10,
		chkiMtxBrowser = 11,
		chkiCNVBrowser = 12,
		chkCpuProcessor = 13,
		chkInternetExplorer = 14,
		chkScriptEditor = 15,
		chkExcelLang = 16
	}

	public enum enCheckCategory
	{
		CHECK_MATRIX = 0,
		CHECK_CLIENT_OPERATE = 1,
		CHECK_CLIENT_INFO = 2,
		CHECK_START = 3,
		CHECK_END = 4,
		CHECK_belveLia = 5,
		CHECK_iCANVAS = 6,
	}

	public enum typeCheck
	{
		ERR = 0,
		ENV = 1
	}
    #endregion
}
