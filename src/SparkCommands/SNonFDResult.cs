/*
 * Reads the SNonFD reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "SNonFD")]
    public class SNonFDResult : CommandResultBase
    {
    }
}
