namespace iCANVAS.Localization.Resources {
    /// <summary>
    ///   Resource table read by LocalizationHelper for the language code "kr"; its .resx sits beside it.
    /// </summary>
    internal class Resource_kr {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resource_kr() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("iCANVAS.Localization.Resources.Resource_kr", typeof(Resource_kr).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
