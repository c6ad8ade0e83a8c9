/*
 * Serializes to a bare GetDT element with no attributes or children.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetDT")]
    public class GetDtCommand
    {
    }
}
