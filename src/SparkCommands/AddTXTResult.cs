/*
 * Reply to AddTXT, holding only the return codes from CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "AddTXT")]
    public class AddTXTResult : CommandResultBase
    {
        public AddTXTResult()
        {
            
        }
    }
}
