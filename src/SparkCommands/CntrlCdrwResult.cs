/*
 * Reply to CntrlCdrw; DRAWER is read as an unsigned number and stays 0 when absent.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "CntrlCdrw")]
    public class CntrlCdrwResult : CommandResultBase
    {
        [XmlAttribute(AttributeName = "DRAWER")]
        public uint Drawer { get; set; }

        public CntrlCdrwResult()
        {
        }
    }
}
