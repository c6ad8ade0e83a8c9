/*
 * Reads the SCorB reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "SCorB")]
    public class SCorBResult : CommandResultBase
    {
    }
}
