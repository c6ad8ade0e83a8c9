/*
 * Reads an RParam reply variant that adds a PrintON element, mapped to PrinterType, to the
 * inherited NAME.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "RParam")]
    public class RParamPrintResult : RParamResult
    {
        [XmlElement(ElementName = "PrintON")]
        public PrinterType PrintOn { get; set; }
    }
}
