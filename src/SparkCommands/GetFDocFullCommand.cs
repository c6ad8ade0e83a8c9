/*
 * Requests GetFDocFull for one document named by its FD attribute; the parameterless constructor
 * lets XmlSerializer create it and leaves Fd at 0.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetFDocFull")]
    public class GetFDocFullCommand
    {
        public GetFDocFullCommand()
        {
        }

        public GetFDocFullCommand(uint fd)
        {
            this.Fd = fd;
        }

        [XmlAttribute(AttributeName = "FD")]
        public uint Fd { get; set; }
    }
}
