/*
 * Reads the GetFNSt reply, including a Code element written as hexadecimal text.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetFNSt")]
    public class GetFNStResult : CommandResultBase
    {
        [XmlElement( ElementName = "p1041" )]
        public string P1041 { get; set; }

        [XmlElement(ElementName = "DATE")]
        public string Date { get; set; }

        [XmlElement(ElementName = "FDN")]
        public uint Fdn { get; set; }

        [XmlIgnore]
        public int Code { get; set; }

        /// <summary>
        /// Code of 255 writes "0xFF"; reading uses base-16 Convert.ToInt32, which accepts "0xFF" or
        /// "FF" alike and throws on non-hex text.
        /// </summary>
        [XmlElement(ElementName = "Code")]
        public string CodeHex
        {
            get => "0x" + Code.ToString("X");
            set => Code = System.Convert.ToInt32(value, 16);
        }
    }
}
