using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.Enums
{
    /// <summary>
    /// Округление.
    /// </summary>
    public enum RoundingType
    {
        /// <summary>
        /// Без округления.
        /// </summary>
        [XmlEnum(Name = "0")]
        NoRounding = 0,

        /// <summary>
        /// До 10 копеек.
        /// </summary>
        [XmlEnum(Name = "1")]
        RoundTo10Cent = 1,

        /// <summary>
        /// До 50 копеек.
        /// </summary>
        [XmlEnum(Name = "2")]
        RoundTo50Cent = 2,

        /// <summary>
        /// До рублей.
        /// </summary>
        [XmlEnum(Name = "3")]
        RoundToRub = 3
    }
}
