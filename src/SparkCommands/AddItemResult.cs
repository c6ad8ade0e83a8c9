/*
 * Reply to AddItem, carrying only the return codes inherited from CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "AddItem")]
    public class AddItemResult : CommandResultBase
    {
        public AddItemResult()
        {
        }
    }
}
