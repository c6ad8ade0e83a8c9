/*
 * Reads the Total reply from four numeric child elements, each 0 when absent.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "Total")]
    public class TotalResult : CommandResultBase
    {
        /// <summary>
        /// The Npr element maps to a property named Str, so the XML name and the property name
        /// differ here.
        /// </summary>
        [XmlElement(ElementName = "Npr")]
        public uint Str { get; set; }

        [XmlElement(ElementName = "Sum")]
        public decimal Sum { get; set; }

        [XmlElement( ElementName = "RoundSum" )]
        public decimal RoundSum { get; set; }

        [XmlElement(ElementName = "Discount")]
        public decimal Discount { get; set; }
    }
}
