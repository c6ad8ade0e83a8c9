/*
 * Test helpers that build and drive registers the way the front would. Settings copies the
 * factory's default settings and gives each copy its own service port, and Set changes one of them
 * by name. Start and Open build on those settings, while Sale and Cheque assemble cheque tasks.
 * Log captures console output around an action, which is how tests see the commands sent to the
 * register, and WithoutPaper sets a process environment variable for the length of an action. A
 * Front instance stands in for the front's view manager and user wherever a register call needs
 * them.
 */
using System;
using System.IO;
using System.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Devices;
using Resto.Front.Api.UI;

namespace ZenneLia.Spark.Plugin.Tests
{
    /// <summary>The front's part: makes devices as the front does and answers its dialogs.</summary>
    internal sealed class Front : IViewManager, IUser
    {
        /// <summary>
        /// A new Guid for each instance, so two Front objects never share an Id.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// Cashier name passed to shift calls and set on cheques; shift tests look for it in the
        /// SetCashier command.
        /// </summary>
        public const string Cashier = "Иванова А.";

        /// <summary>
        /// Shared by all calls in the process: each Settings call takes the current value and then
        /// increments it, so the first call gets 30000 and the next 30001.
        /// </summary>
        private static int _nextPort = 30000;

        /// <summary>
        /// Decides the answer to every yes/no popup; by default it answers no to any message, and a
        /// test may replace it.
        /// </summary>
        public Func<string, bool> Answer = message => false;

        /// <summary>
        /// Null until the first popup, then overwritten by each one.
        /// </summary>
        public string LastPopup;

        public bool ShowYesNoPopup(string title, string message)
        {
            // Stored before Answer runs, so the message is kept even if Answer throws.
            LastPopup = message;
            return Answer(message);
        }

        /// <summary>Default settings of the factory, each setting a copy, with a register of its own (a new port).</summary>
        public static CashRegisterSettings Settings()
        {
            var settings = (CashRegisterSettings)new Spark130CashRegisterFactory().DefaultDeviceSettings;
            // Each setting is replaced by a shallow clone, so a Value later changed through Set
            // lands on this list's copy rather than on an object another settings list may hold.
            settings.Settings = settings.Settings.Select(Copy).ToList();
            return Set(settings, nameof(Spark130Settings.SparkServicePort), _nextPort++);
        }

        public static CashRegisterSettings Set(CashRegisterSettings settings, string name, object value)
        {
            // The name must match exactly; First throws InvalidOperationException when no setting
            // has it.
            var setting = settings.Settings.First(s => s.Name == name);
            // Setting types differ, so Value is reached through reflection, and Convert.ChangeType
            // turns the argument into that property's type, throwing if it cannot.
            var property = setting.GetType().GetProperty("Value");
            property.SetValue(setting, Convert.ChangeType(value, property.PropertyType));
            // The same object is returned, so calls nest as in
            // Front.Open(Front.Set(Front.Settings(), name, value)).
            return settings;
        }

        public static ICashRegister Start(CashRegisterSettings settings = null)
        {
            // With no settings a fresh default copy with the next port is used.
            var register = new Spark130CashRegisterFactory().Create(Guid.NewGuid(), settings ?? Settings());
            register.Start();
            return register;
        }

        public static ChequeSale Sale(string name, decimal price, decimal amount, decimal sum) =>
            new ChequeSale { Name = name, Price = price, Amount = amount, Sum = sum, ItemCategory = "1" };

        public static ChequeTask Cheque(decimal cash, decimal card, params ChequeSale[] sales)
        {
            // ResultSum is the two payments added: 300 cash and 0 card give 300.
            var task = new ChequeTask { CashierName = Cashier, CashPayment = cash, ResultSum = cash + card };
            task.Sales.AddRange(sales);
            // A card payment is added only when card is nonzero, so a cash-only cheque has no card
            // payment.
            if (card != 0) task.CardPayments.Add(new ChequeCardPayment { Sum = card });
            return task;
        }

        /// <summary>A started register with an open shift.</summary>
        public static ICashRegister Open(CashRegisterSettings settings = null)
        {
            var register = Start(settings);
            register.DoOpenSession(Cashier, null, new Front());
            return register;
        }

        /// <summary>Runs the action and returns what was logged meanwhile.</summary>
        public static string Log(Action action)
        {
            var log = new StringWriter();
            var console = Console.Out;
            // The finally block restores the old writer even when the action throws, and the
            // exception still reaches the caller.
            Console.SetOut(log);
            try { action(); }
            finally { Console.SetOut(console); }
            return log.ToString();
        }

        /// <summary>Runs the action while the register's printer has no paper.</summary>
        public static void WithoutPaper(Action action)
        {
            // The variable is process-wide, so it is set for anything running during the action,
            // not for one register alone.
            Environment.SetEnvironmentVariable("SPARKLIB_NO_PAPER", "1");
            try { action(); }
            finally { PaperBack(); }
        }

        /// <summary>
        /// Setting the variable to null removes it.
        /// </summary>
        public static void PaperBack() => Environment.SetEnvironmentVariable("SPARKLIB_NO_PAPER", null);

        /// <summary>
        /// Splitting on the text gives one piece more than the number of non-overlapping matches:
        /// "ab ab" split on "ab" gives three pieces, so the count is 2.
        /// </summary>
        public static int Count(string log, string text) => log.Split(new[] { text }, StringSplitOptions.None).Length - 1;

        /// <summary>
        /// MemberwiseClone is protected on object, so it is invoked through reflection; the clone
        /// is shallow and shares any referenced objects.
        /// </summary>
        private static DeviceSetting Copy(DeviceSetting setting) =>
            (DeviceSetting)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(setting, null);
    }

    internal sealed class Product : IProduct
    {
        public Guid Id { get; } = Guid.NewGuid();

        public string MeasuringUnitName { get; set; }
    }
}
