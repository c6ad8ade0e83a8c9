/*
 * Sends a text string as an AddTXT element with an FN attribute and a Str child; FN defaults to
 * 0000 and Str to a single space.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "AddTXT")]
    public class AddTXTCommand
    {
        [XmlAttribute(AttributeName = "FN")]
        public string Fn { get; set; } = "0000";

        [XmlElement(ElementName = "Str")]
        public string Str { get; set; } = " ";

        public AddTXTCommand()
        {
            
        }
    }
}
