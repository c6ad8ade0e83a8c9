/*
 * Builds the SCh request: two numeric elements, a print flag and optional string elements that
 * appear only when set. Each optional property has a ShouldSerialize method, the XmlSerializer
 * convention for skipping an element when the method returns false, which here means when the
 * value is null.
 */
using System;
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "SCh")]
    public class SChCommand
    {
        public SChCommand() { }

        public SChCommand(uint p1054, uint p1055, uint print = 1)
        {
            // Only this constructor checks the flag, so setting Print directly can store any other
            // value.
            if (print != 0 && print != 1)
            {
                throw new ArgumentException("A value must be 0 or 1.", nameof(print));
            }

            this.P1054 = p1054;
            this.P1055 = p1055;
            this.Print = print;
        }

        [XmlElement(ElementName = "p1054")]
        public uint P1054 { get; set; }

        [XmlElement(ElementName = "p1055")]
        public uint P1055 { get; set; }

        /// <summary>
        /// An element here, not an attribute as in SCorBCommand, and the parameterless constructor
        /// leaves it at 0 rather than 1.
        /// </summary>
        [XmlElement(ElementName = "Print")]
        public uint Print { get; set; }

        [XmlElement(ElementName = "p1008")]
        public string P1008 { get; set; }
        /// <summary>
        /// An empty string is not null, so it still writes an empty p1008 element.
        /// </summary>
        public bool ShouldSerializeP1008() => this.P1008 != null;

        [XmlElement(ElementName = "p1227")]
        public string P1227 { get; set; }
        public bool ShouldSerializeP1227() => this.P1227 != null;

        [XmlElement(ElementName = "p1228")]
        public string P1228 { get; set; }
        public bool ShouldSerializeP1228() => this.P1228 != null;

        [XmlElement( ElementName = "p1009" )]
        public string P1009 { get; set; }
        public bool ShouldSerializeP1009() => this.P1009 != null;

        [XmlElement(ElementName = "p1187")]
        public string P1187 { get; set; }
        public bool ShouldSerializeP1187() => this.P1187 != null;
    }
}
