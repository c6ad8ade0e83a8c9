/*
 * Reads the Print reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "Print")]
    public class PrintResult : CommandResultBase
    {
    }
}
