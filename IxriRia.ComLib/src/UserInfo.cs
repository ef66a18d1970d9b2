/*
 * Struct that combines user and department UnitItem entries, server URL, names, license code and
 * ServerConfigInfo. Copying it copies every field, including the nested structs.
 */
using System;

namespace IxriRia.ComLib
{
    /// <summary>
    /// User Information
    /// </summary>
    public struct UserInfo
    {
        public UnitItem User;
        public string password;
        public UnitItem Department;
        public String ServerUrl;
        public String SystemName;
        public String CompanyName;
        public String LicenseCode;
        public ServerConfigInfo ServerConfig;
    }
}
