namespace QueryBuilder.Diagram.Core.Properties
{
    /// <summary>
    /// The images of the assembly's Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("QueryBuilder.Diagram.Core.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>The delete button of a join row.</summary>
        internal static global::System.Drawing.Bitmap deleteButton_16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("deleteButton_16"); }
        }
    }
}
