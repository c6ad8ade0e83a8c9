/*
 * Reads the GetOFDSt reply from child elements.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetOFDSt")]
    public class GetOFDStResult : CommandResultBase
    {
        [XmlElement( ElementName = "p1041" )]
        public string P1041 { get; set; }

        /// <summary>
        /// Nullable, so it stays null when the element is absent instead of defaulting to 0 like
        /// Count.
        /// </summary>
        [XmlElement(ElementName = "OFDSt")]
        public uint? OFDSt { get; set; }

        [XmlElement(ElementName = "Count")]
        public uint Count { get; set; }
    }
}
