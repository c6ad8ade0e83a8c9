/*
 * Serializes to a bare Total element with no attributes or children.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "Total")]
    public class TotalCommand
    {
    }
}
