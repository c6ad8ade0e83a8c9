/*
 * Serializes to a bare GetPrnSt element with no attributes or children.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetPrnSt")]
    public class GetPrnStCommand
    {
    }
}
