// Stand-in for the front program's plug-in API (Resto.Front.Api): only what the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Devices;
using Resto.Front.Api.Exceptions;

namespace Resto.Front.Api
{
    /// <summary>A plug-in that the front loads; the front disposes it when the plug-in stops.</summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary>What the front gives a plug-in: its log, its operations and the way to ask for a shutdown.</summary>
    public static class PluginContext
    {
        public static PluginLog Log { get; } = new PluginLog();

        public static OperationService Operations { get; } = new OperationService();

        public static void Shutdown()
        {
            Log.Info("The plug-in asked the front to shut it down.");
        }
    }

    /// <summary>The front's log: each line goes to the console.</summary>
    public sealed class PluginLog
    {
        public void Info(string message) => Write("INFO", message);

        public void InfoFormat(string format, params object[] args) => Write("INFO", string.Format(format, args));

        public void Warn(string message) => Write("WARN", message);

        public void WarnFormat(string format, params object[] args) => Write("WARN", string.Format(format, args));

        public void Error(string message, Exception exception = null) =>
            Write("ERROR", exception == null ? message : message + Environment.NewLine + exception);

        private static void Write(string level, string message) => Console.WriteLine(level + " " + message);
    }

    /// <summary>A product of the front's menu.</summary>
    public interface IProduct
    {
        Guid Id { get; }

        string MeasuringUnitName { get; }
    }

    /// <summary>The front's operations that the plug-in calls.</summary>
    public sealed class OperationService
    {
        /// <summary>The products that the front knows; the front's part fills the list.</summary>
        public List<IProduct> Products { get; } = new List<IProduct>();

        public IProduct GetProductById(Guid productId) => Products.FirstOrDefault(p => p.Id == productId);

        /// <summary>Here the front checks the plug-in's licence; no licence can be had, so it always refuses.</summary>
        public IDisposable RegisterCashRegisterFactory(ICashRegisterFactory factory)
        {
            throw new LicenseRestrictionException(
                $"No licence for the plug-in module: cash register factory '{factory.CodeName}' is not registered.");
        }
    }
}
