/*
 * Reads the GetFDocFull reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetFDocFull")]
    public class GetFDocFullResult : CommandResultBase
    {
    }
}
