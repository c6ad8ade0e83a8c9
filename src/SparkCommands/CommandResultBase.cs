/*
 * Holds the return codes and error text shared by every reply, read from attributes of the reply's
 * root element.
 */
using System;
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
	public abstract class CommandResultBase
    {
        [XmlAttribute(AttributeName = "RC")]
        public int Rc { get; set; }

        [XmlAttribute(AttributeName = "KKTRC")]
        public int Kktrc { get; set; }
        
        [XmlIgnore]
        public int Fnrc { get; set; }
        
        /// <summary>
        /// Maps the FNRC text to Fnrc in base 16, so "0x1F" gives 31, and 31 is written back as
        /// "0x1F".
        /// </summary>
        [XmlAttribute(AttributeName = "FNRC")]
        public string FnrcHex
        {
            get { return "0x" + Fnrc.ToString("X"); }
            set { Fnrc = Convert.ToInt32(value, 16); }
        }
        
        [XmlAttribute(AttributeName = "TAG")]
        public string Tag { get; set; }
        
        [XmlAttribute(AttributeName = "PARAMETER")]
        public string Parameter { get; set; }

        [XmlAttribute(AttributeName = "error")]
        public string Error { get; set; }
        
        /// <summary>
        /// SparkService calls this on a fresh instance to rewrite the raw reply before it is
        /// deserialized; the base version returns the text unchanged.
        /// </summary>
        public virtual string Preformat(string xml)
        {
            return xml;
        }
	}
}
