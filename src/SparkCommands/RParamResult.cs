/*
 * Serves as the base for RParam replies and holds the NAME attribute; the three variants share the
 * RParam root name, so the element alone does not tell them apart.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "RParam")]
    public class RParamResult : CommandResultBase
    {
        [XmlAttribute(AttributeName = "NAME")]
        public SectionType Name { get; set; }
    }
}
