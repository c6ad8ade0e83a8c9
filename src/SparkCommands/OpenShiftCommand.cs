/*
 * Serializes to an OpenShift element whose Print attribute is always written and starts at 1.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "OpenShift")]
    public class OpenShiftCommand
    {
        [XmlAttribute(AttributeName = "Print")]
        public uint Print { get; set; } = 1;
    }
}
