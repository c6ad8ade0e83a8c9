/*
 * Describes one item as an AddItem element whose children are named after the numbered
 * p-properties. Value-typed fields are always written. The string fields and the nested p1224
 * appear only when set, through the ShouldSerialize methods that XmlSerializer looks for.
 * SetContractor fills p1224 from a name and a phone, nested as p1225 and p1171.
 * SparkService.AddItem sends a prepared instance as given.
 */
using System;
using System.Xml.Serialization;

namespace ZenneLia.Spark.Plugin.SparkCommands
{
    [XmlRoot(ElementName = "AddItem")]
    public class AddItemCommand
    {
        [XmlElement(ElementName = "p1214")]
        public uint P1214 { get; set; } = 4;

        [XmlElement(ElementName = "p1212")]
        public uint P1212 { get; set; } = 1;

        /// <summary>
        /// Kept because XmlSerializer needs a public parameterless constructor.
        /// </summary>
        public AddItemCommand()
        {
        }

        public AddItemCommand(string p1030,
            string p1197,
            decimal p1023,
            uint p1079,
            uint p1043,
            uint p1199)
        {
            P1030 = p1030;
            P1197 = p1197;
            P1023 = p1023;
            P1079 = p1079;
            P1043 = p1043;
            P1199 = p1199;
        }

        #region Item Properties

        [XmlElement(ElementName = "p1030")]
        public string P1030 { get; set; }

        [XmlElement(ElementName = "p1197")]
        public string P1197 { get; set; }

        /// <summary>
        /// XmlSerializer writes decimals in invariant form, so 12.5 is sent as 12.5 whatever the
        /// machine's decimal separator.
        /// </summary>
        [XmlElement(ElementName = "p1023")]
        public decimal P1023 { get; set; }

        [XmlElement(ElementName = "p1079")]
        public uint P1079 { get; set; }

        [XmlElement(ElementName = "p1043")]
        public uint P1043 { get; set; }

        [XmlElement(ElementName = "p1199")]
        public uint P1199 { get; set; }

        [XmlElement(ElementName="p1224")]
        public P1224Tag P1224 { get; set; }
        public bool ShouldSerializeP1224() => P1224 != null; // only serialize when non-null

        [XmlElement(ElementName="p1226")]
        public string P1226 { get; set; }

        public bool ShouldSerializeP1226() => P1226 != null; // only serialize when non-null

        [XmlElement(ElementName="p1222")]
        public string P1222 { get; set; }

        public bool ShouldSerializeP1222() => P1222 != null; // only serialize when non-null

        [XmlElement(ElementName="p1162")]
        public string P1162 { get; set; }

        public bool ShouldSerializeP1162() => P1162 != null; // only serialize when non-null

        /// <summary>
        /// Replaces any earlier p1224 value; a null name or phone drops only that child element.
        /// </summary>
        public void SetContractor(string contractorName, string contractorPhone)
        {
            P1224 = new P1224Tag(contractorName, contractorPhone);
        }
        #endregion Item Properties
    }

    [Serializable]
    public class P1224Tag
    {
        public P1224Tag()
        {
        }

        public P1224Tag(string contractorName,
            string contractorPhone)
        {
            P1225 = contractorName;
            P1171 = contractorPhone;
        }

        [XmlElement(ElementName="p1225")]
        public string P1225 { get; set; }

        public bool ShouldSerializeP1225() => P1225 != null; // only serialize when non-null

        [XmlElement(ElementName="p1171")]
        public string P1171 { get; set; }

        public bool ShouldSerializeP1171() => P1171 != null; // only serialize when non-null
    }

}
