/*
 * Reads the GetPrnSt reply, with a PREVIOUS attribute parsed as an unsigned integer that is 0 if
 * missing.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetPrnSt")]
    public class GetPrnStResult : CommandResultBase
    {
        [XmlAttribute(AttributeName = "PREVIOUS")]
        public uint Previous { get; set; }
    }
}
