/*
 * Serializes to a bare Cut element with no attributes or children.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "Cut")]
    public class CutCommand
    {
    }
}
