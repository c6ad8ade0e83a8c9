/*
 * Asks RParam for the section named by a SEC child element.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "RParam")]
    public class RParamCommand
    {
        [XmlElement(ElementName = "SEC")]
        public SectionType Sec { get; set; }
    }
}
