/*
 * Checks the shift cycle through the register interface: a shift opened only once when asked
 * twice, X and Z reports with their document numbers, a Z report that failed for lack of paper
 * being reprinted on the next call and then not again, and register data after a sale and a
 * refund. Each test opens its own register, and the Front field only stands in for the view
 * manager and user.
 */
using System;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Exceptions;
using Xunit;

namespace ZenneLia.Spark.Plugin.Tests
{
    public class ShiftTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own Front.
        /// </summary>
        private readonly Front _front = new Front();

        /// <summary>
        /// Asks for SessionStatus alone; as asserted below, 1 means an open shift and 0 a closed
        /// one.
        /// </summary>
        private static int? SessionStatus(Resto.Front.Api.Devices.ICashRegister register) =>
            register.GetCashRegisterStatus(new[] { CashRegisterStatusField.SessionStatus }).SessionStatus;

        [Fact]
        public void J5_OpenSessionOpensTheShiftOnceWithTheReportPerSetting()
        {
            var register = Front.Start();
            var log = Front.Log(() =>
            {
                // The second call finds the shift open: one OpenShift is logged, and the first
                // call's SetCashier carries both the name and the tax number.
                register.DoOpenSession(Front.Cashier, "500100732259", _front);
                register.DoOpenSession(Front.Cashier, null, _front);
            });
            Assert.Equal(1, register.GetCashRegisterData().Session);
            Assert.Equal(1, SessionStatus(register));
            Assert.Contains("<SetCashier p1021=\"Иванова А.\" p1203=\"500100732259\" />", log);
            Assert.Equal(1, Front.Count(log, "<OpenShift Print=\"1\" />"));

            // With the report setting off, the shift opens with Print="0".
            var quiet = Front.Set(Front.Settings(), nameof(Spark130Settings.PrintReportOnOpenShift), false);
            Assert.Contains("<OpenShift Print=\"0\" />", Front.Log(() => Front.Open(quiet)));
        }

        [Fact]
        public void J7_XReportIsMadeAndPrinted()
        {
            var register = Front.Open();
            CashRegisterResult result = null;
            var log = Front.Log(() => result = register.DoXReport(Front.Cashier, null, _front));
            Assert.Contains("<CRep Print=\"1\" />", log);
            // Document 2 follows document 1 of the shift opening, and the shift stays open.
            Assert.Equal(2, result.DocumentNumber);
            Assert.Equal(1, SessionStatus(register));
        }

        [Fact]
        public void J8_ZReportClosesTheShift()
        {
            var register = Front.Open();
            // Document 2 again, and this time the shift closes.
            var log = Front.Log(() => Assert.Equal(2, register.DoZReport(Front.Cashier, null, false, _front).DocumentNumber));
            Assert.Contains("<CloseShift Print=\"1\" />", log);
            Assert.Equal(0, SessionStatus(register));
        }

        [Fact]
        public void ZReportWithTheShiftClosedReprintsTheReportLeftUnprinted()
        {
            var register = Front.Open();
            // The Z report throws for lack of paper, yet the status below shows the shift closed.
            Front.WithoutPaper(() => Assert.Equal("Нет бумаги в принтере",
                Assert.Throws<DeviceException>(() => register.DoZReport(Front.Cashier, null, false, _front)).Message));
            Assert.Equal(0, SessionStatus(register));

            // With the shift closed, the next Z report finds the unprinted report (PREVIOUS="1")
            // and prints it without closing again; the call after finds none (PREVIOUS="0") and
            // prints nothing.
            var reprint = Front.Log(() => register.DoZReport(Front.Cashier, null, false, _front));
            Assert.Contains("PREVIOUS=\"1\"", reprint);
            Assert.Contains("<Print RC=\"0\" KKTRC=\"0\"", reprint);
            Assert.DoesNotContain("<CloseShift", reprint);

            var nothingLeft = Front.Log(() => register.DoZReport(Front.Cashier, null, false, _front));
            Assert.Contains("PREVIOUS=\"0\"", nothingLeft);
            Assert.DoesNotContain("<Print ", nothingLeft);
        }

        [Fact]
        public void J9_RegisterDataGivesShiftRevenueDocumentSalesAndTime()
        {
            var register = Front.Open();
            // Sale of 2 × 150 = 300 and a refund of 50 give 250 revenue; documents run open 1,
            // sale 2, refund 3, and only the sale counts in SaleCount.
            register.DoCheque(Front.Cheque(300m, 0m, Front.Sale("Борщ", 150m, 2, 300m)), _front);
            var refund = Front.Cheque(50m, 0m, Front.Sale("Морс", 50m, 1, 50m));
            refund.IsRefund = true;
            register.DoCheque(refund, _front);

            var data = register.GetCashRegisterData();
            Assert.Equal(1, data.Session);
            Assert.Equal(250m, data.TotalIncomeSum);
            Assert.Equal(3, data.DocumentNumber);
            Assert.Equal(1, data.SaleCount);
            Assert.True(DateTime.Now - DateTime.Parse(data.RegisterTime) < TimeSpan.FromMinutes(1));
        }
    }
}
