using System.IO;
using System.Xml.Serialization;

namespace KonvToolbox
{
    /// <summary>
    /// XmlSerializer round trip of the settings and rules that are stored as text in the database.
    /// </summary>
    public static class SerializerHelper
    {
        /// <summary>
        /// Empty or missing text gives default(T), which the callers check for null.
        /// </summary>
        public static T LoadXmlString<T>(this string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return default(T);
            }

            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Serializes the object's runtime type, so a derived settings class keeps its own fields.
        /// </summary>
        public static string SaveToXmlString<T>(this T value)
        {
            if (value == null)
            {
                return null;
            }

            var serializer = new XmlSerializer(value.GetType());
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
