using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;

namespace ZenneLia.Spark.Plugin
{
	/// <summary>
	/// Настройки регистратора.
	/// </summary>
	public class Spark130Settings
	{
		private readonly CashRegisterSettings _deviceSettings;

		/// <summary>
		/// Настройка порта SparkService.
		/// </summary>
		public static readonly DeviceNumberSetting SparkServicePortSetting = new DeviceNumberSetting
		{
			Name = nameof(SparkServicePort),
			Value = 8800,
			Label = "Порт SparkService",
			MaxValue = 65535,
			MinValue = 1024,
			SettingKind = DeviceNumberSettingKind.IntegerOnly
		};

		/// <summary>
		/// Настройка длины ответа от SparkService.
		/// </summary>
		public static readonly DeviceNumberSetting SparkLibResponseLengthSetting = new DeviceNumberSetting
		{
			Name = nameof(SparkLibResponseLength),
			Value = 4096,
			Label = "Длина ответа SparkService",
			MaxValue = 65535,
			MinValue = 0,
			SettingKind = DeviceNumberSettingKind.IntegerOnly
		};

		/// <summary>
		/// Настройка печати отчета об открытии смены.
		/// </summary>
		public static readonly DeviceBooleanSetting PrintReportOnOpenShiftSetting = new DeviceBooleanSetting
		{
			Name = nameof(PrintReportOnOpenShift),
			Value = true,
			Label = "Печатать отчет об открытии смены"
		};

		/// <summary>
		/// Настройка адреса для параметров коррекции.
		/// </summary>
		public static readonly DeviceStringSetting CorrectionAddressSetting = new DeviceStringSetting
		{
			Name = nameof(CorrectionAddress),
			Value = string.Empty,
			Label = "Адрес расчета для коррекции"
		};

		/// <summary>
		/// Настройка места расчетов для параметров коррекции.
		/// </summary>
		public static readonly DeviceStringSetting CorrectionPlaceSetting = new DeviceStringSetting
		{
			Name = nameof(CorrectionPlace),
			Value = string.Empty,
			Label = "Место расчета для коррекции"
		};

		/// <summary>
		/// Настройка печати номера стола.
		/// </summary>
		public static readonly DeviceBooleanSetting PrintTableNumberSetting = new DeviceBooleanSetting
		{
			Name = nameof(PrintTableNumber),
			Value = false,
			Label = "Печатать номер стола"
		};

		/// <summary>
		/// Настройка печати номера заказа.
		/// </summary>
		public static readonly DeviceBooleanSetting PrintOrderNumberSetting = new DeviceBooleanSetting
		{
			Name = nameof(PrintOrderNumber),
			Value = false,
			Label = "Печатать номер заказа"
		};

		/// <summary>
		/// Настройка использования заглушки вместо SparkService.
		/// </summary>
		public static readonly DeviceBooleanSetting UseDummySparkServiceSetting = new DeviceBooleanSetting
		{
			Name = nameof(UseDummySparkService),
			Value = false,
			Label = "Использовать заглушку вместо SparkService"
		};

		/// <summary>
		/// Настройка отключения печати.
		/// </summary>
		public static readonly DeviceBooleanSetting DoNotPrintSetting = new DeviceBooleanSetting
		{
			Name = nameof(DoNotPrint),
			Value = false,
			Label = "Не печатать документы"
		};

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="settings">Настройки регистратора.</param>
		public Spark130Settings(CashRegisterSettings settings)
		{
			_deviceSettings = settings;
		}

		/// <summary>
		/// Настройка печати отчета об открытии смены.
		/// </summary>
		public DeviceBooleanSetting PrintReportOnOpenShift => GetSetting<DeviceBooleanSetting>(nameof(PrintReportOnOpenShift));

		/// <summary>
		/// Настройка отвечающая за использование заглушки вместо SparkService.
		/// </summary>
		public DeviceBooleanSetting UseDummySparkService => GetSetting<DeviceBooleanSetting>(nameof(UseDummySparkService));

		/// <summary>
		/// Адрес для коррекции. 
		/// </summary>
		public DeviceStringSetting CorrectionAddress => GetSetting<DeviceStringSetting>(nameof(CorrectionAddress));

		/// <summary>
		/// Место расчета для коррекции. 
		/// </summary>
		public DeviceStringSetting CorrectionPlace => GetSetting<DeviceStringSetting>(nameof(CorrectionPlace));

		/// <summary>
		/// Печатать номер стола. 
		/// </summary>
		public DeviceBooleanSetting PrintTableNumber => GetSetting<DeviceBooleanSetting>(nameof(PrintTableNumber));

		/// <summary>
		/// Печатать номер заказа. 
		/// </summary>
		public DeviceBooleanSetting PrintOrderNumber => GetSetting<DeviceBooleanSetting>(nameof(PrintOrderNumber));

		/// <summary>
		/// Настройка отключения печати.
		/// </summary>
		public DeviceBooleanSetting DoNotPrint => GetSetting<DeviceBooleanSetting>(nameof(DoNotPrint));

		/// <summary>
		/// Порт SparkService.
		/// </summary>
		public DeviceNumberSetting SparkServicePort => GetSetting<DeviceNumberSetting>(nameof(SparkServicePort));

		/// <summary>
		/// Длина ответа от SparkService.
		/// </summary>
		public DeviceNumberSetting SparkLibResponseLength => GetSetting<DeviceNumberSetting>(nameof(SparkLibResponseLength));

		/// <summary>
		/// Настройка количества символов на кассовой ленте в 0-ом стиле шрифта.
		/// </summary>
		public DeviceNumberSetting Font0Width => _deviceSettings.Font0Width;

		/// <summary>
		/// Получить информацию о фискальной ставки.
		/// </summary>
		public List<FiscalRegisterTaxItem> FiscalRegisterTaxItems => _deviceSettings.FiscalRegisterTaxItems;

		/// <summary>
		/// Получить настройку по имени.
		/// </summary>
		/// <typeparam name="T">Требуемый тип настройки.</typeparam>
		/// <param name="name">Имя.</param>
		/// <returns>Настройка.</returns>
		private T GetSetting<T>(string name)
			where T : DeviceSetting
		{
			return (T)_deviceSettings.Settings.FirstOrDefault(setting => setting.Name == name);
		}
	}
}
