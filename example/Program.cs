// The start: a short program that does the front program's part, which can't be had here.
using System;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.UI;
using ZenneLia.Spark.Plugin;

namespace FrontHost
{
    internal sealed class Program : IViewManager
    {
        public bool ShowYesNoPopup(string title, string message)
        {
            Console.WriteLine($"[{title}] {message} -> no");
            return false;
        }

        private static void Show(string what, CashRegisterResult result) =>
            Console.WriteLine($"=== {what}: shift {result.Session}, revenue {result.TotalIncomeSum}, " +
                              $"document {result.DocumentNumber}, sales {result.SaleCount}, time {result.RegisterTime}");

        private static void Main()
        {
            // The front checks the plug-in's licence when it registers the factory; the stand-in front refuses it.
            new SparkPlugin().Dispose();

            // Behind that check: the front's part with the factory that the plug-in would have registered.
            var front = new Program();
            var factory = new Spark130CashRegisterFactory();
            var register = factory.Create(Guid.NewGuid(), (CashRegisterSettings)factory.DefaultDeviceSettings);
            register.Setup(factory.DefaultDeviceSettings);
            register.Start();
            register.DoOpenSession("Иванова А.", null, front);
            Show("Cheque", register.DoCheque(new ChequeTask
            {
                CashierName = "Иванова А.",
                ResultSum = 399.90m,
                CashPayment = 300m,
                CardPayments = { new ChequeCardPayment { Sum = 99.90m } },
                Sales =
                {
                    new ChequeSale { Name = "Борщ", Price = 150m, Amount = 2, Sum = 300m, IsTaxable = true, Vat = 20, ItemCategory = "1" },
                    new ChequeSale { Name = "Морс", Price = 99.90m, Amount = 1, Sum = 99.90m, ItemCategory = "1" }
                }
            }, front));
            Show("X report", register.DoXReport("Иванова А.", null, front));
            Show("Z report", register.DoZReport("Иванова А.", null, false, front));
            register.Stop();
        }
    }
}
