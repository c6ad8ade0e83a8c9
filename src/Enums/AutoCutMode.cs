using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.Enums
{
    /// <summary>
    /// Режим автоматического отрезания чека.
    /// </summary>
    public enum AutoCutMode
    {
        /// <summary>
        /// Выключен.
        /// </summary>
        [XmlEnum("0")]
        Off = 0,

        /// <summary>
        /// Включен.
        /// </summary>
        [XmlEnum("1")]
        On = 1
    }
}
