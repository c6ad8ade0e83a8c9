using System;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Exceptions;
using Xunit;

namespace ZenneLia.Spark.Plugin.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void J3_StartReachesTheRegisterOrEndsDisabledWithTheReason()
        {
            var register = Front.Start();
            Assert.Equal(State.WorksCorrect, register.GetDeviceInfo().State);
            Assert.Equal("Работает", register.GetDeviceInfo().Comment);
            register.Stop();
            Assert.Equal(State.Disabled, register.GetDeviceInfo().State);

            var settings = Front.Set(Front.Settings(), nameof(Spark130Settings.SparkServicePort), 0);
            var failed = new Spark130CashRegisterFactory().Create(Guid.NewGuid(), settings);
            var error = Assert.Throws<DeviceRegistrationException>(() => failed.Start());
            Assert.Equal(State.Disabled, failed.GetDeviceInfo().State);
            Assert.Equal(error.Message, failed.GetDeviceInfo().Comment);
            Assert.Contains("SparkService не запущена", error.Message);
        }

        [Fact]
        public void J4_DummyModeAnswersWithoutTheRegister()
        {
            var settings = Front.Set(Front.Settings(), nameof(Spark130Settings.UseDummySparkService), true);
            Front.Set(settings, nameof(Spark130Settings.SparkServicePort), 0);
            var log = Front.Log(() =>
            {
                var device = Front.Start(settings);
                device.DoOpenSession(Front.Cashier, null, new Front());
                Assert.Equal(0, device.GetCashRegisterData().Session);
                Assert.Equal("Работает", device.GetDeviceInfo().Comment);
            });
            Assert.Contains("SparkDummyService: OpenShift", log);
            Assert.DoesNotContain("SparkService: –>", log);
        }
    }
}
