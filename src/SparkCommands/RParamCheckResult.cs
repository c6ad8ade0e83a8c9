/*
 * Reads an RParam reply holding line, cut and rounding settings, adding three enum elements to the
 * inherited NAME attribute; each element's text must match an XML name of its enum.
 */
using System.Xml.Serialization;
using ZenneLia.Spark.Plugin.Enums;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot( ElementName = "RParam" )]
    public class RParamCheckResult : RParamResult
    {
        [XmlElement( ElementName = "Line" )]
        public PrintLineType Line { get; set; }
        [XmlElement(ElementName = "CUT")]
        public AutoCutMode Cut { get; set; }
        [XmlElement(ElementName = "Round")]
        public RoundingType Round { get; set; }
    }
}
