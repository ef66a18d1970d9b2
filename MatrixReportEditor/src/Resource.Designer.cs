// Strongly typed access to Resource.resx: the toolbar images (one blank placeholder) and the language definitions.
namespace MatrixReportEditor
{
    internal class Resource
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null) resourceMan = new System.Resources.ResourceManager("MatrixReportEditor.Resource", typeof(Resource).Assembly);
                return resourceMan;
            }
        }

        internal static System.Globalization.CultureInfo Culture { get; set; }

        internal static string ActiproSoftware_JScript
        {
            get { return ResourceManager.GetString("ActiproSoftware_JScript", Culture); }
        }

        internal static string ActiproSoftware_SQL
        {
            get { return ResourceManager.GetString("ActiproSoftware_SQL", Culture); }
        }

        internal static System.Drawing.Bitmap _16_mNewMeta
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("_16_mNewMeta", Culture); }
        }

        internal static System.Drawing.Bitmap dbcon01
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("dbcon01", Culture); }
        }

        internal static System.Drawing.Bitmap _16_ShareMeta
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("_16_ShareMeta", Culture); }
        }

        internal static System.Drawing.Bitmap folder
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("folder", Culture); }
        }

        internal static System.Drawing.Bitmap saveHS
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("saveHS", Culture); }
        }

        internal static System.Drawing.Bitmap saveas
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("saveas", Culture); }
        }

        internal static System.Drawing.Bitmap ClosWin
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ClosWin", Culture); }
        }

        internal static System.Drawing.Bitmap copy
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("copy", Culture); }
        }

        internal static System.Drawing.Bitmap cut
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("cut", Culture); }
        }

        internal static System.Drawing.Bitmap PasteHS
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("PasteHS", Culture); }
        }

        internal static System.Drawing.Bitmap DeleteHS
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("DeleteHS", Culture); }
        }

        internal static System.Drawing.Bitmap Undo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Undo", Culture); }
        }

        internal static System.Drawing.Bitmap Redo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Redo", Culture); }
        }

        internal static System.Drawing.Bitmap search
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("search", Culture); }
        }

        internal static System.Drawing.Bitmap Help
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Help", Culture); }
        }

        internal static System.Drawing.Bitmap IndentHS
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("IndentHS", Culture); }
        }

        internal static System.Drawing.Bitmap OutdentHS
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OutdentHS", Culture); }
        }

        internal static System.Drawing.Bitmap pillars
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("pillars", Culture); }
        }

        internal static System.Drawing.Bitmap pillars_del
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("pillars_del", Culture); }
        }
    }
}
