using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    /// <summary>
    /// Тип документа.
    /// </summary>
    public enum DocumentType
    {
        /// <summary>
        /// Фискальный.
        /// </summary>
        [XmlEnum("FD")]
        Fd = 0,

        /// <summary>
        /// Нефискальный.
        /// </summary>
        [XmlEnum("ND")]
        Nd = 1,
    }
}
