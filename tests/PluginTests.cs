using System;
using System.IO;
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
    }
}
