/*
 * Checks the plug-in and its factory from outside. A plug-in built and disposed without a licence
 * must log the licence refusal and a shutdown request, and never the registration success line.
 * The factory must offer its code name, nine settings in a fixed order, a default font width of 42
 * and one untaxed item, create registers with that name and refuse null settings.
 */
using System;
using System.IO;
using System.Linq;
using Resto.Front.Api.Data.Device.Settings;
using Xunit;

namespace ZenneLia.Spark.Plugin.Tests
{
    public class PluginTests
    {
        [Fact]
        public void J1_PluginIsRefusedItsLicenceAndAsksToBeShutDown()
        {
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                // The plug-in is built and disposed at once; the log lines asserted below must be
                // written during these two steps.
                new SparkPlugin().Dispose();
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("WARN No licence for the plug-in module: cash register factory 'СПАРК-130-Ф'", log.ToString());
            Assert.Contains("asked the front to shut it down", log.ToString());
            Assert.DoesNotContain("successfully registered", log.ToString());
        }

        [Fact]
        public void J2_FactoryOffersItsSettingsAndCreatesRegisters()
        {
            var factory = new Spark130CashRegisterFactory();
            var settings = (CashRegisterSettings)factory.DefaultDeviceSettings;

            Assert.Equal("СПАРК-130-Ф", factory.CodeName);
            // Assert.Equal compares the sequences element by element, so the order of the settings
            // matters as well as their names.
            Assert.Equal(new[] { "SparkServicePort", "SparkLibResponseLength", "PrintReportOnOpenShift", "CorrectionAddress",
                    "CorrectionPlace", "PrintTableNumber", "PrintOrderNumber", "UseDummySparkService", "DoNotPrint" },
                settings.Settings.Select(s => s.Name));
            Assert.Equal(42, settings.Font0Width.Value);
            // Single throws unless exactly one tax item is non-taxable.
            Assert.Equal("6", settings.FiscalRegisterTaxItems.Single(t => !t.IsTaxable).TaxId);
            Assert.Equal("СПАРК-130-Ф", factory.Create(Guid.NewGuid(), settings).DeviceName);
            Assert.Throws<ArgumentNullException>(() => factory.Create(Guid.NewGuid(), null));
        }
    }
}
