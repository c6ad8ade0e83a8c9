/*
 * Reads the ENonFD reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "ENonFD")]
    public class ENonFDResult : CommandResultBase
    {
    }
}
