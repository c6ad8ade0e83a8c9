using System.Runtime.InteropServices;
using System.Text;

namespace ZenneLia.Spark.Plugin
{
	/// <summary>
	/// Класс SparkProvider.
	/// </summary>
	public class SparkProvider : IProvider
	{
		[DllImport(@".\SparkLib.dll", EntryPoint = "initialize", CallingConvention = CallingConvention.Cdecl)]
		public static extern int LibInitialize(int port, StringBuilder response, ref int responseLength);

		[DllImport(@".\SparkLib.dll", EntryPoint = "request", CallingConvention = CallingConvention.Cdecl)]
		public static extern int LibRequest(string command, int code, StringBuilder response, ref int responseLength);

		/// <summary>
		/// Инициализировать драйвер кассы.
		/// </summary>
		/// <param name="port">Порт.</param>
		/// <param name="response">Ответ.</param>
		/// <param name="responseLength">Длина ответа.</param>
		/// <returns>Код завершения.</returns>
		public int Initialize(int port, StringBuilder response, ref int responseLength)
		{
			return LibInitialize(port, response, ref responseLength);
		}

		/// <summary>
		/// Отправить запрос.
		/// </summary>
		/// <param name="command">Команда.</param>
		/// <param name="code">Код.</param>
		/// <param name="response">Ответ.</param>
		/// <param name="responseLength">Длина ответа.</param>
		/// <returns>Код завершения.</returns>
		public int Request(string command, int code, StringBuilder response, ref int responseLength)
		{
			return LibRequest(command, 0, response, ref responseLength);
		}
	}
}
