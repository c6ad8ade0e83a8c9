/*
 * Reads the ECh reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "ECh")]
    public class EChResult : CommandResultBase
    {
    }
}
