/*
 * Serializes to an AddBC element with TYPE, X and Y attributes and a VAL child whose text is the
 * given value. SparkService builds it with X = 1 for EAN13 and X = lineWidth for QR, and in both
 * cases Y comes from the code height.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "AddBC")]
    public class AddBCCommand
    {
        public AddBCCommand()
        {
        }

        public AddBCCommand(CodeType type, uint x, uint y, string value)
        {
            Type = type;
            X = x;
            Y = y;
            Val = new AddBCVal(value);
        }

        [XmlAttribute(AttributeName = "TYPE")]
        public CodeType Type { get; set; }

        [XmlAttribute(AttributeName = "X")]
        public uint X { get; set; }

        [XmlAttribute(AttributeName = "Y")]
        public uint Y { get; set; }

        [XmlElement(ElementName = "VAL")]
        public AddBCVal Val { get; set; }
    }

    public class AddBCVal
    {
        public AddBCVal()
        {
        }

        public AddBCVal(string value)
        {
            Val = value;
        }

        [XmlText]
        public string Val { get; set; }
    }
}
