/*
 * Reads the OCh reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "OCh")]
    public class OChResult : CommandResultBase
    {
    }
}
