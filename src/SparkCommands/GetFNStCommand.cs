/*
 * Serializes to a bare GetFNSt element with no attributes or children.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetFNSt")]
    public class GetFNStCommand
    {
    }
}
