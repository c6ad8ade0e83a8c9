using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    /// <summary>
    /// Коды типа штрихкодов.
    /// </summary>
    public enum CodeType
    {
        /// <summary>
        /// UPC-A-штриход.
        /// </summary>
        [XmlEnum("0")]
        UPCA = 0,

        /// <summary>
        /// UPC-E-штриход.
        /// </summary>
        [XmlEnum("1")]
        UPCE = 1,

        /// <summary>
        /// EAN13-штриход.
        /// </summary>
        [XmlEnum("2")]
        EAN13 = 2,

        /// <summary>
        /// EAN8-штриход.
        /// </summary>
        [XmlEnum("3")]
        EAN8 = 3,

        /// <summary>
        /// CODE39-штриход.
        /// </summary>
        [XmlEnum("4")]
        CODE39 = 4,

        /// <summary>
        /// ITF-штриход.
        /// </summary>
        [XmlEnum("5")]
        ITF = 5,

        /// <summary>
        /// CODABAR-штриход.
        /// </summary>
        [XmlEnum("6")]
        CODABAR = 6,

        /// <summary>
        /// CODE-93штриход.
        /// </summary>
        [XmlEnum("7")]
        CODE93 = 7,

        /// <summary>
        /// CODE-128-штриход.
        /// </summary>
        [XmlEnum("8")]
        CODE128 = 8,

        /// <summary>
        /// QR-штриход.
        /// </summary>
        [XmlEnum("9")]
        QR = 9
    }
}
