/*
 * Loads images embedded in the assembly by name and caches each in a static dictionary that
 * bitmaps and icons share, so every caller asking for the same name gets the same object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace QueryBuilder.Diagram.Info
{
    public static class ResourceHelper
    {
        public static Dictionary<String, Object> ResourceImages = new Dictionary<string, object>();

        public static Bitmap GetBitmap(string resourceName)
        {
            Bitmap bitmap = null;

            try
            {
                if (ResourceImages.ContainsKey(resourceName))
                    return ResourceImages[resourceName] as Bitmap;

                // Any failure, including a resource that is not found, ends in the catch and
                // returns null without caching, so a later call tries again.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("QueryBuilder.Diagram.Info.Resource." + resourceName))
                {
                    // The bitmap is copied so the stream can be closed; a Bitmap built straight
                    // from a stream needs that stream kept open.
                    using (Bitmap loaded = new Bitmap(stream))
                        bitmap = new Bitmap(loaded);
                    ResourceImages.Add(resourceName, bitmap);
                }
            }
            catch
            {
                bitmap = null;
            }

            return bitmap;
        }

        public static Icon GetIcon(string resourceName)
        {
            Icon icon = null;

            try
            {
                if (ResourceImages.ContainsKey(resourceName))
                    return ResourceImages[resourceName] as Icon;

                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("QueryBuilder.Diagram.Core.Resource." + resourceName))
                {
                    icon = new Icon(stream);
                    ResourceImages.Add(resourceName, icon);
                }
            }
            catch
            {
                icon = null;
            }

            return icon;
        }
    }
}
