using System.IO;
using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// MatrixProperty members that 011 and 022 call and the class does not hold.
    /// </summary>
    public static class MatrixPropertyExtension
    {
        /// <summary>
        /// True when the feature's flag is set in DisableFeature.
        /// </summary>
        public static bool IsDisableFeature(this MatrixProperty property, enDisableFeature feature)
        {
            return (property.DisableFeature & (int)feature) != 0;
        }

        /// <summary>
        /// Like GetTempFilename, in a folder of its own, so files of the same name do not meet.
        /// </summary>
        public static string GetTempFilenameEx(this MatrixProperty property, string filename, string fileExt)
        {
            string path = property.GetTempFilename(filename, fileExt);
            string folder = Path.Combine(Path.GetDirectoryName(path), MTXEncoder.GetUniqueKey());
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Path.GetFileName(path));
        }
    }
}
