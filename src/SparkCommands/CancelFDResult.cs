/*
 * Reply to CancelFD, with only the inherited return codes and error fields.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "CancelFD")]
    public class CancelFDResult : CommandResultBase
    {
        public CancelFDResult()
        {
            
        }
    }
}
