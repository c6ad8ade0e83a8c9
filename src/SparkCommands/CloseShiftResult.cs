/*
 * Reply to CloseShift with Shift, FD and FP attributes. FP is a ulong here, unlike the uint in
 * CChResult, so wider values still parse.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "CloseShift")]
    public class CloseShiftResult : CommandResultBase
    {
        [XmlAttribute(AttributeName = "Shift")]
        public uint Shift { get; set; }

        [XmlAttribute(AttributeName = "FD")]
        public uint Fd { get; set; }

        [XmlAttribute(AttributeName = "FP")]
        public ulong Fp { get; set; }

        public CloseShiftResult()
        {
        }
    }
}
