/*
 * Describes the register to the host and creates register instances. The constructor builds the
 * default settings once, and DefaultDeviceSettings hands out that same object. Create wraps a
 * device id and caller-supplied settings in a Spark130CashRegister. Because the class derives from
 * MarshalByRefObject and its lease is disabled, it can be called across application-domain
 * boundaries for as long as the process lives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Devices;

namespace ZenneLia.Spark.Plugin
{
	/// <summary>
	/// Фабрика регистратора.
	/// </summary>
	internal sealed class Spark130CashRegisterFactory : MarshalByRefObject, ICashRegisterFactory
	{
		/// <summary>
		/// Also used as the Code of the default settings, so both report the same identifier.
		/// </summary>
		private const string CashRegisterName = "СПАРК-130-Ф";

		public override object InitializeLifetimeService()
		{
			// A null lease tells .NET remoting never to expire this object, so proxies the host
			// holds to it stay valid.
			return null;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		public Spark130CashRegisterFactory()
		{
			DefaultDeviceSettings = InitDefaultDeviceSettings();
		}
		
		/// <summary>
		/// Получить кодовое наименование устройства.
		/// </summary>
		public string CodeName
		{
			get { return CashRegisterName; }
		}

		/// <summary>
		/// Получить настройки регистратора по умолчанию.
		/// </summary>
		public DeviceSettings DefaultDeviceSettings { get; }

		/// <summary>
		/// Инициализировать настройки регистратора по умолчанию.
		/// </summary>
		/// <returns>Настройки регистратора.</returns>
		private CashRegisterSettings InitDefaultDeviceSettings()
		{
			// Characters per line in font 0 default to 42, and the user may choose any integer
			// from 10 to 100.
			const int defaultFont0Width = 42;
			const int maxFont0Width = 100;
			const int minFont0Width = 10;
			// The generic Settings list is built by reflection and includes every public field of
			// Spark130Settings that holds a DeviceSetting. GetValue(null) works only for static
			// fields, so a public instance field added there would throw. Each setting's Name must
			// match the property name that Spark130Settings later looks up.
			var settings = new CashRegisterSettings
			{
				Code = CodeName,
				Settings = typeof(Spark130Settings)
					.GetFields()
					.Select(info => info.GetValue(null))
					.OfType<DeviceSetting>()
					.ToList(),
				Font0Width = new DeviceNumberSetting
				{
					Name = nameof(CashRegisterSettings.Font0Width),
					Value = defaultFont0Width,
					Label = "Символов в строке",
					MaxValue = maxFont0Width,
					MinValue = minFont0Width,
					SettingKind = DeviceNumberSettingKind.IntegerOnly
				},
				OfdProtocolVersion = new DeviceCustomEnumSetting
				{
					Name = nameof(CashRegisterSettings.OfdProtocolVersion),
					Label = "Версия ФФД",
					Values = new List<DeviceCustomEnumSettingValue>
					{
						new DeviceCustomEnumSettingValue
						{
							Name = "1.1",
							IsDefault = true,
							Label = "1.1"
						}
					}
				},
				FiscalRegisterPaymentTypes = new List<FiscalRegisterPaymentType>
				{
					new FiscalRegisterPaymentType {Id = "1", Name = "Наличные"},
					new FiscalRegisterPaymentType {Id = "2", Name = "Безналичные"},
					new FiscalRegisterPaymentType {Id = "3", Name = "Аванс"},
					new FiscalRegisterPaymentType {Id = "4", Name = "Кредит"},
					new FiscalRegisterPaymentType {Id = "5", Name = "Иное"}
				},
				FiscalRegisterTaxItems = new List<FiscalRegisterTaxItem>
				{
					new FiscalRegisterTaxItem("1", true, false, 20, "НДС 20%"),
					new FiscalRegisterTaxItem("2", true, false, 10, "НДС 10%"),
					new FiscalRegisterTaxItem("3", true, true, 20, "НДС 20/120"),
					new FiscalRegisterTaxItem("4", true, true, 10, "НДС 10/110"),
					new FiscalRegisterTaxItem("5", true, false, 0, "НДС 0%"),
					new FiscalRegisterTaxItem("6", false, false, 0, "Без НДС"),
				}
			};
			return settings;
		}

		/// <summary>
		/// Создать регистратор.
		/// </summary>
		/// <param name="deviceId">Идентификатор устройства.</param>
		/// <param name="settings">Настройки устройства.</param>
		/// <returns>Регистратор.</returns>
		public ICashRegister Create(Guid deviceId, CashRegisterSettings settings)
		{
			// Only settings is checked; deviceId is passed on unchecked.
			if (settings is null)
				throw new ArgumentNullException(nameof(settings));

			return new Spark130CashRegister(deviceId, settings);
		}
	}
}
