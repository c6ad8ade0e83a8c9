/*
 * Reads the GetDocStat reply. N comes from an attribute, while DType and DStat are child elements
 * whose text must match the XML names of their enum members, or deserialization fails.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetDocStat")]
    public class GetDocStatResult : CommandResultBase
    {
        [XmlAttribute(AttributeName = "N")]
        public uint N { get; set; }

        [XmlElement(ElementName = "DType")]
        public DocumentType DType { get; set; }

        [XmlElement(ElementName = "DStat")]
        public DocumentStatus DStat { get; set; }
    }
}
