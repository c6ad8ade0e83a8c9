/*
 * Reply to CCh. CHECK, FD and FP are read as unsigned attributes, Kassa, DateFD and TimeFD as
 * unparsed strings, and SumCk as a decimal. An attribute value outside the uint range makes
 * deserialization fail.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "CCh")]
    public class CChResult : CommandResultBase
    {
        [XmlAttribute(AttributeName = "CHECK")]
        public uint Check { get; set; }

        [XmlAttribute(AttributeName = "FD")]
        public uint Fd { get; set; }

        [XmlAttribute(AttributeName = "FP")]
        public uint Fp { get; set; }

        [XmlElement(ElementName = "Kassa")]
        public string Kassa { get; set; }

        [XmlElement(ElementName = "DateFD")]
        public string DateFd { get; set; }

        [XmlElement(ElementName = "TimeFD")]
        public string TimeFd { get; set; }

        [XmlElement(ElementName = "SumCk")]
        public decimal SumCk { get; set; }

        public CChResult()
        {
        }
    }
}
