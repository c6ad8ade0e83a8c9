/*
 * Builds the ECh request, either empty for the XML serializer or from two amounts, and writes
 * every value as a child element.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "ECh")]
    public class EChCommand
    {
        public EChCommand()
        {
        }

        /// <summary>
        /// The p1081 element gets the amount as text and the comment as a CMT attribute; the
        /// empty-string default still writes CMT="", since only a null string drops it.
        /// </summary>
        public EChCommand(decimal p1031, decimal p1081Value, string p1081Comment = "")
        {
            this.P1031 = p1031;
            this.P1081 = new P1081Tag(p1081Value, p1081Comment);
        }

        [XmlElement(ElementName = "p1031")]
        public decimal P1031 { get; set; }

        [XmlElement(ElementName = "p1081")]
        public P1081Tag P1081 { get; set; }

        /// <summary>
        /// P1215 to P1217 are decimals, so they are always written, as 0 when never set.
        /// </summary>
        [XmlElement(ElementName = "p1215")]
        public decimal P1215 { get; set; }

        [XmlElement(ElementName = "p1216")]
        public decimal P1216 { get; set; }

        [XmlElement(ElementName = "p1217")]
        public decimal P1217 { get; set; }
    }
}
