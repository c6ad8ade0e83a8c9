/*
 * Builds the SCorB request: a Print attribute, three numeric elements and a nested p1174 element
 * built from P1174Tag, then optional string elements that appear only when non-null. The
 * constructor rejects a print flag other than 0 or 1 and a null p1174, so instances built through
 * it always write a p1174 element. The parameterless constructor, which the serializer uses,
 * performs neither check.
 */
using System;
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "SCorB")]
    public class SCorBCommand
    {
        public SCorBCommand() { }

        public SCorBCommand(uint p1054, uint p1055, uint p1173, P1174Tag p1174, uint print = 1)
        {
            if(print != 0 && print != 1)
            {
                throw new ArgumentException("A value must be 0 or 1.", nameof(print));
            }

            this.P1054 = p1054;
            this.P1055 = p1055;
            this.P1173 = p1173;
            // Checked after the print flag, so a call with both a bad flag and a null tag reports
            // the flag.
            this.P1174 = p1174 ?? throw new ArgumentNullException( nameof( p1174 ) );
            this.Print = print;
        }

        [XmlAttribute(AttributeName = "Print")]
        public uint Print { get; set; }

        [XmlElement(ElementName = "p1054")]
        public uint P1054 { get; set; }

        [XmlElement(ElementName = "p1055")]
        public uint P1055 { get; set; }

        [XmlElement(ElementName = "p1173")]
        public uint P1173 { get; set; }

        [XmlElement(ElementName = "p1174")]
        public P1174Tag P1174 { get; set; }

        [XmlElement(ElementName = "p1008")]
        public string P1008 { get; set; }
        /// <summary>
        /// Each ShouldSerialize method makes XmlSerializer omit its element while the property is
        /// null; an empty string still writes an empty element.
        /// </summary>
        public bool ShouldSerializeP1008() => this.P1008 != null;

        [XmlElement(ElementName = "p1117")]
        public string P1117 { get; set; }
        public bool ShouldSerializeP1117() => this.P1117 != null;

        [XmlElement(ElementName = "p1227")]
        public string P1227 { get; set; }
        public bool ShouldSerializeP1227() => this.P1227 != null;

        [XmlElement(ElementName = "p1228")]
        public string P1228 { get; set; }
        public bool ShouldSerializeP1228() => this.P1228 != null;

        [XmlElement(ElementName = "p1009")]
        public string P1009 { get; set; }
        public bool ShouldSerializeP1009() => this.P1009 != null;

        [XmlElement(ElementName = "p1187")]
        public string P1187 { get; set; }
        public bool ShouldSerializeP1187() => this.P1187 != null;
    }

    /// <summary>
    /// Holds three strings that become child elements of p1174 in declaration order; a null string
    /// is left out because XmlSerializer omits null reference elements.
    /// </summary>
    public class P1174Tag
    {
        public P1174Tag() { }

        public P1174Tag(string p1177, string p1179, string p1178)
        {
            this.P1177 = p1177;
            this.P1179 = p1179;
            this.P1178 = p1178;
        }

        [XmlElement(ElementName = "p1177")]
        public string P1177 { get; set; }

        [XmlElement(ElementName = "p1179")]
        public string P1179 { get; set; }

        [XmlElement(ElementName = "p1178")]
        public string P1178 { get; set; }
    }
}
