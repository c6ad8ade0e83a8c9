/*
 * Reads the reply to CRep from a CRep element with every field taken from an attribute, on top of
 * the members inherited from CommandResultBase.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "CRep")]
    public class CRepResult : CommandResultBase
    {
        [XmlAttribute(AttributeName = "UnDoc")]
        public uint UnDoc { get; set; }

        /// <summary>
        /// Kept as the raw attribute string with no date parsing.
        /// </summary>
        [XmlAttribute(AttributeName = "DateUnDoc")]
        public string DateUnDoc { get; set; }

        [XmlAttribute(AttributeName = "OFDSt")]
        public uint OFDSt { get; set; }

        [XmlAttribute(AttributeName = "FD")]
        public uint Fd { get; set; }

        /// <summary>
        /// Declared ulong, unlike the uint fields, so values beyond the 32-bit range still parse.
        /// </summary>
        [XmlAttribute(AttributeName = "FP")]
        public ulong Fp { get; set; }
    }
}
