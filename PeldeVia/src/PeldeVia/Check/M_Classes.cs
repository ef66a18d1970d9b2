using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Management;

using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.Trace;
using PeldeVia.Common;



namespace PeldeVia.Check
{    
    #region PROCESS INFO

    /// <summary>
    /// Holds one process with its file, handle and loaded module list.
    /// </summary>
    public class ProcInfo
    {
        public FileInfo FileProc { get; set; }
        public int Handle { get; set; }
        public List<ModInfo> Modules { get; set; }

        public ProcInfo()
        {
            // Starts with an empty list so callers can add modules without a null check.
            Modules = new List<ModInfo>();
        }
    }
    #endregion


    #region MODULE INFO

    public class ModInfo
    {
        public FileInfo FileMod { get; set; }
    }
    #endregion


    #region EXCEL INFO

    public class ExcelItemInfo
    {
        private Type _excelType;
        protected object _xlapp;
        private string _xlappVersion;
        private string _productCode;
        private string _licenseState;
        private string _xlappName;
        private string _xlappCaption;
        private string _xlappPath;
        private string _xlappOS;
        private double _xlappBuild;
        private object _xlappLanguageSettings;
        private string _xlappBitVer;

        #region PROPERTIES

        protected object[] _parameters;

        public string XlappName
        { 
            get { return _xlappName; }
            set { _xlappName = value; }
        }

        public string XlappCaption
        {
            get { return _xlappCaption; }
            set { _xlappCaption = value; }
        }

        public string XlappPath
        {
            get { return _xlappPath; }
            set { _xlappPath = value; }
        }

        public string XlappOS
        {
            get { return _xlappOS; }
            set { _xlappOS = value; }
        }

        public double XlappBuild
        {
            get { return _xlappBuild; }
            set { _xlappBuild = value; }
        }

        public string XlappLicenseState
        {
            get { return _licenseState; }
            set { _licenseState = value; }
        }

        public string XlappBitVer
        {
            get { return _xlappBitVer; }
            set { _xlappBitVer = value; }
        }

        public object XlappLanguageSettings
        {
            get { return _xlappLanguageSettings; }
            set { _xlappLanguageSettings = value; }
        }

        public int XlapplLangID
        {
            get { return _xlapplLangID; }
            set { _xlapplLangID = value; }
        }

        #endregion

        public int SysUserLangID { get; set; }

        public Type ExcelType
        {
            get { return _excelType; }
            set { _excelType = value; }
        }

        public object Xlapp 
        {
            get { return _xlapp; }
            set { _xlapp = value; }
        }

        public string XlappVersion
        {
            get { return _xlappVersion; }
            set { _xlappVersion = value; }
        }

        public string ProductCode
        {
            get { return _productCode; }
            set { _productCode = value; }
        }
        

        /// <summary>
        /// Returns true for 64-bit and also stores "x64" or "x86" in XlappBitVer.
        /// </summary>
        public bool GetExcelBitVer(string _xlappVersion)
        {
	        //Account for Register Redirect; x64 app access x86 registry and vice versa

	        //Check if OS is 64-bit; if not then Excel is 32-bit
            bool bBits = false;
            // On a 32-bit OS neither key is checked and the result stays x86.
            if (Misc.Is64BitOS())
            {
	            //Determine target registry
	            string sx64 = string.Format("SOFTWARE\\Microsoft\\Office\\{0}\\Excel\\InstallRoot", _xlappVersion);
                string sx86 = string.Format("SOFTWARE\\Wow6432Node\\Microsoft\\Office\\{0}\\Excel\\InstallRoot", _xlappVersion);
            
	            // Opening the 64-bit view keeps the two paths apart, so the Wow6432Node path only
	            // resolves to the 32-bit branch, even when this process runs as x86.
	            Microsoft.Win32.RegistryKey rKey = RegistryExtensions.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X64);

	            //Check if Excel 32-bit registry exists
	            if (rKey.OpenSubKey(sx86, RegistryKeyPermissionCheck.ReadSubTree) != null)
		            bBits = false;

	            //Check if Excel 64-bit registry exists	
	            if (rKey.OpenSubKey(sx64, RegistryKeyPermissionCheck.ReadSubTree) != null)
		            bBits = true;
            }


            // The string field is set on every call, also when no key was found, which gives x86.
            if (bBits) 
                _xlappBitVer = "x64";
            else  
                _xlappBitVer = "x86"; 
	        return bBits;
        }

        /// <summary>
        /// -1 marks a language ID that was never read, because LanguageSettings was null or the
        /// lookup threw.
        /// </summary>
        int _xlapplLangID = -1;


        public ExcelItemInfo(Type type)
        {           
            try
            {
				#region GET_XLAPP_INFO

                // Type is expected to be a COM-creatable application type; any failure from here
                // on is swallowed by the empty catch, so fields set before the failure keep their
                // values and the rest stay at defaults.
                _excelType = type;
                _xlapp = Activator.CreateInstance(_excelType);

                if (_xlapp != null)
                {
                    
				    #region GET_VERSION/PRODUCTCODE

                    //This property returns the Microsoft Excel application version as a string

                    _xlappVersion = (string)InvokeHelper.GetPropertyValue(_xlapp, "Version");

                    //Returns a ULong containing the Product ID String representing the current application. 
                    //This String is the canonical identifier for an application on Microsoft Windows. 
                    //The ProductCode is a GUID and is different for each combination of application, language, and platform.    

                    _productCode = (string)InvokeHelper.GetPropertyValue(_xlapp, "ProductCode");

				    #endregion

				
				    #region GET_LANGUAGESETTINGS

                    //Gets language settings. 

                    _xlappLanguageSettings = InvokeHelper.GetPropertyValue(_xlapp, "LanguageSettings");

				    #endregion

                    
                    #region GET_APP_INFO

                    _xlappName = (string)InvokeHelper.GetPropertyValue(_xlapp, "Name");
                    _xlappCaption = (string)InvokeHelper.GetPropertyValue(_xlapp, "Caption");
                    _xlappPath = (string)InvokeHelper.GetPropertyValue(_xlapp, "Path");
                    _xlappOS = (string)InvokeHelper.GetPropertyValue(_xlapp, "OperatingSystem");
                    // The conversion accepts a boxed double, int or other numeric type; a
                    // non-numeric value throws, and the catch then leaves the build at 0.
                    _xlappBuild = Convert.ToDouble(InvokeHelper.GetPropertyValue(_xlapp, "Build"));

                    // Runs after Version is read, since the version string is part of both
                    // registry paths; the returned flag is not used here because the method also
                    // sets the field.
                    bool bExcelBit = GetExcelBitVer(_xlappVersion);

				    #endregion


				    #region GET_LANGUAGESETTINGS.LANGUAGEID_PROPERTY

                    //Office language
                    //Reference: https://msdn.microsoft.com/en-us/library/aa432517.aspx

                    _parameters = new Object[1];
                    // LanguageID takes an index argument; this single value is passed through as
                    // that argument.
                    _parameters[0] = 2; //Parameters = Can be Application, Column, Documents, Gridlines etc.. For this sample for this require a  paramater so we can send a optional parameter.

				    if (_xlappLanguageSettings != null)
				    {
                        // The cast to int assumes the late-bound call returns a boxed Int32; any
                        // other type throws and is swallowed by the catch, leaving the ID at -1.
                        _xlapplLangID = (int)InvokeHelper.GetPropertyValue(_xlappLanguageSettings, "LanguageID", _parameters);                
				    }

				    #endregion
                }
                #endregion                
            }
            catch
            {
                
            }
			finally
			{
				// Only the parameter array and the language settings object are cleared; the
				// application object in _xlapp stays referenced by this instance.
				if (_parameters != null)
					_parameters = null;

				//Drop the COM reference; leaving it could keep the Excel process open
				if (_xlappLanguageSettings != null)
					_xlappLanguageSettings = null;
			}
        }
    }
    #endregion
}
