/*
 * Registers and removes a file-type association under HKEY_CLASSES_ROOT. LinkProgram maps .ext to
 * a ProgID named <fileExtLink>.<ext> and gives that ProgID a description, a default icon and a
 * Shell\Open\Command that runs the executable with the opened file as its quoted argument.
 * UnLinkProgram deletes both keys. Each method returns false if any registry call throws and true
 * otherwise.
 */
using System;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;

namespace LinkProcess
{
    static class DefaultAppSettings
    {
        /// <summary>
        /// With fileExt txt and fileExtLink App, .txt gets the default value App.txt, and the
        /// App.txt key gets the Open command "exe path" "%1". An exception part-way through, such
        /// as access denied, returns false and leaves already written keys in place.
        /// </summary>
        public static bool LinkProgram(string fileExt, string fileExtLink, string fileDesc, string exeFilePath, string extIconFilePath)
        {
            RegistryKey regKey = null;
            RegistryKey regSubKey1 = null;
            RegistryKey regSubKey2 = null;
            RegistryKey regSubKey3 = null;
            RegistryKey regSubKey4 = null;
            RegistryKey regSubKey5 = null;
            RegistryKey regSubKey6 = null;
            try
            {
                regKey = Registry.ClassesRoot;
                if (regKey != null)
                {
                    regSubKey1 = regKey.CreateSubKey(string.Format(".{0}", fileExt));
                    if (regSubKey1 != null)
                        regSubKey1.SetValue(null, string.Format("{0}.{1}", fileExtLink, fileExt));
                    regSubKey2 = regKey.CreateSubKey(string.Format("{0}.{1}", fileExtLink, fileExt));
                    if (regSubKey2 != null)
                    {
                        regSubKey2.SetValue(null, fileDesc);
                        regSubKey3 = regSubKey2.CreateSubKey("DefaultIcon");
                        if (regSubKey3 != null)
                            regSubKey3.SetValue(null, extIconFilePath);
                        regSubKey4 = regSubKey2.CreateSubKey("Shell");
                        if (regSubKey4 != null)
                        {
                            regSubKey5 = regSubKey4.CreateSubKey("Open");
                            if (regSubKey5 != null)
                            {
                                regSubKey6 = regSubKey5.CreateSubKey("Command");
                                if (regSubKey6 != null)
                                    regSubKey6.SetValue(null, string.Format("\"{0}\" \"%1\"", exeFilePath));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                // Every opened key is closed here whether or not an exception occurred.
                if (regKey != null)
                    regKey.Close();
                if (regSubKey1 != null)
                    regSubKey1.Close();
                if (regSubKey2 != null)
                    regSubKey2.Close();
                if (regSubKey3 != null)
                    regSubKey3.Close();
                if (regSubKey4 != null)
                    regSubKey4.Close();
                if (regSubKey5 != null)
                    regSubKey5.Close();
                if (regSubKey6 != null)
                    regSubKey6.Close();
            }

            return true;
        }
        public static bool UnLinkProgram(string fileExt, string fileExtLink)
        {
            RegistryKey regKey = null;
            try
            {
                regKey = Registry.ClassesRoot;
                if (regKey != null)
                {
                    // DeleteSubKey throws if the .ext key is missing or has subkeys; the ProgID
                    // tree is then left in place and false is returned.
                    regKey.DeleteSubKey(string.Format(".{0}", fileExt));
                    regKey.DeleteSubKeyTree(string.Format("{0}.{1}", fileExtLink, fileExt));
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                if (regKey != null)
                    regKey.Close();
            }

            return true;
        }
    }
}
