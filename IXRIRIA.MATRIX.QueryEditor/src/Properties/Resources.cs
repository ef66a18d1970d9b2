using System.Drawing;
using System.Reflection;

namespace IXRIRIA.MATRIX.QueryEditor.Properties
{
    /// <summary>
    /// The tree and dataset icons. The images are not in the repository: each is the one blank placeholder
    /// embedded as IXRIRIA.MATRIX.QueryEditor.placeholder.png.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Placeholder()
        {
            return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("IXRIRIA.MATRIX.QueryEditor.placeholder.png"));
        }

        internal static Bitmap db_16 { get { return Placeholder(); } }
        internal static Bitmap schema_16 { get { return Placeholder(); } }
        internal static Bitmap folder_16 { get { return Placeholder(); } }
        internal static Bitmap table_16 { get { return Placeholder(); } }
        internal static Bitmap extend_table_16 { get { return Placeholder(); } }
        internal static Bitmap view_16 { get { return Placeholder(); } }
        internal static Bitmap materialized_view_16 { get { return Placeholder(); } }
        internal static Bitmap synonym_16 { get { return Placeholder(); } }
        internal static Bitmap attribute_16 { get { return Placeholder(); } }
        internal static Bitmap pk_attribute_16 { get { return Placeholder(); } }
        internal static Bitmap loading_16 { get { return Placeholder(); } }
        internal static Bitmap icon_ds { get { return Placeholder(); } }
        internal static Bitmap imeta_16 { get { return Placeholder(); } }
    }
}
