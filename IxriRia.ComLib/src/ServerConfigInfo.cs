/*
 * Value struct of URLs and disable flags, embedded in UserInfo as ServerConfig. A default instance
 * has null URLs and all flags false.
 */
using System;

namespace IxriRia.ComLib
{
    /// <summary>
    /// Server Config Information
    /// </summary>
    public struct ServerConfigInfo
    {
        public String BlankURL;
        public String MetaDesignURL;
        public String BWServiceURL;        
        public Boolean DisableMeta;
        public Boolean DisableStaticReport;
        public Boolean DisableQueryBuilder;
    }
}
