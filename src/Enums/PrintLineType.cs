using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.Enums
{
    /// <summary>
    /// Тип разделительной линии.
    /// </summary>
    public enum PrintLineType
    {
        /// <summary>
        /// Без разделительных линий.
        /// </summary>
        [XmlEnum("0")]
        NoLines = 0,

        /// <summary>
        /// Разделительные линии из символов псевдографики.
        /// </summary>
        [XmlEnum("1")]
        SimpleLines = 1,

        /// <summary>
        /// Растровые разделительные линии.
        /// </summary>
        [XmlEnum("2")]
        GraphicLines = 2
    }
}
