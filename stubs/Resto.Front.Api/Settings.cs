// Stand-in for the front program's plug-in API (Resto.Front.Api): only what the plug-in calls.
using System.Collections.Generic;

namespace Resto.Front.Api.Data.Device.Settings
{
    public class DeviceSettings
    {
        public string Code { get; set; }

        public List<DeviceSetting> Settings { get; set; } = new List<DeviceSetting>();
    }

    public class CashRegisterSettings : DeviceSettings
    {
        public DeviceNumberSetting Font0Width { get; set; }

        public DeviceCustomEnumSetting OfdProtocolVersion { get; set; }

        public List<FiscalRegisterPaymentType> FiscalRegisterPaymentTypes { get; set; } = new List<FiscalRegisterPaymentType>();

        public List<FiscalRegisterTaxItem> FiscalRegisterTaxItems { get; set; } = new List<FiscalRegisterTaxItem>();
    }

    /// <summary>A setting that the front shows to the user by its label.</summary>
    public abstract class DeviceSetting
    {
        public string Name { get; set; }

        public string Label { get; set; }
    }

    public enum DeviceNumberSettingKind
    {
        Decimal,
        IntegerOnly
    }

    public class DeviceNumberSetting : DeviceSetting
    {
        public decimal Value { get; set; }

        public decimal MinValue { get; set; }

        public decimal MaxValue { get; set; }

        public DeviceNumberSettingKind SettingKind { get; set; }
    }

    public class DeviceBooleanSetting : DeviceSetting
    {
        public bool Value { get; set; }
    }

    public class DeviceStringSetting : DeviceSetting
    {
        public string Value { get; set; }
    }

    public class DeviceCustomEnumSetting : DeviceSetting
    {
        public List<DeviceCustomEnumSettingValue> Values { get; set; } = new List<DeviceCustomEnumSettingValue>();
    }

    public class DeviceCustomEnumSettingValue
    {
        public string Name { get; set; }

        public bool IsDefault { get; set; }

        public string Label { get; set; }
    }

    public class FiscalRegisterPaymentType
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>A tax rate of the register.</summary>
    public class FiscalRegisterTaxItem
    {
        public FiscalRegisterTaxItem(string taxId, bool isTaxable, bool isCalculated, decimal taxPercent, string taxName)
        {
            TaxId = taxId;
            IsTaxable = isTaxable;
            IsCalculated = isCalculated;
            TaxPercent = taxPercent;
            TaxName = taxName;
        }

        public string TaxId { get; }

        public bool IsTaxable { get; }

        /// <summary>The rate is calculated from a sum that includes the tax (20/120, 10/110).</summary>
        public bool IsCalculated { get; }

        public decimal TaxPercent { get; }

        public string TaxName { get; }
    }
}
