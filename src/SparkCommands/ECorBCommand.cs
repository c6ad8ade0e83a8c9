/*
 * Builds the ECorB request, either empty for the XML serializer or from two amounts, and writes
 * all five decimals as child elements.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "ECorB")]
    public class ECorBCommand
    {
        public ECorBCommand()
        {
        }

        public ECorBCommand(decimal p1031, decimal p1081)
        {
            this.P1031 = p1031;
            this.P1081 = p1081;
        }

        [XmlElement(ElementName = "p1031")]
        public decimal P1031 { get; set; }

        /// <summary>
        /// A plain decimal element, unlike EChCommand, where p1081 is a P1081Tag that also carries
        /// a CMT comment attribute.
        /// </summary>
        [XmlElement(ElementName = "p1081")]
        public decimal P1081 { get; set; }

        /// <summary>
        /// These stay in the output as 0 unless set, because decimal elements are never skipped.
        /// </summary>
        [XmlElement(ElementName = "p1215")]
        public decimal P1215 { get; set; }

        [XmlElement(ElementName = "p1216")]
        public decimal P1216 { get; set; }

        [XmlElement(ElementName = "p1217")]
        public decimal P1217 { get; set; }
    }
}
