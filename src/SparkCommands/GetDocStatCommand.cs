/*
 * Serializes to a bare GetDocStat element with no attributes or children.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetDocStat")]
    public class GetDocStatCommand
    {
    }
}
