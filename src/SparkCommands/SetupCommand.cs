/*
 * Builds the Setup request, writing each of three nullable enum settings as an element only when
 * it has a value, so one command can change rounding, line or cut settings on their own.
 */
using System;
using System.Xml.Serialization;
using ZenneLia.Spark.Plugin.Enums;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "Setup")]
    public class SetupCommand
    {
        public SetupCommand() { }

        public SetupCommand(RoundingType rounding)
        {
            this.Rounding = rounding;
        }

        /// <summary>
        /// Type names the underlying enum so the nullable property maps to that enum's element
        /// text, and ShouldSerializeRounding keeps the element out while the value is null.
        /// </summary>
        [XmlElement(ElementName = "Round", Type = typeof(RoundingType))]
        public RoundingType? Rounding { get; set; }
        public bool ShouldSerializeRounding() => this.Rounding != null;

        [XmlElement( ElementName = "Line", Type = typeof(PrintLineType) )]
        public PrintLineType? LineType { get; set; }
        public bool ShouldSerializeLineType() => this.LineType != null;

        [XmlElement( ElementName = "CUT", Type = typeof(AutoCutMode) )]
        public AutoCutMode? CutType { get; set; }
        public bool ShouldSerializeCutType() => this.CutType != null;
    }
}
