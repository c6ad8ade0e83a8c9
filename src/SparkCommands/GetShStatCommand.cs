/*
 * Serializes to a GetShStat element whose Mod attribute is always written, as 0 unless set.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetShStat")]
    public class GetShStatCommand
    {
        [XmlAttribute(AttributeName = "Mod")]
        public uint Mod { get; set; }
    }
}
