/*
 * Adds a helper that reads a named attribute of an XML element as a float, or returns a default
 * when the attribute is missing.
 */
using System.Xml;

namespace GalleNo.BreakfastManager
{
    static class XmlExtension
    {
        public static float GetFloatValue(this XmlElement xmlElement, string name, float defaultValue = 0f)
        {
            var attribute = xmlElement.Attributes[name];
            if (attribute != null)
            {
                // The invariant culture makes "1.5" parse the same way on every device locale;
                // text that is not a number makes float.Parse throw instead of returning the
                // default.
                return float.Parse(attribute.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return defaultValue;
        }
    }
}
