// Stand-in for Obvevia.Library, which can't be had here: the members this project calls, over XmlSerializer.
using System;
using System.IO;
using System.Xml.Serialization;

namespace Obvevia.Library
{
    public static class XmlSerializing
    {
        public static string ToXml(object value, Type type)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(type).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static object FromXml(string xml, Type type)
        {
            using (var reader = new StringReader(xml))
                return new XmlSerializer(type).Deserialize(reader);
        }
    }
}
