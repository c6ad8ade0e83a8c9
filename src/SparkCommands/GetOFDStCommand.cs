/*
 * Serializes to a bare GetOFDSt element with no attributes or children.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetOFDSt")]
    public class GetOFDStCommand
    {
    }
}
