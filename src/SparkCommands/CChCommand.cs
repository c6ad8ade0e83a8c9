/*
 * Serializes to an empty CCh element; the command has no parameters.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "CCh")]
    public class CChCommand
    {
        public CChCommand()
        {
        }
    }
}
