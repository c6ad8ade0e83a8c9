/*
 * Serializes to an empty CancelFD element with no attributes or children.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "CancelFD")]
    public class CancelFDCommand
    {
        public CancelFDCommand()
        {
            
        }
    }
}
