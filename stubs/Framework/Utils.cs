// Stand-in for the maker's Framework library: XML serialization of attribute values.
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Framework.Common
{
    public static class Utils
    {
        public static XmlDocument SerializeToXmlDocument(object value)
        {
            XmlDocument document = new XmlDocument();
            using (XmlWriter writer = document.CreateNavigator().AppendChild())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
            }
            return document;
        }

        public static T DeserializeFromXmlString<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
