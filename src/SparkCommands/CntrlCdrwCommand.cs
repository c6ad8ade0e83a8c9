/*
 * Maps an XML element named CntrlCdrw, carrying no data, to this class.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "CntrlCdrw")]
    public class CntrlCdrwCommand
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances.
        /// </summary>
        public CntrlCdrwCommand()
        {
        }
    }
}
