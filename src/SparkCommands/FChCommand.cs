/*
 * Serializes to a bare FCh element with no attributes or children.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "FCh")]
    public class FChCommand
    {
    }
}
