/*
 * Reads the ECorB reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "ECorB")]
    public class ECorBResult : CommandResultBase
    {
    }
}
