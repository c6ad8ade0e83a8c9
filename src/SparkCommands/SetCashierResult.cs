/*
 * Reads the SetCashier reply, adding nothing to CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "SetCashier")]
    public class SetCashierResult : CommandResultBase
    {
    }
}
