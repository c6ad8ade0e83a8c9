/*
 * Serializes to a CRep element whose Print attribute is always written and starts at 1.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "CRep")]
    public class CRepCommand
    {
        [XmlAttribute(AttributeName = "Print")]
        public uint Print { get; set; } = 1;
    }
}
