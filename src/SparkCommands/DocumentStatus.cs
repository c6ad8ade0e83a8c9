using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    /// <summary>
    /// Статус документа.
    /// </summary>
    public enum DocumentStatus
    {
        /// <summary>
        /// Открыт.
        /// </summary>
        [XmlEnum("Открыт")]
        Open = 0,

        /// <summary>
        /// Закрыт.
        /// </summary>
        [XmlEnum("Закрыт")]
        Closed = 1
    }
}
