// Strongly typed access to Properties/Resources.resx: the server script templates. The Excel export
// helper workbook (Excel_Export_Helper) is not in the repository, so it is not in the resources either.
namespace MatrixReportEditor.Properties
{
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null) resourceMan = new System.Resources.ResourceManager("MatrixReportEditor.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string serverscriptsample
        {
            get { return ResourceManager.GetString("serverscriptsample"); }
        }

        internal static string PreparedStatement
        {
            get { return ResourceManager.GetString("PreparedStatement"); }
        }

        internal static string procedurecall
        {
            get { return ResourceManager.GetString("procedurecall"); }
        }

        internal static byte[] Excel_Export_Helper
        {
            get { return (byte[])ResourceManager.GetObject("Excel_Export_Helper"); }
        }
    }
}
