using System.Runtime.CompilerServices;
using ZenneLia.Spark.Plugin.Enums;
using Resto.Front.Api;
using SparkCommands = ZenneLia.Spark.Plugin.SparkCommands;


namespace ZenneLia.Spark.Plugin
{
	/// <summary>
	/// Класс для заглушки SparkService.
	/// </summary>
	public class SparkDummyService : ISparkService
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="port">Порт SparkService.</param>
		/// <param name="provider">Провайдер драйвера.</param>
		public SparkDummyService(int port, IProvider provider)
		{
			Port = port;
		}

		/// <summary>
		/// Порт SparkService.
		/// </summary>
		public int Port { get; }

		/// <summary>
		/// Код завершения функции библиотеки для SparkLib.
		/// </summary>
		public int LastRc { get; }

		/// <summary>
		/// Код ошибки ККТ.
		/// </summary>
		public int LastKktrc { get; }

		/// <summary>
		/// Код ошибки ФН.
		/// </summary>
		public int LastFnrc { get; }

		/// <summary>
		/// Настроить и запустить SparkService.
		/// </summary>
		public void Initialize()
		{
		}

		/// <summary>
		/// Выполнить команду GetDT.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.GetDtResult GetDt()
		{
			LogInfo();
			return new SparkCommands.GetDtResult();
		}

		/// <summary>
		/// Выполнить команду GetShStat.
		/// </summary>
		/// <param name="mod">Модификация вывода данных.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.GetShStatResult GetShStat(uint mod)
		{
			LogInfo();
			return new SparkCommands.GetShStatResult();
		}

		/// <summary>
		/// Выполнить команду GetDocStat.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.GetDocStatResult GetDocStat()
		{
			LogInfo();
			return new SparkCommands.GetDocStatResult();
		}

		/// <summary>
		/// Выполнить команду RParamReg.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.RParamRegResult RParamReg()
		{
			LogInfo();
			return new SparkCommands.RParamRegResult();
		}

		/// <summary>
		/// Выполнить команду RParamCheck.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.RParamCheckResult RParamCheck()
		{
			LogInfo();
			return new SparkCommands.RParamCheckResult();
		}

		/// <summary>
		/// Выполнить команду RParamPrint.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.RParamPrintResult RParamPrint()
		{
			LogInfo();
			return new SparkCommands.RParamPrintResult();
		}

		/// <summary>
		/// Выполнить команду OpenCDRW.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.OpenCdrwResult OpenCdrw()
		{
			LogInfo();
			return new SparkCommands.OpenCdrwResult();
		}

		/// <summary>
		/// Выполнить команду CntrlCDRW.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.CntrlCdrwResult CntrlCdrw()
		{
			LogInfo();
			return new SparkCommands.CntrlCdrwResult();
		}

		/// <summary>
		/// Выполнить команду SetCashier.
		/// </summary>
		/// <param name="name">Фамилия, имя и отчество кассира.</param>
		/// <param name="taxpayerId">ИНН кассира.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.SetCashierResult SetCashier(string name, string taxpayerId = null)
		{
			LogInfo();
			return new SparkCommands.SetCashierResult();
		}

		/// <summary>
		/// Выполнить команду Setup.
		/// </summary>
		/// <param name="roundingType">Тип округлений при печати шрифтами разной ширины на одной строке.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.SetupResult Setup(RoundingType roundingType)
		{
			LogInfo();
			return new SparkCommands.SetupResult();
		}

		/// <summary>
		/// Выполнить команду OpenShift.
		/// </summary>
		/// <param name="printReport">Печатать отчет об открытии смены.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.OpenShiftResult OpenShift(bool printReport)
		{
			LogInfo();
			return new SparkCommands.OpenShiftResult();
		}

		/// <summary>
		/// Выполнить команду CloseShift.
		/// </summary>
		/// <param name="printReport">Печатать отчет об закрытии смены.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.CloseShiftResult CloseShift(bool printReport)
		{
			LogInfo();
			return new SparkCommands.CloseShiftResult();
		}

		/// <summary>
		/// Выполнить команду SCh.
		/// </summary>
		/// <param name="command">Данные чека.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.SChResult SCh(SparkCommands.SChCommand command)
		{
			LogInfo();
			return new SparkCommands.SChResult();
		}

		/// <summary>
		/// Выполнить команду OCh.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.OChResult OCh()
		{
			LogInfo();
			return new SparkCommands.OChResult();
		}

		/// <summary>
		/// Выполнить команду ECh.
		/// </summary>
		/// <param name="command">Данные чека.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.EChResult ECh(SparkCommands.EChCommand command)
		{
			LogInfo();
			return new SparkCommands.EChResult();
		}

		/// <summary>
		/// Выполнить команду CCh.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.CChResult CCh()
		{
			LogInfo();
			return new SparkCommands.CChResult();
		}

		/// <summary>
		/// Выполнить команду FCh.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.FChResult FCh()
		{
			LogInfo();
			return new SparkCommands.FChResult();
		}

		/// <summary>
		/// Выполнить команду AddTXT.
		/// </summary>
		/// <param name="str">Строка фискализированного текста.</param>
		/// <param name="style">Стиль текста.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.AddTXTResult AddTXT(string str, string style = "0000")
		{
			LogInfo();
			return new SparkCommands.AddTXTResult();
		}

		/// <summary>
		/// Выполнить команду AddItem.
		/// </summary>
		/// <param name="command">Данные блюда.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.AddItemResult AddItem(SparkCommands.AddItemCommand command)
		{
			LogInfo();
			return new SparkCommands.AddItemResult();
		}

		/// <summary>
		/// Выполнить команду CancelFD.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.CancelFDResult CancelFD()
		{
			LogInfo();
			return new SparkCommands.CancelFDResult();
		}

		/// <summary>
		/// Выполнить команду Cut.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.CutResult Cut()
		{
			LogInfo();
			return new SparkCommands.CutResult();
		}

		/// <summary>
		/// Выполнить команду GetFDSize.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.GetFDSizeResult GetFDSize()
		{
			LogInfo();
			return new SparkCommands.GetFDSizeResult();
		}

		/// <summary>
		/// Выполнить команду Total.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.TotalResult Total()
		{
			LogInfo();
			return new SparkCommands.TotalResult();
		}

		/// <summary>
		/// Выполнить команду CRep.
		/// </summary>
		/// <param name="printReport">Печатать отчет.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.CRepResult CRep(bool printReport)
		{
			LogInfo();
			return new SparkCommands.CRepResult();
		}

		/// <summary>
		/// Выполнить команду SNonFD.
		/// </summary>
		/// <param name="printProps">Транспортная функция печати.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.SNonFDResult SNonFD(uint printProps = 0)
		{
			LogInfo();
			return new SparkCommands.SNonFDResult();
		}

		/// <summary>
		/// Выполнить команду ENonFD.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.ENonFDResult ENonFD()
		{
			LogInfo();
			return new SparkCommands.ENonFDResult();
		}

		/// <summary>
		/// Выполнить команду SCorB.
		/// </summary>
		/// <param name="command">Данные чека.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.SCorBResult SCorB(SparkCommands.SCorBCommand command)
		{
			LogInfo();
			return new SparkCommands.SCorBResult();
		}

		/// <summary>
		/// Выполнить команду ECorB.
		/// </summary>
		/// <param name="command">Данные чека.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.ECorBResult ECorB(SparkCommands.ECorBCommand command)
		{
			LogInfo();
			return new SparkCommands.ECorBResult();
		}

		/// <summary>
		/// Выполнить команду GetPrnSt.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.GetPrnStResult GetPrnSt()
		{
			LogInfo();
			return new SparkCommands.GetPrnStResult();
		}

		/// <summary>
		/// Выполнить команду Print.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.PrintResult Print()
		{
			LogInfo();
			return new SparkCommands.PrintResult();
		}

		/// <summary>
		/// Выполнить команду GetOFDSt.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.GetOFDStResult GetOFDSt()
		{
			LogInfo();
			return new SparkCommands.GetOFDStResult();
		}

		/// <summary>
		/// Выполнить команду AddEAN13.
		/// </summary>
		/// <param name="value">Штрихкод.</param>
		/// <param name="codeHeight">Высота кода в точках.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.AddBCResult AddEAN13(string value, uint codeHeight)
		{
			LogInfo();
			return new SparkCommands.AddBCResult();
		}

		/// <summary>
		/// Выполнить команду AddQR.
		/// </summary>
		/// <param name="value">Штрихкод.</param>
		/// <param name="codeHeight">Высота кода в точках.</param>
		/// <param name="lineWidth">Ширина линии в точках.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.AddBCResult AddQR(string value, uint codeHeight, uint lineWidth)
		{
			LogInfo();
			return new SparkCommands.AddBCResult();
		}

		/// <summary>
		/// Выполнить команду GetFNSt.
		/// </summary>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.GetFNStResult GetFNSt()
		{
			LogInfo();
			return new SparkCommands.GetFNStResult();
		}

		/// <summary>
		/// Выполнить команду GetFDocFull.
		/// </summary>
		/// <param name="fd">Номер фискального документа.</param>
		/// <returns>Результат выполнения.</returns>
		public SparkCommands.GetFDocFullResult GetFDocFull(uint fd)
		{
			LogInfo();
			return new SparkCommands.GetFDocFullResult();
		}

		private void LogInfo([CallerMemberName] string methodName = null)
		{
			PluginContext.Log.Info($"SparkDummyService: {methodName}");
		}
	}
}
