namespace PeldeVia.Check
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.InteropServices;

    using Microsoft.Win32;

    using IXRIRIA.Trace;

    using PeldeVia.Check.Model;
    using PeldeVia.Common;

    /// <summary>
    /// The Excel check ("excel", and "e004" for the language check alone): starts Excel late-bound
    /// and reads its version, product code, bitness and language (through ExcelItemInfo), the
    /// installed Excel versions and the libraries the Excel process loaded. VBECheck builds on it.
    /// </summary>
    public class ExcelCheck : CheckPlugInBase
    {
        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        protected object _xlWorkBooks;
        protected object _xlWorkBook;
        protected object[] _parameters;

        public CheckEventArgs CheckEventArgs { get; set; }
        public CheckController CheckController { get; set; }
        public string FilePath { get; set; }
        public bool IsOnlyExcelLangCheck { get; set; }

        public object Xlapp { get; set; }
        public string XlappVersion { get; set; }
        public int XlappVersionPid { get; set; }
        public string XlappName { get; set; }
        public string XlappCaption { get; set; }
        public string XlappPath { get; set; }
        public string XlappOS { get; set; }
        public double XlappBuild { get; set; }
        public string XlappBitVer { get; set; }
        public string XlappLicenseState { get; set; }
        public int XlapplLangID { get; set; }
        public int SysUserLangID { get; set; }
        public string ProductCode { get; set; }
        public string ProductVersion { get; set; }
        public List<string> InstalledList { get; set; }

        /// <summary>The files of the modules the checked Excel process had loaded, one a line.</summary>
        public static string ExcelLoadedDllList { get; set; }

        public ExcelCheck(CheckPlugInBase item, CheckController control)
        {
            this.Category = item.Category;
            this.IsRecoverable = item.IsRecoverable;
            this.Code = item.Code;
            this.Name = item.Name;
            this.Description = item.Description;
            this.CheckStep = item.CheckStep;
            this.Module = item.Module;

            CheckController = control;
            CheckEventArgs = CheckController.CheckArg;

            XlappVersionPid = -1;
            XlapplLangID = -1;
            SysUserLangID = CultureInfo.CurrentUICulture.LCID;
            InstalledList = new List<string>();
        }

        /// <summary>
        /// Starts Excel (ProgID Excel.Application) and reads its details; throws when Excel cannot be
        /// started.
        /// </summary>
        protected void InitializeExcelObj(bool visible)
        {
            ExcelItemInfo info = new ExcelItemInfo(Type.GetTypeFromProgID("Excel.Application"));
            if (info.Xlapp == null)
            {
                ErrorCode = "MTXCIER001";
                throw new Exception(ErrorCode);
            }
            Xlapp = info.Xlapp;
            XlappVersion = info.XlappVersion;
            ProductCode = info.ProductCode;
            XlappName = info.XlappName;
            XlappCaption = info.XlappCaption;
            XlappPath = info.XlappPath;
            XlappOS = info.XlappOS;
            XlappBuild = info.XlappBuild;
            XlappBitVer = info.XlappBitVer;
            XlapplLangID = info.XlapplLangID;
            InvokeHelper.SetPropertyValue(Xlapp, "Visible", visible);

            uint pid;
            GetWindowThreadProcessId(new IntPtr(Convert.ToInt32(InvokeHelper.GetPropertyValue(Xlapp, "Hwnd"))), out pid);
            XlappVersionPid = (int)pid;
            try
            {
                ProductVersion = FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(XlappPath, "EXCEL.EXE")).ProductVersion;
            }
            catch
            {
                ProductVersion = XlappVersion;
            }
        }

        public override void Check()
        {
            CheckEventArgs args = CheckEventArgs;
            bool result = false;
            try
            {
                InitializeExcelObj(false);
                ReadInstalledList();
                ReadLoadedDllList();

                bool sameLanguage = XlapplLangID == SysUserLangID;
                result = !IsOnlyExcelLangCheck || sameLanguage;
                args.Message += string.Format("Office {0} ({1}) {2}\nExcel Language ID : {3}\nLCID : {4}",
                    GetOfficeVerison(XlappVersion), XlappBitVer, ProductVersion, XlapplLangID, SysUserLangID);
            }
            catch (Exception ex)
            {
                result = false;
                args.Message += string.Format("\n\n{0}", "Error Details : ");
                args.Message += string.Format("\nMATRX ErrorCode : {0}", ErrorCode);
                args.Message += string.Format("\n{0}", ex.Message);
            }
            finally
            {
                CheckResult = result;
                RaiseCheckComplete(this, CheckEventArgs);
            }
        }

        /// <summary>Every Excel version with an install root in the 64-bit or 32-bit registry view.</summary>
        private void ReadInstalledList()
        {
            InstalledList.Clear();
            foreach (RegistryExtensions.RegistryHiveType view in new[] { RegistryExtensions.RegistryHiveType.X64, RegistryExtensions.RegistryHiveType.X86 })
            {
                using (RegistryKey office = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, view).OpenSubKey(@"SOFTWARE\Microsoft\Office"))
                {
                    if (office == null) continue;
                    foreach (string version in office.GetSubKeyNames())
                    {
                        using (RegistryKey root = office.OpenSubKey(version + @"\Excel\InstallRoot"))
                        {
                            if (root != null)
                                InstalledList.Add(string.Format("Office {0} ({1}) {2}", GetOfficeVerison(version), view == RegistryExtensions.RegistryHiveType.X64 ? "x64" : "x86", root.GetValue("Path")));
                        }
                    }
                }
            }
        }

        private void ReadLoadedDllList()
        {
            List<string> files = new List<string>();
            foreach (ProcessModule module in Process.GetProcessById(XlappVersionPid).Modules)
                files.Add(module.FileName);
            ExcelLoadedDllList = string.Join("\n", files.ToArray());
        }

        /// <summary>The Office name of an Excel version number ("14.0" gives "2010").</summary>
        public static string GetOfficeVerison(string version)
        {
            switch (version)
            {
                case "9.0": return "2000";
                case "10.0": return "XP";
                case "11.0": return "2003";
                case "12.0": return "2007";
                case "14.0": return "2010";
                case "15.0": return "2013";
                case "16.0": return "2016";
                default: return "another version";
            }
        }

        /// <summary>The service pack a product version ("14.0.7015.1000") carries, or "".</summary>
        public static string GetServicePackStr(string productVersion)
        {
            try
            {
                string[] parts = productVersion.Split('.');
                int build = int.Parse(parts[2]);
                switch (parts[0])
                {
                    case "12": return build >= 6612 ? "SP3" : build >= 6425 ? "SP2" : build >= 6215 ? "SP1" : "";
                    case "14": return build >= 7015 ? "SP2" : build >= 6029 ? "SP1" : "";
                    case "15": return build >= 4569 ? "SP1" : "";
                }
            }
            catch
            {
            }
            return "";
        }

        protected int ConvertInt32(string value)
        {
            double number;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (int)number : 0;
        }

        public static void releaseObject(object obj)
        {
            try
            {
                if (obj != null && Marshal.IsComObject(obj))
                    Marshal.ReleaseComObject(obj);
            }
            catch
            {
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>Closes the workbook and quits Excel, releasing the COM objects.</summary>
        public virtual void Dispose()
        {
            try
            {
                if (_xlWorkBook != null)
                    InvokeHelper.InvokeMethod(_xlWorkBook, "Close", new object[] { false });
                if (Xlapp != null)
                    InvokeHelper.InvokeMethod(Xlapp, "Quit", null);
            }
            catch
            {
            }
            releaseObject(_xlWorkBook);
            releaseObject(_xlWorkBooks);
            releaseObject(Xlapp);
            _xlWorkBook = null;
            _xlWorkBooks = null;
            Xlapp = null;
        }
    }
}
