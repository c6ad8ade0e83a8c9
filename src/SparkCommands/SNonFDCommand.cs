/*
 * Serializes to an SNonFD element carrying R as an attribute. The constructor accepts only 0 or 1,
 * so new SNonFDCommand(2) throws ArgumentException.
 */
using System;
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "SNonFD")]
    public class SNonFDCommand
    {
        public SNonFDCommand() { }

        public SNonFDCommand(uint r)
        {
            if (r != 0 && r != 1)
            {
                throw new ArgumentException("A value must be 0 or 1.", nameof(r));
            }

            this.R = r;
        }

        [XmlAttribute(AttributeName = "R")]
        public uint R { get; set; }
    }
}
