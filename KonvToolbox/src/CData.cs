using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace KonvToolbox
{
    /// <summary>
    /// A string that XmlSerializer writes as a CDATA section, so rule texts and formulas keep
    /// characters such as &lt; and &amp; as they are.
    /// </summary>
    public class CData : IXmlSerializable
    {
        public CData()
        {
        }

        public CData(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public static implicit operator string(CData cdata)
        {
            return cdata?.Value;
        }

        public override string ToString()
        {
            return Value;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Value = reader.ReadElementContentAsString();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteCData(Value);
        }
    }
}
