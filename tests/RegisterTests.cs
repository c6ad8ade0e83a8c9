/*
 * Drives registers through the front's interface and checks their state and comment, the status
 * fields filled on request, the drawer, the extra commands, driver parameters and the operations
 * the register does not support, mostly by reading the console log of service commands. A scripted
 * provider then takes the library's place so the service's error handling is tested alone: library
 * errors lead to a second initialization and a retried request, while nonzero register return
 * codes become typed exceptions with their messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using ZenneLia.Spark.Plugin.Exceptions.SparkService;
using Xunit;

namespace ZenneLia.Spark.Plugin.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void J3_StartReachesTheRegisterOrEndsDisabledWithTheReason()
        {
            // A started register reports WorksCorrect with a working comment, and Stop moves it to
            // Disabled.
            var register = Front.Start();
            Assert.Equal(State.WorksCorrect, register.GetDeviceInfo().State);
            Assert.Equal("Работает", register.GetDeviceInfo().Comment);
            register.Stop();
            Assert.Equal(State.Disabled, register.GetDeviceInfo().State);

            // Port 0 makes Start throw DeviceRegistrationException; the register stays Disabled
            // and its comment repeats the exception's message.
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
            // Port 0 failed in the test above, but in dummy mode the register still starts and
            // opens a shift, because answers come from the dummy service and the log shows no real
            // service traffic.
            var settings = Front.Set(Front.Settings(), nameof(Spark130Settings.UseDummySparkService), true);
            // The result is not needed: Set changes the same settings object.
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

        [Fact]
        public void J10_StatusFillsTheRequestedFields()
        {
            var register = Front.Open();
            // With no fields requested SessionStatus stays null; the last assert shows that asking
            // only for ErrorCode leaves it null too, so only requested fields are filled.
            Assert.Null(register.GetCashRegisterStatus(null).SessionStatus);
            var all = (CashRegisterStatusField[])Enum.GetValues(typeof(CashRegisterStatusField));
            var status = register.GetCashRegisterStatus(all);

            Assert.Equal(0, status.ErrorCode);
            Assert.Equal(0, status.FnResponseCode);
            Assert.Equal(1, status.SessionStatus);
            Assert.True(DateTime.Now - status.RegisterDateTime < TimeSpan.FromMinutes(1));
            Assert.Equal("ОФД", status.OfdOrgName);
            Assert.Equal("", status.OfdSalesAddress);
            // The registration number must be exactly 16 digits.
            Assert.Matches("^[0-9]{16}$", status.OfdKkmRegistrationNumber);
            Assert.Equal(1, status.OfdBufferedDocuments);
            Assert.False(status.IsOfdConnected);
            Assert.True(status.FiscalStorage);
            Assert.Equal("1", status.OfdDocumentNumber);
            Assert.Null(register.GetCashRegisterStatus(new[] { CashRegisterStatusField.ErrorCode }).SessionStatus);
        }

        [Fact]
        public void J12_DrawerOpensAndTellsItIsOpen()
        {
            var register = Front.Start();
            // Only Start is called here, so the drawer opens without a shift.
            Assert.False(register.IsDrawerOpened());
            register.OpenDrawer(Front.Cashier, null, new Front());
            Assert.True(register.IsDrawerOpened());
        }

        [Fact]
        public void J13_ExtraCommandsAreListedAndRun()
        {
            var register = Front.Open();
            // Exactly these two commands, in this order.
            Assert.Equal(new[] { "GetTimeCommand", "PrintLastFdCommand" },
                register.GetQueryInfo().SupportedCommands.Select(c => c.Name));

            Assert.True(DateTime.Now - DateTime.Parse(register.DirectIo(new CommandExecute { Name = "GetTimeCommand" }).Message) < TimeSpan.FromMinutes(1));
            string message = null;
            // PrintLastFdCommand fetches full document 1 and prints it; an unknown name returns an
            // empty message instead of throwing.
            var log = Front.Log(() => message = register.DirectIo(new CommandExecute { Name = "PrintLastFdCommand" }).Message);
            Assert.Equal("Фискальный документ 1 напечатан.", message);
            Assert.Contains("<GetFDocFull FD=\"1\" />", log);
            Assert.Contains("<Print RC=\"0\" KKTRC=\"0\"", log);
            Assert.Equal("", register.DirectIo(new CommandExecute { Name = "Unknown" }).Message);
        }

        [Fact]
        public void J15_DriverParametersFollowThePrinterType()
        {
            var parameters = Front.Start().GetCashRegisterDriverParameters();
            Assert.Equal(42, parameters.Font0Width);
            // Font 1 is half as wide as font 0: 21 against 42.
            Assert.Equal(21, parameters.Font1Width);
            Assert.True(parameters.CanPrintQRCode);
            Assert.False(parameters.IsCancellationSupported);
        }

        [Fact]
        public void J16_UnsupportedOperationsAnswerWithTheRegisterData()
        {
            // One Front serves as both view manager and user for the calls that take both.
            var front = new Front();
            var register = Front.Open();
            var log = Front.Log(() =>
            {
                // Unsupported operations return the register data (session 1, document 1), log
                // that they are not supported and send no cheque command.
                Assert.Equal(1, register.DoPayIn(100m, front, front).Session);
                Assert.Equal(1, register.DoPayOut(100m, front, front).Session);
                Assert.Equal(1, register.DoBillCheque(new BillTask(), front).DocumentNumber);
                register.CustomerDisplayIdle(TimeSpan.FromSeconds(5));
                register.CustomerDisplayText(new CustomerDisplayTextTask());
            });
            Assert.Contains("DoPayIn not supported; sum: [100]", log);
            Assert.Contains("Method CustomerDisplayText.", log);
            Assert.DoesNotContain("<SCh>", log);
        }

        /// <summary>SparkLib as a script of answers.</summary>
        private sealed class ScriptedProvider : IProvider
        {
            /// <summary>
            /// Each Request dequeues the next answer in order; Dequeue throws on an empty queue, so
            /// a request beyond the script fails the test.
            /// </summary>
            public readonly Queue<string> Answers = new Queue<string>();

            /// <summary>
            /// Counts Initialize calls, so a test can tell whether the service initialized again.
            /// </summary>
            public int Initializations;

            public int Initialize(int port, StringBuilder response, ref int responseLength)
            {
                Initializations++;
                // Reports success and leaves response and responseLength as they are.
                return 0;
            }

            public int Request(string command, int code, StringBuilder response, ref int responseLength)
            {
                // Always returns 0; only the answer's text decides what the service does.
                response.Append(Answers.Dequeue());
                return 0;
            }
        }

        [Theory]
        [InlineData("ERR_WAITING_INIT", null, null)]
        [InlineData("ERR_CONNECTION", null, null)]
        [InlineData("<GetDT RC=\"21\" KKTRC=\"0\" FNRC=\"0x0\" />", typeof(RcErrorException), "Ошибка ФН: смена закрыта")]
        [InlineData("<GetDT RC=\"0\" KKTRC=\"501\" FNRC=\"0x0\" />", typeof(KktRcErrorException), "Крышка принтера открыта")]
        public void SparkServiceReinitializesOnLibraryErrorsAndRaisesRegisterCodes(string answer, Type error, string message)
        {
            var provider = new ScriptedProvider();
            provider.Answers.Enqueue(answer);
            // A valid date reply, used only when the service initializes again and repeats the
            // request.
            provider.Answers.Enqueue("<GetDT RC=\"0\" KKTRC=\"0\" FNRC=\"0x0\" DT=\"2026-12-18T10:00:00\" />");
            var service = new SparkService(8800, 4096, provider);
            // The first initialization, so a count of 2 below means one more after the error.
            service.Initialize();

            if (error == null)
            {
                Assert.Equal("2026-12-18T10:00:00", service.GetDt().Dt);
                // A library error costs one more initialization, after which the second answer
                // gives the time.
                Assert.Equal(2, provider.Initializations);
            }
            else
            {
                Assert.Equal(message, Assert.Throws(error, () => service.GetDt()).Message);
                // A register code error throws at once, with no second initialization.
                Assert.Equal(1, provider.Initializations);
            }
        }
    }
}
