namespace iCANVAS.Localization.Resources {
    /// <summary>
    ///   Resource table read by LocalizationHelper for the language code "cn"; its .resx sits beside it.
    /// </summary>
    internal class Resource_cn {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resource_cn() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("iCANVAS.Localization.Resources.Resource_cn", typeof(Resource_cn).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
