/*
 * Reads the RParam reply variant that holds registration fields as child elements, alongside the
 * inherited NAME attribute. Most tags are kept as strings with no parsing or checks. Only p1205,
 * p1057, p1062, WorkMode and ExtWorkMode are parsed as unsigned integers.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "RParam")]
    public class RParamRegResult : RParamResult
    {
        /// <summary>
        /// The numeric elements read as 0 when absent and fail deserialization on non-numeric text,
        /// whereas the string elements just stay null when missing.
        /// </summary>
        [XmlElement(ElementName = "p1205")]
        public uint P1205 { get; set; }

        [XmlElement(ElementName = "p1101")]
        public string P1101 { get; set; }

        [XmlElement(ElementName = "p1013")]
        public string P1013 { get; set; }

        [XmlElement(ElementName = "p1188")]
        public string P1188 { get; set; }

        [XmlElement( ElementName = "p1189" )]
        public string P1189 { get; set; }

        [XmlElement(ElementName = "p1190")]
        public string P1190 { get; set; }

        [XmlElement(ElementName = "p1209")]
        public string P1209 { get; set; }

        [XmlElement(ElementName = "p1037")]
        public string P1037 { get; set; }

        [XmlElement(ElementName = "p1018")]
        public string P1018 { get; set; }

        [XmlElement(ElementName = "p1048")]
        public string P1048 { get; set; }

        [XmlElement(ElementName = "p1009")]
        public string P1009 { get; set; }

        [XmlElement(ElementName = "p1187")]
        public string P1187 { get; set; }

        [XmlElement(ElementName = "p1017")]
        public string P1017 { get; set; }

        [XmlElement(ElementName = "p1046")]
        public string P1046 { get; set; }

        [XmlElement(ElementName = "p1117")]
        public string P1117 { get; set; }

        [XmlElement(ElementName = "p1060")]
        public string P1060 { get; set; }

        [XmlElement(ElementName = "p1057")]
        public uint P1057 { get; set; }

        [XmlElement( ElementName = "p1062" )]
        public uint P1062 { get; set; }

        /// <summary>
        /// WorkMode and ExtWorkMode are exposed as plain integers with no mapping to an enum in
        /// this class.
        /// </summary>
        [XmlElement(ElementName = "WorkMode")]
        public uint WorkMode { get; set; }

        [XmlElement(ElementName = "ExtWorkMode")]
        public uint ExtWorkMode { get; set; }
    }
}
