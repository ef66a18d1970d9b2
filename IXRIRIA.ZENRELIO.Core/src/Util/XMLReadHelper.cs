using System;
using System.Xml.Linq;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Reads optional attributes: the default is returned when the attribute is absent or its
    /// value does not convert to the default's type.
    /// </summary>
    public static class XMLReadHelper
    {
        public static T GetAttribute<T>(XElement element, string name, T defaultValue)
        {
            XAttribute attr = element == null ? null : element.Attribute(name);
            if (attr == null) return defaultValue;
            try
            {
                return (T)Convert.ChangeType(attr.Value, typeof(T));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
