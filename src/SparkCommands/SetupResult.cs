/*
 * Reads the Setup reply, adding nothing to CommandResultBase.
 */
namespace ZenneLia.Spark.Plugin.SparkCommands
{
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "Setup")]
    public class SetupResult : CommandResultBase
    {
    }
}
