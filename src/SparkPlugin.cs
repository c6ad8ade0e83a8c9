/*
 * Registers the register factory with the host when the plugin is constructed and releases that
 * registration on Dispose. A licensing or registration failure is logged as a warning, and the
 * plugin then shuts itself down with nothing registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Devices;
using Resto.Front.Api.Exceptions;

namespace ZenneLia.Spark.Plugin
{
	/// <summary>
	/// Плагин для драйвера ККТ "Спарк-130 Ф".
	/// </summary>
	[PluginLicenseModuleId(21032101)]
	public sealed class SparkPlugin : IFrontPlugin
	{
		/// <summary>
		/// Holds the registration handles. Dispose pops them, so they are released in the reverse
		/// order of registration.
		/// </summary>
		private readonly Stack<IDisposable> _subscriptions = new Stack<IDisposable>();

		/// <summary>
		/// Конструктор.
		/// </summary>
		public SparkPlugin()
		{
			ICashRegisterFactory cashRegisterFactory = new Spark130CashRegisterFactory();
			try
			{
				_subscriptions.Push( PluginContext.Operations.RegisterCashRegisterFactory( cashRegisterFactory ) );
			}
			catch( LicenseRestrictionException e )
			{
				PluginContext.Log.Warn( e.Message );
				// Returning here leaves the stack empty, so a later Dispose only writes its log
				// line.
				PluginContext.Shutdown();
				return;
			}
			catch( PaymentSystemRegistrationException e )
			{
				PluginContext.Log.WarnFormat( "Register factory: '" + cashRegisterFactory.CodeName
											  + "' wasn't registered. Reason: " + e.Message );
				PluginContext.Shutdown();
				return;
			}
			PluginContext.Log.InfoFormat( "Register factory: '" + cashRegisterFactory.CodeName
										  + "' was successfully registered on server." );
		}

		/// <summary>
		/// Деинициализация плагина.
		/// </summary>
		public void Dispose()
		{
			if( _subscriptions != null )
			{
				while( _subscriptions.Any() )
				{
					var subscription = _subscriptions.Pop();
					subscription.Dispose();
				}
			}
			PluginContext.Log.Info("SparkPlugin stopped");
		}
	}
}
