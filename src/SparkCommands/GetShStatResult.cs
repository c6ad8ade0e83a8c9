/*
 * Reads the GetShStat reply as a tree of counters. The root carries SHIFT, State and COUNT
 * attributes, then one SumCountersResult for each of the INCOME, REFUND, PAYOUT and RETURN
 * children, plus a CorrCountersResult under CORR. Each SumCountersResult pairs a COUNT attribute
 * with TOTAL and TAX children, whose amounts are all decimal attributes. CORR repeats the four
 * operation names with only a count and a total for each. A child object stays null when its
 * element is absent, while a numeric attribute falls back to 0.
 */
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "GetShStat")]
    public class GetShStatResult : CommandResultBase
    {
        [XmlAttribute( AttributeName = "SHIFT" )]
        public uint Shift { get; set; }

        [XmlAttribute(AttributeName = "State")]
        public uint State { get; set; }

        [XmlAttribute(AttributeName = "COUNT")]
        public uint Count { get; set; }

        /// <summary>
        /// The same SumCountersResult shape serves all four operation kinds, so changing it changes
        /// how every one of them is read.
        /// </summary>
        [XmlElement(ElementName = "INCOME")]
        public SumCountersResult Income { get; set; }

        [XmlElement( ElementName = "REFUND" )]
        public SumCountersResult Refund { get; set; }

        [XmlElement( ElementName = "PAYOUT" )]
        public SumCountersResult Payout { get; set; }

        [XmlElement( ElementName = "RETURN" )]
        public SumCountersResult Return { get; set; }

        [XmlElement(ElementName = "CORR")]
        public CorrCountersResult Corr { get; set; }
    }

    /// <summary>
    /// Groups a per-operation count with its TOTAL and TAX breakdowns.
    /// </summary>
    [System.Serializable]
    public class SumCountersResult
    {
        [XmlAttribute(AttributeName = "COUNT")]
        public uint Count { get; set; }

        [XmlElement(ElementName = "TOTAL")]
        public TotalsResult Total { get; set; }

        [XmlElement(ElementName = "TAX")]
        public TaxResult Tax { get; set; }
    }

    /// <summary>
    /// Every amount here is an attribute on TOTAL, so a missing one reads as 0 rather than null,
    /// and a non-numeric value makes deserialization fail.
    /// </summary>
    [System.Serializable]
    public class TotalsResult
    {
        [XmlAttribute(AttributeName = "GT")]
        public decimal Gt { get; set; }

        [XmlAttribute(AttributeName = "p1136")]
        public decimal P1136 { get; set; }

        [XmlAttribute(AttributeName = "p1138")]
        public decimal P1138 { get; set; }

        [XmlAttribute(AttributeName = "p1218")]
        public decimal P1218 { get; set; }

        [XmlAttribute(AttributeName = "p1219")]
        public decimal P1219 { get; set; }

        [XmlAttribute(AttributeName = "p1220")]
        public decimal P1220 { get; set; }
    }

    /// <summary>
    /// Like TotalsResult, holds only decimal attributes, each 0 when absent.
    /// </summary>
    [System.Serializable]
    public class TaxResult
    {
        [XmlAttribute(AttributeName = "p1139")]
        public decimal P1139 { get; set; }

        [XmlAttribute(AttributeName = "p1140")]
        public decimal P1140 { get; set; }

        [XmlAttribute(AttributeName = "p1141")]
        public decimal P1141 { get; set; }

        [XmlAttribute(AttributeName = "p1142")]
        public decimal P1142 { get; set; }

        [XmlAttribute(AttributeName = "p1143")]
        public decimal P1143 { get; set; }

        [XmlAttribute(AttributeName = "p1183")]
        public decimal P1183 { get; set; }
    }

    /// <summary>
    /// Unlike SumCountersResult, keeps only a count and a total per operation, with no TAX
    /// breakdown.
    /// </summary>
    [System.Serializable]
    public class CorrCountersResult
    {
        [XmlAttribute(AttributeName = "COUNT")]
        public uint Count { get; set; }

        [XmlElement(ElementName = "INCOME")]
        public CorrSumResult Income { get; set; }

        [XmlElement(ElementName = "REFUND")]
        public CorrSumResult Refund { get; set; }

        [XmlElement(ElementName = "PAYOUT")]
        public CorrSumResult Payout { get; set; }

        [XmlElement(ElementName = "RETURN")]
        public CorrSumResult Return { get; set; }
    }

    [System.Serializable]
    public class CorrSumResult
    {
        [XmlAttribute(AttributeName = "COUNT")]
        public uint Count { get; set; }

        /// <summary>
        /// TOTAL is a decimal attribute here, while in SumCountersResult TOTAL is a child element,
        /// so the same name maps to two different shapes.
        /// </summary>
        [XmlAttribute(AttributeName = "TOTAL")]
        public decimal Total { get; set; }
    }
}
