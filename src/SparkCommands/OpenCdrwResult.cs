/*
 * Reads the OpenCdrw reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "OpenCdrw")]
    public class OpenCdrwResult : CommandResultBase
    {
    }
}
