using System;
using Xunit;

namespace ZenneLia.Spark.Plugin.Tests
{
    public class ChequeTests
    {
        [Fact]
        public void J17_DoNotPrintMakesTheDocumentsAndPrintsNothing()
        {
            var front = new Front();
            var register = Front.Start(Front.Set(Front.Settings(), nameof(Spark130Settings.DoNotPrint), true));
            var log = Front.Log(() =>
            {
                register.DoOpenSession(Front.Cashier, null, front);
                var result = register.DoCheque(Front.Cheque(100m, 0m, Front.Sale("Чай", 50m, 2, 100m)), front);
                Assert.Equal(100m, result.TotalIncomeSum);
                register.DoZReport(Front.Cashier, null, false, front);
            });
            Assert.Contains("<OpenShift Print=\"0\" />", log);
            Assert.Contains("<CloseShift Print=\"0\" />", log);
            Assert.Contains("<CCh />", log);
            Assert.DoesNotContain("<FCh />", log);
        }

        [Fact]
        public void PrinterErrorAfterFiscalizingAsksAndReprintsWhenThePaperIsBack()
        {
            var front = new Front();
            var register = Front.Start();
            register.DoOpenSession(Front.Cashier, null, front);
            front.Answer = message =>
            {
                Environment.SetEnvironmentVariable("SPARKLIB_NO_PAPER", null);
                return true;
            };
            Environment.SetEnvironmentVariable("SPARKLIB_NO_PAPER", "1");
            try
            {
                var log = Front.Log(() =>
                    Assert.True(register.DoCheque(Front.Cheque(100m, 0m, Front.Sale("Чай", 50m, 2, 100m)), front).Success));
                Assert.StartsWith("Нет бумаги в принтере", front.LastPopup);
                Assert.Contains("Фиск. документ №2 оформлен", front.LastPopup);
                Assert.Contains("<FCh RC=\"0\" KKTRC=\"500\"", log);
                Assert.Contains("<Print RC=\"0\" KKTRC=\"0\"", log);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SPARKLIB_NO_PAPER", null);
            }
        }
    }
}
