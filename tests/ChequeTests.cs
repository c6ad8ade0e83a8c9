/*
 * Checks how the register turns front tasks into the device exchange. Each test builds a
 * ChequeTask or CorrectionTask, runs it on a register from Front.Open or Front.Start, and searches
 * the text that Front.Log returns for the expected tags; some tests also read totals back with
 * GetCashRegisterData. Sums travel in hundredths, so 150.00 shows as 15000 and 99.90 as 9990.
 * Counters such as CHECK, FD and the income total build up within one register, so each test's
 * numbers hold only for the register that test opened itself. PluginContext.Operations.Products is
 * static and is shared by every test in the process.
 */
using System;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using Xunit;

namespace ZenneLia.Spark.Plugin.Tests
{
    public class ChequeTests
    {
        /// <summary>
        /// Passed as the IViewManager to the register's calls. xUnit makes a new test-class
        /// instance for each test, so no test sees another test's instance.
        /// </summary>
        private readonly Front _front = new Front();

        /// <summary>
        /// Returns the text that Front.Log gives for one DoCheque call, so a test can assert on the
        /// exchange without holding the CashRegisterResult.
        /// </summary>
        private string Sell(Resto.Front.Api.Devices.ICashRegister register, ChequeTask task) =>
            Front.Log(() => register.DoCheque(task, _front));

        /// <summary>
        /// The first cheque pays 300 in cash and 99.90 by card, which appear as p1031 30000 and
        /// p1081 9990. On a fresh register it goes with CHECK 1 and FD 2 and leaves an income of
        /// 399.90 from one sale. The refund on the same register then goes with CHECK 2 and starts
        /// its SCh with p1054 set to 2.
        /// </summary>
        [Fact]
        public void J6_SaleAndRefundChequesAreFiscalizedAndPrinted()
        {
            var register = Front.Open();
            var log = Sell(register, Front.Cheque(300m, 99.90m, Front.Sale("Борщ", 150m, 2, 300m), Front.Sale("Морс", 99.90m, 1, 99.90m)));
            Assert.Contains("<p1030>Борщ</p1030><p1197>шт.</p1197><p1023>2</p1023><p1079>15000</p1079><p1043>30000</p1043>", log);
            Assert.Contains("<ECh><p1031>30000</p1031><p1081 CMT=\"\">9990</p1081>", log);
            Assert.Contains("<CCh RC=\"0\" KKTRC=\"0\" FNRC=\"0x0\" CHECK=\"1\" FD=\"2\"", log);
            Assert.Contains("<FCh RC=\"0\" KKTRC=\"0\"", log);
            Assert.Equal(399.90m, register.GetCashRegisterData().TotalIncomeSum);
            Assert.Equal(1, register.GetCashRegisterData().SaleCount);

            var refund = Front.Cheque(99.90m, 0m, Front.Sale("Морс", 99.90m, 1, 99.90m));
            refund.IsRefund = true;
            var refundLog = Sell(register, refund);
            Assert.Contains("<SCh><p1054>2</p1054>", refundLog);
            Assert.Contains("<FCh RC=\"0\" KKTRC=\"0\" FNRC=\"0x0\" CHECK=\"2\"", refundLog);
        }

        /// <summary>
        /// The two Set calls change the same settings object, so the second call's result can be
        /// dropped. With these settings the order and table numbers appear as the lines Заказ: 12
        /// and Стол: 7, and the sale's discount and increase are printed as lines too. Prepayment
        /// 300, credit 400 and consideration 100 go out as p1215 30000, p1216 40000 and p1217
        /// 10000. The buyer's e-mail, name, TIN and settlement address close the SCh element in
        /// that order.
        /// </summary>
        [Fact]
        public void ChequeCarriesBuyerNumbersTextsAdjustmentsAndOtherPayments()
        {
            var settings = Front.Set(Front.Settings(), nameof(Spark130Settings.PrintOrderNumber), true);
            Front.Set(settings, nameof(Spark130Settings.PrintTableNumber), true);
            var sale = Front.Sale("Стейк", 900m, 1, 900m);
            sale.DiscountSum = 100m;
            sale.IncreaseSum = 5m;
            var task = Front.Cheque(100m, 0m, sale);
            task.OfdEmail = "guest@example.com";
            task.CustomerName = "ООО Гость";
            task.CustomerTin = "7700000002";
            task.SettlementAddress = "Москва, ул. Тверская, 1";
            task.OrderNumber = 12;
            task.TableNumber = 7;
            task.TextBeforeCheque = "Добро пожаловать";
            task.TextAfterCheque = "Спасибо";
            task.PrepaymentSum = 300m;
            task.CreditSum = 400m;
            task.ConsiderationSum = 100m;

            var log = Sell(Front.Open(settings), task);
            Assert.Contains("<p1008>guest@example.com</p1008><p1227>ООО Гость</p1227><p1228>7700000002</p1228>" +
                            "<p1009>Москва, ул. Тверская, 1</p1009></SCh>", log);
            Assert.Contains("<Str>Добро пожаловать</Str>", log);
            Assert.Contains("<Str>Заказ: 12</Str>", log);
            Assert.Contains("<Str>Стол: 7</Str>", log);
            Assert.Contains("<Str>Скидка 100</Str>", log);
            Assert.Contains("<Str>Надбавка 5</Str>", log);
            Assert.Contains("<p1215>30000</p1215><p1216>40000</p1216><p1217>10000</p1217>", log);
            Assert.Contains("<Str>Спасибо</Str>", log);
            Assert.Contains("<FCh RC=\"0\" KKTRC=\"0\"", log);
        }

        /// <summary>
        /// A cancellation cheque is refused outright. With a ResultSum of 399.90, a RoundSum of
        /// 0.40 drops only part of the kopecks and is refused, while 0.90 drops them all: the
        /// cheque goes with Setup Round 3 and the income becomes 399. The next cheque of 0.50 has
        /// no RoundSum and goes with Round 0, adding 0.50 for 399.50. The rounding mode is
        /// therefore sent again for each cheque rather than carried over.
        /// </summary>
        [Fact]
        public void CancellationAndPartialRoundingAreRefusedWholeRoublesRoundTheRegister()
        {
            var register = Front.Open();
            var cancellation = Front.Cheque(100m, 0m, Front.Sale("Чай", 100m, 1, 100m));
            cancellation.IsCancellation = true;
            Assert.Equal("Чек аннулирования не поддерживается",
                Assert.Throws<DeviceException>(() => register.DoCheque(cancellation, _front)).Message);

            var rounded = Front.Cheque(399m, 0m, Front.Sale("Морс", 399.90m, 1, 399.90m));
            rounded.ResultSum = 399.90m;
            rounded.RoundSum = 0.40m;
            Assert.Equal("Частичное округление копеек не поддерживается",
                Assert.Throws<DeviceException>(() => register.DoCheque(rounded, _front)).Message);

            rounded.RoundSum = 0.90m;
            Assert.Contains("<Setup><Round>3</Round></Setup>", Sell(register, rounded));
            Assert.Equal(399m, register.GetCashRegisterData().TotalIncomeSum);
            Assert.Contains("<Setup><Round>0</Round></Setup>", Sell(register, Front.Cheque(0.50m, 0m, Front.Sale("Вода", 0.50m, 1, 0.50m))));
            Assert.Equal(399.50m, register.GetCashRegisterData().TotalIncomeSum);
        }

        /// <summary>
        /// Without a TaxId, the id is found by IsTaxable and Vat among the settings' tax items.
        /// With the default settings a taxable 10% sale gives 2, a non-taxable sale gives 6, and a
        /// taxable 18% sale finds no item and fails. A TaxId given on the sale, such as 3, goes out
        /// as given, but one that is not a known id, such as НДС, fails with a different message.
        /// </summary>
        [Theory]
        [InlineData("3", true, 20, "<p1199>3</p1199>")]
        [InlineData(null, true, 10, "<p1199>2</p1199>")]
        [InlineData(null, false, 0, "<p1199>6</p1199>")]
        [InlineData(null, true, 18, "Не найден налог")]
        [InlineData("НДС", true, 20, "Налог не найден")]
        public void VatIdComesFromTheTaskOrTheSettingsTaxItems(string taxId, bool isTaxable, int vat, string expected)
        {
            var sale = Front.Sale("Чай", 100m, 1, 100m);
            sale.TaxId = taxId;
            sale.IsTaxable = isTaxable;
            sale.Vat = vat;
            var register = Front.Open();
            string log = null;
            // Record.Exception keeps a thrown exception instead of failing the test. The next line
            // then checks the error message when there is one and the log otherwise, so one case
            // list covers both outcomes.
            var error = Record.Exception(() => log = Sell(register, Front.Cheque(100m, 0m, sale)));
            Assert.Contains(expected, error?.Message ?? log);
        }

        /// <summary>
        /// For Хлеб, 10 × 3 = 30 is not 27, so the price becomes 27 / 3 = 9 (900) and the quantity
        /// stays 3. For Сыр, 33.33 × 3 = 99.99 is not 100, and since 100 does not divide evenly by
        /// 3 the line goes as quantity 1 at 100 (10000), keeping the sum.
        /// </summary>
        [Fact]
        public void PriceIsRecomputedWhenPriceTimesQuantityIsNotTheSum()
        {
            var log = Sell(Front.Open(), Front.Cheque(127m, 0m, Front.Sale("Хлеб", 10m, 3, 27m), Front.Sale("Сыр", 33.33m, 3, 100m)));
            Assert.Contains("<p1030>Хлеб</p1030><p1197>шт.</p1197><p1023>3</p1023><p1079>900</p1079><p1043>2700</p1043>", log);
            Assert.Contains("<p1030>Сыр</p1030><p1197>шт.</p1197><p1023>1</p1023><p1079>10000</p1079><p1043>10000</p1043>", log);
            Assert.Contains("<CCh RC=\"0\"", log);
        }

        /// <summary>
        /// The product is found by ProductId in PluginContext.Operations.Products, and its unit кг
        /// goes into p1197, while the plain Чай sale gets шт. A prepay cheque gets шт. even for the
        /// weighed product. The product is added to a static list and stays there for the rest of
        /// the process.
        /// </summary>
        [Fact]
        public void UnitComesFromTheProductTheFrontKnowsPrepayTakesPieces()
        {
            var product = new Product { MeasuringUnitName = "кг" };
            PluginContext.Operations.Products.Add(product);
            var weighed = Front.Sale("Сыр", 100m, 0.5m, 50m);
            weighed.ProductId = product.Id;
            var register = Front.Open();

            Assert.Contains("<p1197>кг</p1197>", Sell(register, Front.Cheque(60m, 0m, weighed, Front.Sale("Чай", 10m, 1, 10m))));
            Assert.Contains("<p1197>шт.</p1197>", Sell(register, Front.Cheque(10m, 0m, Front.Sale("Чай", 10m, 1, 10m))));
            var prepay = Front.Cheque(50m, 0m, weighed);
            prepay.IsPrepay = true;
            Assert.Contains("<p1197>шт.</p1197>", Sell(register, prepay));
        }

        /// <summary>
        /// Transfer type 99 and item category 20 are both refused, each with its own message. The
        /// next good cheque's exchange contains a CancelFD, and the income total counts only that
        /// cheque's 100, so the refused cheques add nothing.
        /// </summary>
        [Fact]
        public void UnknownPaymentWayOrItemTypeIsRefusedAndTheChequeLeftOpenIsCancelledNext()
        {
            var register = Front.Open();
            var unknownWay = Front.Sale("Чай", 100m, 1, 100m);
            unknownWay.TransferType = (ChequeTransferType)99;
            var unknownType = Front.Sale("Чай", 100m, 1, 100m);
            unknownType.ItemCategory = "20";

            Assert.Contains("Неизвестный признак способа расчета",
                Assert.Throws<DeviceException>(() => register.DoCheque(Front.Cheque(100m, 0m, unknownWay), _front)).Message);
            Assert.Contains("Неизвестный признак предмета расчета",
                Assert.Throws<DeviceException>(() => register.DoCheque(Front.Cheque(100m, 0m, unknownType), _front)).Message);
            var log = Sell(register, Front.Cheque(100m, 0m, Front.Sale("Чай", 100m, 1, 100m)));
            Assert.Contains("<CancelFD RC=\"0\"", log);
            Assert.Equal(100m, register.GetCashRegisterData().TotalIncomeSum);
        }

        /// <summary>
        /// The contractor's name and phone go inside p1224, with the phone gaining a leading +
        /// (74950000000 becomes +74950000000). The contractor's TIN follows in p1226, p1222 carries
        /// 5, and the marking code passes into p1162 unchanged as hex.
        /// </summary>
        [Fact]
        public void ContractorAndMarkingCodeGoWithTheItem()
        {
            var sale = Front.Sale("Вино", 1000m, 1, 1000m);
            sale.Contractor = new ChequeSaleContractor { TaxpayerId = "7700000003", Name = "ООО Винодел", PhoneNumber = "74950000000" };
            sale.CommodityCode = "444D" + "00000046A4F1" + "414243313233";
            var log = Sell(Front.Open(), Front.Cheque(1000m, 0m, sale));
            Assert.Contains("<p1224><p1225>ООО Винодел</p1225><p1171>+74950000000</p1171></p1224>" +
                            "<p1226>7700000003</p1226><p1222>5</p1222><p1162>444D00000046A4F1414243313233</p1162>", log);
            Assert.Contains("<CCh RC=\"0\"", log);
        }

        /// <summary>
        /// The document name, number and date go into p1174, and empty p1009 and p1187 elements
        /// close the SCorB. The TaxId 1 entry becomes one item, Коррекция НДС 20% at 100 (10000),
        /// and the AddItem count shows that the other VatSum entry adds no item. The correction
        /// goes as FD 2 on a fresh register.
        /// </summary>
        [Fact]
        public void J14_CorrectionChequeIsMade()
        {
            var register = Front.Open();
            var task = new CorrectionTask
            {
                CashierName = Front.Cashier,
                DocumentName = "Предписание",
                DocumentNumber = "15",
                DocumentDateTime = "2026-12-01",
                CashSum = 100m,
                VatSum =
                {
                    new CashRegisterVatData { TaxId = "1", TaxableSum = 100m },
                    new CashRegisterVatData { TaxId = "", TaxableSum = 50m }
                }
            };
            var log = Front.Log(() => register.DoCorrection(task, _front));
            Assert.Contains("<p1174><p1177>Предписание</p1177><p1179>15</p1179><p1178>2026-12-01</p1178></p1174><p1009 /><p1187 /></SCorB>", log);
            Assert.Contains("<p1030>Коррекция НДС 20%</p1030><p1197>шт.</p1197><p1023>1</p1023><p1079>10000</p1079>", log);
            Assert.Equal(1, Front.Count(log, "<AddItem>"));
            Assert.Contains("<ECorB RC=\"0\" KKTRC=\"0\" FNRC=\"0x0\" FD=\"2\"", log);
        }
        /// <summary>
        /// Using Front.Start and calling DoOpenSession inside the logged block lets the shift
        /// opening be seen in the log. With DoNotPrint, the shift opening and closing carry Print
        /// 0, and the cheque ends with an empty CCh element with no FCh after it. DoCheque still
        /// reports an income of 100.
        /// </summary>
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

        /// <summary>
        /// WithoutPaper runs the cheque with the printer out of paper, and the Answer handler puts
        /// the paper back before answering yes. The popup's document number 2 shows the document
        /// was still made, while FCh comes back with KKTRC 500. The popup reports this and asks
        /// whether to print; after the yes, a Print command succeeds and DoCheque reports Success.
        /// </summary>
        [Fact]
        public void PrinterErrorAfterFiscalizingAsksAndReprintsWhenThePaperIsBack()
        {
            var front = new Front { Answer = message => { Front.PaperBack(); return true; } };
            var register = Front.Open();
            string log = null;
            Front.WithoutPaper(() => log = Front.Log(() =>
                Assert.True(register.DoCheque(Front.Cheque(100m, 0m, Front.Sale("Чай", 50m, 2, 100m)), front).Success)));
            Assert.StartsWith("Нет бумаги в принтере", front.LastPopup);
            Assert.Contains("Фиск. документ №2 оформлен", front.LastPopup);
            Assert.EndsWith("распечатайте чек.\n\nРаспечатать чек?", front.LastPopup);
            Assert.Contains("<FCh RC=\"0\" KKTRC=\"500\"", log);
            Assert.Contains("<Print RC=\"0\" KKTRC=\"0\"", log);
        }
    }
}
