/*
 * Writes an element with a decimal text value and an optional CMT attribute; EChCommand uses it
 * for p1081. A null Cmt drops the attribute, while the empty default writes CMT="".
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [System.Serializable]
    public class P1081Tag
    {
        public P1081Tag()
        {
        }

        public P1081Tag(decimal value, string comment = "")
        {
            this.Value = value;
            this.Cmt = comment;
        }

        [XmlAttribute(AttributeName = "CMT")]
        public string Cmt { get; set; }

        [XmlText]
        public decimal Value { get; set; }
    }
}
