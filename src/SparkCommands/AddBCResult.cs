/*
 * Reply to AddBC; it adds nothing to the inherited return codes.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "AddBC")]
    public class AddBCResult : CommandResultBase
    {
        public AddBCResult()
        {
        }
    }
}
