/*
 * Reads the GetDT reply, keeping the DT attribute as a raw string with no date parsing.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetDT")]
    public class GetDtResult : CommandResultBase
    {
        [XmlAttribute(AttributeName = "DT")]
        public string Dt { get; set; }
    }
}
