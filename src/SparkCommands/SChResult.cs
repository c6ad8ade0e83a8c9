/*
 * Reads the SCh reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "SCh")]
    public class SChResult : CommandResultBase
    {
    }
}
