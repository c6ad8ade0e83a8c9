/*
 * Reads the OpenShift reply from the Shift, FD and FP attributes.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "OpenShift")]
    public class OpenShiftResult : CommandResultBase
    {
        [XmlAttribute(AttributeName = "Shift")]
        public uint Shift { get; set; }

        [XmlAttribute(AttributeName = "FD")]
        public uint Fd { get; set; }

        /// <summary>
        /// Declared ulong, so it accepts values that would overflow the uint fields.
        /// </summary>
        [XmlAttribute(AttributeName = "FP")]
        public ulong Fp { get; set; }
    }
}
