using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    /// <summary>
    /// Тип секции.
    /// </summary>
    public enum SectionType
    {
        /// <summary>
        /// Регистрации.
        /// </summary>
        [XmlEnum("REG")]
        Reg = 0,

        /// <summary>
        /// По сети.
        /// </summary>
        [XmlEnum("LAN")]
        Lan = 1,

        /// <summary>
        /// Принтер.
        /// </summary>
        [XmlEnum("PRINT")]
        Print = 2,

        /// <summary>
        /// Чека.
        /// </summary>
        [XmlEnum("CHECK")]
        Check = 3,

        /// <summary>
        /// Ящика.
        /// </summary>
        [XmlEnum("DRAWER")]
        Drawer = 4
    }
}
