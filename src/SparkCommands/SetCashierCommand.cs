/*
 * Serializes to a SetCashier element with p1021 as an attribute and p1203 only when it is
 * non-null, through the ShouldSerializeP1203 convention.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "SetCashier")]
    public class SetCashierCommand
    {
        public SetCashierCommand() { }

        public SetCashierCommand(string p1021)
        {
            this.P1021 = p1021;
        }

        /// <summary>
        /// A null value here makes XmlSerializer omit the attribute rather than write it empty.
        /// </summary>
        [XmlAttribute(AttributeName = "p1021")]
        public string P1021 { get; set; }

        [XmlAttribute(AttributeName = "p1203")]
        public string P1203 { get; set; }
        public bool ShouldSerializeP1203() => this.P1203 != null;
    }
}
