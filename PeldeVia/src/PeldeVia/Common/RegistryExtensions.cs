using Microsoft.Win32;

namespace PeldeVia.Common
{
    public static class RegistryExtensions
    {
        public enum RegistryHiveType
        {
            X86,
            X64
        }

        /// <summary>
        /// Opens a hive in the 32-bit or 64-bit registry view, whatever the bitness of this process.
        /// </summary>
        public static RegistryKey OpenBaseKey(RegistryHive hive, RegistryHiveType type)
        {
            return RegistryKey.OpenBaseKey(hive, type == RegistryHiveType.X64 ? RegistryView.Registry64 : RegistryView.Registry32);
        }
    }
}
