/*
 * Serializes to a bare GetFDSize element with no attributes or children.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetFDSize")]
    public class GetFDSizeCommand
    {
    }
}
