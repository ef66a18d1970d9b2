namespace QueryBuilderControl.Properties
{
    /// <summary>
    /// The images and the editor's SQL language of the assembly's Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("QueryBuilderControl.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Dimension
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Dimension"); }
        }

        internal static global::System.Drawing.Bitmap Measure
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Measure"); }
        }

        internal static global::System.Drawing.Bitmap Period
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Period"); }
        }

        internal static global::System.Drawing.Bitmap arrow_up
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("arrow_up"); }
        }

        internal static global::System.Drawing.Bitmap arrow_down
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("arrow_down"); }
        }

        /// <summary>The SQL language definition of the query view's editor (XML).</summary>
        internal static string ActiproSoftware_SQL
        {
            get { return ResourceManager.GetString("ActiproSoftware_SQL"); }
        }
    }
}
