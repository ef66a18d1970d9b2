namespace iCANVAS.Localization.Resources {
    /// <summary>
    ///   Resource table read by LocalizationHelper for the language code "vi"; its .resx sits beside it.
    /// </summary>
    internal class Resource_vi {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resource_vi() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("iCANVAS.Localization.Resources.Resource_vi", typeof(Resource_vi).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
