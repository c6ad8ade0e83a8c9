/*
 * Serializes to <CloseShift Print="1" /> by default; SparkService.CloseShift sets Print to 0 or 1.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "CloseShift")]
    public class CloseShiftCommand
    {
        [XmlAttribute(AttributeName = "Print")]
        public uint Print { get; set; } = 0x1;

        public CloseShiftCommand()
        {
        }
    }
}
