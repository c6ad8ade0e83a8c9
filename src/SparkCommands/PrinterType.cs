using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    /// <summary>
    /// Тип принтера.
    /// </summary>
    public enum PrinterType
    {
        /// <summary>
        /// Не установлен.
        /// </summary>
        [XmlEnum("0")]
        None = 0,

        /// <summary>
        /// Epson.
        /// </summary>
        [XmlEnum("1")]
        Epson = 1,

        /// <summary>
        /// Rongta.
        /// </summary>
        [XmlEnum("2")]
        Rongta = 2
    }
}
