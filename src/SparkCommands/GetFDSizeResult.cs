/*
 * Reads the GetFDSize reply's single unsigned SIZE attribute, which is 0 when the attribute is
 * absent.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetFDSize")]
    public class GetFDSizeResult : CommandResultBase
    {
        [XmlAttribute(AttributeName = "SIZE")]
        public uint Size { get; set; }
    }
}
