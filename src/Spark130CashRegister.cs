/*
 * Drives a СПАРК-130-Ф fiscal register for the Resto front API by turning each ICashRegister call
 * into a sequence of ISparkService commands. Start must run first: it builds the _spark service
 * from the current settings, and every later method goes through that shared field. DoCheque and
 * DoCorrection both follow the same order: cancel any open document, set the cashier, open the
 * document, add items, send payments, then close. Most methods log through LogInfo and
 * LogException, wrap device errors in DeviceException, and report register counters through
 * GetCashRegisterData. PrintTextInternal turns tagged text lines into document text, barcodes, QR
 * codes and drawer pulses, for both non-fiscal documents and text inside cheques.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ZenneLia.Spark.Plugin.Enums;
using ZenneLia.Spark.Plugin.Exceptions.SparkService;
using ZenneLia.Spark.Plugin.Extensions;
using ZenneLia.Spark.Plugin.SparkCommands;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;
using CashRegisterStatus = Resto.Front.Api.Data.Device.Results.CashRegisterStatus;

namespace ZenneLia.Spark.Plugin
{
    /// <summary>
    /// Inherits MarshalByRefObject so the host can call it across application-domain boundaries.
    /// The mutable fields below (_spark, _state, _stateComment, _cashRegisterSettings) are not
    /// locked, so concurrent calls share them as they are.
    /// </summary>
    internal sealed class Spark130CashRegister: MarshalByRefObject, ICashRegister
    {
        const string DeviceFriendlyName = "СПАРК-130-Ф";

        /// <summary>
        /// Replaced as a whole by Setup. Both Settings and GetDeviceInfo read this field.
        /// </summary>
        CashRegisterSettings _cashRegisterSettings;

        /// <summary>
        /// Built again on every read from the current _cashRegisterSettings, so after Setup swaps
        /// the field the next read already sees the new values.
        /// </summary>
        Spark130Settings Settings { get { return new Spark130Settings(_cashRegisterSettings); } }

        /// <summary>
        /// True when DoNotPrint is unset or has any value other than true. When false, fiscal
        /// documents are still created, but FCh, Print and PrintTextInternal output are skipped,
        /// and reports are requested without printing.
        /// </summary>
        bool MustPrint { get { return Settings.DoNotPrint?.Value != true; } }

        /// <summary>
        /// Starts as Disabled. Start and Stop change it, and GetDeviceInfo reports it together with
        /// _stateComment.
        /// </summary>
        State _state = State.Disabled;

        /// <summary>
        /// Null until Start runs, so any command method called before Start throws when it
        /// dereferences this field.
        /// </summary>
        ISparkService _spark;

        string _stateComment;

        /// <summary>
        /// Under .NET remoting, returning null gives the proxy an unlimited lease, so the object is
        /// not collected while the host still holds a reference to it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public Spark130CashRegister(Guid deviceId, CashRegisterSettings cashRegisterSettings)
        {
            DeviceId = deviceId;
            _cashRegisterSettings = cashRegisterSettings;
        }

        public Guid DeviceId { private set; get; }

        public string DeviceName { get { return DeviceFriendlyName; } }

        public DeviceInfo GetDeviceInfo()
        {
            // printDevice is true by default anyway, so the device prefix is written whichever way
            // this is passed.
            LogInfo(printDevice: true);
            return new DeviceInfo
            {
                State = _state,
                Comment = _stateComment,
                Settings = _cashRegisterSettings
            };
        }

        /// <summary>
        /// Unset port and response-length settings become 0. The chosen service is initialized, and
        /// a GetDt call then confirms the device answers before the state turns to WorksCorrect.
        /// </summary>
        public void Start()
        {
            LogInfo("Spark Device Start");
            int sparkPort = (int) (Settings.SparkServicePort?.Value ?? 0);
            int sparkResponseLength = (int) (Settings.SparkLibResponseLength?.Value ?? 0);
            // UseDummySparkService picks SparkDummyService, which does not receive the response
            // length. Otherwise SparkService gets both the port and the response length.
            if (Settings.UseDummySparkService?.Value ?? false) _spark = new SparkDummyService(sparkPort, new SparkProvider());
            else _spark = new SparkService(sparkPort, sparkResponseLength, new SparkProvider());
            try
            {
                _spark.Initialize();
                var result = _spark.GetDt();
                LogInfo("Device was started. Device time: " + result.Dt, true);
                _state = State.WorksCorrect;
                _stateComment = "Работает";
            }
            catch (Exception ex)
            {
                // On any failure the state becomes Disabled with the exception text as its
                // comment. The error is then rethrown as DeviceRegistrationException, so the host
                // sees registration as failed.
                _state = State.Disabled;
                _stateComment = ex.Message;
                PluginContext.Log.Error($"Device: '{DeviceName} ({DeviceId})' wasn't started", ex);
                LogException(ex);
                throw new DeviceRegistrationException(ex.Message);
            }
        }

        public void Stop()
        {
            LogInfo("Device was stopped.");
            _state = State.Disabled;
            _stateComment = "Остановлен";
        }

        public void Setup(DeviceSettings newSettings)
        {
            // The cast requires the host to pass CashRegisterSettings; a different DeviceSettings
            // type throws InvalidCastException. Only the stored settings change, and _spark keeps
            // the port it got in Start until Start runs again.
            _cashRegisterSettings = (CashRegisterSettings)newSettings ?? throw new ArgumentNullException(nameof(newSettings));

            LogInfo("Was setup");
        }

        public void RemoveDevice()
        {
            LogInfo("Was removed");
        }

        /// <summary>
        /// The flow has two phases. First the whole fiscal document is built and closed, and CCh
        /// yields the document number fd; any error there becomes one DeviceException. Then it is
        /// printed, with a retry dialog. A print failure after closing does not undo the fiscal
        /// record, so that phase returns a failed result instead of throwing.
        /// </summary>
        public CashRegisterResult DoCheque(ChequeTask chequeTask, IViewManager viewManager)
        {
            LogInfo($"DoCheque ChequeTask: {chequeTask}");
            if (chequeTask.Sales != null && chequeTask.Sales.Count > 0)
            {
                var salesText = string.Join(", ", chequeTask.Sales);
                LogInfo($"sales = ( {salesText} ); ");
            }
            // Cancellation cheques are refused before any command reaches the register.
            if (chequeTask.IsCancellation) { throw new DeviceException("Чек аннулирования не поддерживается"); }

            // The register's rounding mode is changed only when it differs from what this cheque
            // needs, which avoids a Setup call on most cheques.
            RParamCheckResult checkParams = _spark.RParamCheck();
            if (chequeTask.RoundSum.HasValue && chequeTask.RoundSum != 0)
            {
                // Округление копеек
                if (chequeTask.RoundSum != chequeTask.ResultSum % 1) throw new DeviceException("Частичное округление копеек не поддерживается");
                if (checkParams.Round != RoundingType.RoundToRub) _spark.Setup(RoundingType.RoundToRub);
            }
            else
            {
                if (checkParams.Round != RoundingType.NoRounding) _spark.Setup(RoundingType.NoRounding);
            }

            uint fd;
            try
            {
                // Any document left open, for example by an earlier failed call, is cancelled
                // first, because the register would otherwise refuse to start a new one.
                if (_spark.GetDocStat().DStat == DocumentStatus.Open) _spark.CancelFD();

                _spark.SetCashier(chequeTask.CashierName, chequeTask.CashierTaxpayerId);

                // Refunds use operation type 2 and sales use 1. TaxationSystem is passed as its
                // raw enum value.
                var opType = chequeTask.IsRefund ? 2 : 1;
                var tsType = (uint)chequeTask.TaxationSystem;
                SChCommand sChCommand = new SChCommand((uint)opType, tsType, 1);

                // The register's own registration parameters are read so that P1009 and P1187 are
                // taken from the task only when the register has no value stored for them.
                var fnParams = _spark.RParamReg();

                if (!string.IsNullOrEmpty(chequeTask.OfdPhoneNumber)) sChCommand.P1008 = chequeTask.OfdPhoneNumber;
                // Both the phone and the email are written to P1008, so when a task has both, the
                // email set here is the one sent.
                if (!string.IsNullOrEmpty(chequeTask.OfdEmail)) sChCommand.P1008 = chequeTask.OfdEmail;
                if (string.IsNullOrEmpty(fnParams.P1009)) sChCommand.P1009 = chequeTask.SettlementAddress;
                if (string.IsNullOrEmpty(fnParams.P1187)) sChCommand.P1187 = chequeTask.SettlementPlace;
                if (!string.IsNullOrEmpty(chequeTask.CustomerName)) sChCommand.P1227 = chequeTask.CustomerName;
                if (!string.IsNullOrEmpty(chequeTask.CustomerTin)) sChCommand.P1228 = chequeTask.CustomerTin;

                _spark.SCh(sChCommand);

                // The fiscal flag makes PrintTextInternal add the lines to the cheque already
                // opened by SCh, without opening or closing a non-fiscal document.
                if (!string.IsNullOrEmpty(chequeTask.TextBeforeCheque)) PrintTextInternal(chequeTask.TextBeforeCheque, true);
                if (Settings.PrintOrderNumber != null && Settings.PrintOrderNumber.Value)
                    _spark.AddTXT($"Заказ: {chequeTask.OrderNumber}", "0000");
                if (Settings.PrintTableNumber != null && Settings.PrintTableNumber.Value)
                    _spark.AddTXT($"Стол: {chequeTask.TableNumber}", "0000");

                // Order and table lines, like the text before the cheque, are added between SCh
                // and OCh. Items are added only after OCh.
                _spark.OCh();
                if (chequeTask.Sales != null)
                    foreach (var sale in chequeTask.Sales)
                    {
                        // Price is rounded to kopecks and quantity to three decimals, each half
                        // away from zero, before their product is compared with the sale's sum.
                        decimal price = decimal.Round(sale.Price ?? 0, 2, MidpointRounding.AwayFromZero);
                        decimal quantity = decimal.Round(sale.Amount ?? 0, 3, MidpointRounding.AwayFromZero);
                        decimal r = Math.Round(price * quantity, 2, MidpointRounding.AwayFromZero);

                        // When price × quantity misses Sum, the code first tries a unit price of
                        // Sum/Amount. For example, price 10.00, amount 0.5, sum 5.50 gives
                        // calcPrice 11.00, which reproduces 5.50 and replaces the price. For price
                        // 33.33, amount 3, sum 100.00, calcPrice 33.33 still gives 99.99, so the
                        // line becomes quantity 1 at 100.00.
                        if (r != sale.Sum)
                        {
                            LogInfo("DoCheque AddItem Calculate Real Price");
                            var calcPrice = decimal.Round((sale.Sum ?? 0) / (sale.Amount ?? 0), 2, MidpointRounding.AwayFromZero);
                            var calc = Math.Round(calcPrice * quantity, 2, MidpointRounding.AwayFromZero);
                            if (calc == sale.Sum) price = calcPrice;
                            else
                            {
                                quantity = 1;
                                price = decimal.Round(sale.Sum ?? 0, 2, MidpointRounding.AwayFromZero);
                            }

                            LogInfo($"DoCheque AddItem Calculated Price:{calcPrice}, Quantity:{quantity}");
                        }

                        var sparkPrice = ToPennies(price);
                        // The sum sent is always the sale's own Sum, not the recomputed one, so
                        // the register's item total matches the order. This dereferences Sum.Value
                        // and throws if Sum is null.
                        var sparkSum = ToPennies(sale.Sum.Value);

                        LogInfo($"Sale [{sale.Name}]: p1079 = {sparkPrice}, p1043 = {sparkSum}, " +
                                $"GtinCode = {sale.GtinCode}, CommodityCode = {sale.CommodityCode}");

                        // Resolves the register tax id from the sale's TaxId, or from the
                        // settings' tax items by rate when TaxId is blank.
                        var vatTag = (uint)GetVatId(sale);

                        // Prepay cheques always use "шт.". Other cheques use the product's
                        // measuring unit and fall back to "шт." when the product or its unit name
                        // is missing.
                        string mu = chequeTask.IsPrepay? "шт." : PluginContext.Operations.GetProductById(sale.ProductId)?.MeasuringUnitName ?? "шт.";
                        // The extension methods return null for values they do not map, and the
                        // cheque then stops with a DeviceException, which the catch below wraps
                        // again.
                        uint? transferType = sale.TransferType.MapTransferTypeToRegister();
                        if (transferType == null)
                        {
                            throw new DeviceException($"Неизвестный признак способа расчета: [{sale.TransferType}]");
                        }

                        uint? itemCategory = sale.ItemCategory.MapItemCategoryToRegister();
                        if (itemCategory == null)
                        {
                            throw new DeviceException("Неизвестный признак предмета расчета: [" + sale.ItemCategory + "]");
                        }

                        AddItemCommand addItemCommand = new AddItemCommand(sale.Name, mu, quantity, sparkPrice, sparkSum, vatTag)
                        {
                            P1212 = itemCategory.Value,
                            P1214 = transferType.Value
                        };
                        // Contractor data is added only when a contractor is set. The name and
                        // phone block is added when at least one of the two is present.
                        if (sale.Contractor != null)
                        {
                            addItemCommand.P1226 = sale.Contractor.TaxpayerId;
                            addItemCommand.P1222 = "5"; // Dummy: Другой  оказывающий услуги

                            if (!string.IsNullOrEmpty(sale.Contractor.Name) || !string.IsNullOrEmpty(sale.Contractor.PhoneNumber))
                            {
                                // A phone without a leading "+" gets one: "123" becomes "+123".
                                // Null, empty and already-prefixed values pass through unchanged.
                                var phone = string.IsNullOrEmpty(sale.Contractor.PhoneNumber) || sale.Contractor.PhoneNumber.StartsWith("+") ? sale.Contractor.PhoneNumber : sale.Contractor.PhoneNumber.Insert(0, "+");
                                addItemCommand.SetContractor(sale.Contractor.Name, phone);
                            }
                        }
                        // The commodity code is split by position: 4 characters of marking type,
                        // 12 hexadecimal characters of GTIN (for example "00000000000A" parses to
                        // 10), and the rest for Utils.ConvertHex. Codes shorter than 16 characters
                        // throw in Substring, and non-hex GTIN text throws in Convert.ToInt64;
                        // both are caught and reported as a document error.
                        if (!string.IsNullOrEmpty(sale.CommodityCode))
                        {
                            LogInfo("DoCheque Parsing CommodityCode from: " + sale.CommodityCode);
                            var markingTypeCode = sale.CommodityCode.Substring(0, 4);
                            var gtinCode = Convert.ToInt64(sale.CommodityCode.Substring(4, 12), 16);
                            var commodityCode = Utils.ConvertHex(sale.CommodityCode.Substring(16));

                            LogInfo($"DoCheque Create1162TagValue markingTypeCode:{markingTypeCode}, gtinCode:{gtinCode}, commodityCode:{commodityCode}");

                            addItemCommand.P1162 = Utils.Create1162TagValue(markingTypeCode, gtinCode, commodityCode);
                        }

                        _spark.AddItem(addItemCommand);

                        // Discounts and increases go only as informational text after the item.
                        // The item's price and sum already carry their effect.
                        if (sale.DiscountSum != 0)
                            _spark.AddTXT($"Скидка {sale.DiscountSum}", "0000");
                        if (sale.IncreaseSum != 0)
                            _spark.AddTXT($"Надбавка {sale.IncreaseSum}", "0000");
                    }

                var cashSum = chequeTask.CashPayment;
                decimal cardSum = 0;
                // Card payments are summed into one non-cash amount. The ECh command has no
                // separate entries per card.
                if (chequeTask.CardPayments.Count > 0)
                {
                    cardSum = chequeTask.CardPayments.Sum(p => p.Sum);
                }
                // Every amount passes through ToPennies. A negative value there throws
                // OverflowException from the decimal-to-uint conversion, and that becomes a
                // document error.
                var eChCommand = new EChCommand(ToPennies(cashSum), ToPennies(cardSum), "")
                {
                    P1215 = ToPennies(chequeTask.PrepaymentSum),
                    P1216 = ToPennies(chequeTask.CreditSum),
                    P1217 = ToPennies(chequeTask.ConsiderationSum)
                };

                _spark.ECh(eChCommand);

                if (!string.IsNullOrEmpty(chequeTask.TextAfterCheque))
                    PrintTextInternal(chequeTask.TextAfterCheque, true);

                fd = _spark.CCh().Fd;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException("Ошибка оформления фиск. документа: " + ex.Message);
            }

            // isFdPrinting switches later attempts from FCh to Print. It is set only when the
            // failure is a KktRcErrorException with Kktrc between 500 and 600 inclusive.
            var retry = true;
            var isFdPrinting = false;
            if (MustPrint)
                while (retry)
                {
                    try
                    {
                        // Electronic-only cheques skip printing completely, and the loop ends
                        // after one pass.
                        if (!chequeTask.IsOfdElectronicChequeOnly)
                        {
                            if (isFdPrinting)
                            {
                                _spark.Print();
                                retry = false;
                            }
                            else
                            {
                                _spark.FCh();
                                retry = false;
                            }
                        }
                        else retry = false;
                    }
                    catch (Exception ex)
                    {
                        LogException(ex);

                        if (ex is KktRcErrorException kktErrorException
                            && kktErrorException.Kktrc >= 500
                            && kktErrorException.Kktrc <= 600)
                        {
                            isFdPrinting = true;
                        }
                        string message = $"{ex.Message}\n\n" +
                                         $"Фиск. документ №{fd} оформлен и сохранен в ФН.\n" +
                                         $"Устраните проблему и снова распечатайте чек.";

                        // The failure result is built from fresh register data first, so a
                        // declined retry still returns current counters, with Success false and
                        // the message telling the operator the document is stored.
                        var res = GetCashRegisterData();
                        res.Success = false;
                        res.Message = message;

                        // Answering yes loops to try printing again. Answering no returns the
                        // failure result without throwing.
                        retry = viewManager.ShowYesNoPopup("Ошибка печати ФД", message + "\n\nРаспечатать чек?");
                        if (!retry) return res;
                    }
                }
            LogInfo("DoCheque Ok");
            return GetCashRegisterData();
        }

        private int GetVatId(ChequeSale sale)
        {
            // A null Vat counts as rate 0 in the settings lookup.
            return GetVatId(sale.TaxId, sale.Vat ?? 0, sale.IsTaxable);
        }

        private int GetVatId(CashRegisterVatData taskVatData)
        {
            return GetVatId(taskVatData.TaxId, taskVatData.TaxPercent, taskVatData.IsTaxable);
        }

        /// <summary>
        /// A non-blank vatId must parse as an integer and is returned as it is. A blank vatId is
        /// looked up in FiscalRegisterTaxItems: the first item with the same IsTaxable flag, whose
        /// rate must also match only when taxable. For example, taxable at 20 picks the first
        /// taxable item with TaxPercent 20, while any non-taxable item matches a non-taxable sale.
        /// </summary>
        private int GetVatId(string vatId, decimal vatPercent, bool isTaxable)
        {
            int itemId;
            if (string.IsNullOrWhiteSpace(vatId))
            {
                var vatFromSettings = _cashRegisterSettings.FiscalRegisterTaxItems.FirstOrDefault(
                    vatData => vatData.IsTaxable == isTaxable && (!isTaxable || vatData.TaxPercent == vatPercent));
                // The settings TaxId goes through int.Parse, so a non-numeric value there throws
                // FormatException instead of the DeviceException below.
                if (vatFromSettings != null) return int.Parse(vatFromSettings.TaxId);
                LogInfo($"Не найден налог с процентной ставкой: {vatPercent},taxable:{isTaxable}");
                throw new DeviceException("Не найден налог");
            }

            if (int.TryParse(vatId, out itemId)) return itemId;
            LogInfo("Неверный налог со значением: " + vatId);
            throw new DeviceException("Налог не найден");
        }

        /// <summary>
        /// Shift number and document number come from the current state, but the sales total and
        /// the count of sales cheques come from GetShStat(1). The no-sale sum is always reported as
        /// null.
        /// </summary>
        public CashRegisterResult GetCashRegisterData()
        {
            LogInfo();
            try
            {
                var shState = _spark.GetShStat(0);
                var prevShState = _spark.GetShStat(1);
                var docStat = _spark.GetDocStat();
                var fnParameters = _spark.RParamReg();
                var st = _spark.GetDt();

                decimal? noSaleSum = null;

                var income = prevShState.Income?.Total?.Gt;
                // Totals arrive in kopecks and stay null when the register gives no income total.
                // For example, income 1234500 and refund 34500 give 12345.00 − 345.00 = 12000.00.
                decimal? totalSum = FromPennies(income);
                var refund = prevShState.Refund;

                if (refund?.Total?.Gt != null)
                {
                    var refundSum = FromPennies(prevShState.Refund?.Total?.Gt);
                    totalSum -= refundSum;
                }

                int shiftNumber = (int) shState.Shift;
                var serialNumber = fnParameters.P1013;
                var countSaleChecks = (int?) prevShState.Income?.Count;
                var documentNumber = (int)docStat.N;
                var documentDateTime = st.Dt;
                return new CashRegisterResult(noSaleSum, totalSum, shiftNumber, serialNumber, documentNumber,
                    countSaleChecks, null, documentDateTime);
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }
        }

        /// <summary>
        /// printEklzReport is only logged.
        /// </summary>
        public CashRegisterResult DoZReport(string cashierName, string cashierTaxpayerId, bool printEklzReport, IViewManager viewManager)
        {
            LogInfo($"DoZReport cashierName: [{cashierName}], cashierTaxpayerId: [{cashierTaxpayerId}], " +
                    $"printEklzReport: [{printEklzReport}]");
            try
            {
                _spark.SetCashier(cashierName, cashierTaxpayerId);
                var st = _spark.GetShStat(0);

                // An open or exceeded shift is closed, printing the report only when MustPrint
                // allows. With no open shift, a nonzero Previous in the printer status makes the
                // register print again through Print.
                if ((ShStatState)st.State == ShStatState.ShiftIsOpen || (ShStatState)st.State == ShStatState.ShiftExceeded) _spark.CloseShift(MustPrint);
                else if (_spark.GetPrnSt().Previous != 0) _spark.Print();
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }
            LogInfo("DoZReport Ok");
            return GetCashRegisterData();
        }

        /// <summary>
        /// Only the requested fields are filled. Each one issues its own device calls, so asking
        /// for several OFD fields calls RParamReg once per field even though one call fills all
        /// three. A null collection returns an empty status without touching the device.
        /// </summary>
        public CashRegisterStatus GetCashRegisterStatus(
            IReadOnlyCollection<CashRegisterStatusField> statusFields)
        {
            LogInfo("GetCashRegisterStatus");
            var fields = string.Empty;
            if (statusFields != null && statusFields.Count > 0)
            {
                fields = string.Join(", ", statusFields);
                fields = "statusFields: [" + fields + "]";
            }
            LogInfo(fields);
            try
            {
                var result = new CashRegisterStatus();
                if (statusFields == null) return result;
                foreach (var field in statusFields)
                {
                    if (field == CashRegisterStatusField.ErrorCode) result.ErrorCode = _spark.LastKktrc;
                    if (field == CashRegisterStatusField.FnResponseCode) result.FnResponseCode = _spark.LastRc;
                    if (field == CashRegisterStatusField.RegisterDateTime)
                    {
                        // If the device time string does not parse, TryParse leaves dt at
                        // DateTime.MinValue, and that value is reported.
                        DateTime.TryParse(_spark.GetDt().Dt, out var dt);
                        result.RegisterDateTime = dt;
                    }

                    if (field == CashRegisterStatusField.SessionStatus)
                    {
                        var st = _spark.GetShStat(0);
                        // ShiftExceeded is reported as 2. Every other state is passed on as its
                        // raw numeric value.
                        result.SessionStatus = (ShStatState)st.State == ShStatState.ShiftExceeded ? 2 : (int) st.State;
                    }

                    if (field == CashRegisterStatusField.OfdOrgName || field == CashRegisterStatusField.OfdSalesAddress || field == CashRegisterStatusField.OfdKkmRegistrationNumber)
                    {
                        var fnParams = _spark.RParamReg();
                        result.OfdOrgName = fnParams.P1046;
                        result.OfdSalesAddress = fnParams.P1009;
                        result.OfdKkmRegistrationNumber = fnParams.P1037;
                    }

                    if (field == CashRegisterStatusField.OfdBufferedDocuments || field == CashRegisterStatusField.IsOfdConnected)
                    {
                        var stOfd = _spark.GetOFDSt();
                        result.OfdBufferedDocuments = (int) stOfd.Count;
                        result.IsOfdConnected = stOfd.OFDSt != 0;
                    }

                    // The fiscal storage counts as present unless GetFNSt throws RcErrorException
                    // with Rc 11. Other exceptions reach the outer catch and fail the whole status
                    // call.
                    if (field == CashRegisterStatusField.FiscalStorage)
                    {
                        result.FiscalStorage = true;
                        try
                        {
                            _spark.GetFNSt();
                        }
                        catch (RcErrorException ex) when (ex.Rc == 11)
                        {
                            result.FiscalStorage = false;
                            LogInfo("CashRegisterStatusField.FiscalStorage: [" + ex.Message + "]");
                        }
                    }

                    if (field == CashRegisterStatusField.OfdDocumentNumber)
                    {
                        var st = _spark.GetFNSt();
                        result.OfdDocumentNumber = st.Fdn.ToString();
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }

        }

        /// <summary>
        /// CRep gets MustPrint, so the X report is requested without printing when printing is
        /// turned off.
        /// </summary>
        public CashRegisterResult DoXReport(string cashierName, string cashierTaxpayerId, IViewManager viewManager)
        {
            LogInfo("DoXReport cashierName: [" + cashierName + "], " +
                    "cashierTaxpayerId: [" + cashierTaxpayerId + "]");
            try
            {
                _spark.SetCashier(cashierName, cashierTaxpayerId);
                _spark.CRep(MustPrint);
                LogInfo("DoXReport Ok");
                return GetCashRegisterData();
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }
        }

        public void PrintText(string text)
        {
            PrintTextInternal(text, false);
        }

        /// <summary>
        /// Handles both standalone text (isFiscal false), which goes into separate non-fiscal
        /// documents that need an open shift, and text inside an already-open cheque (isFiscal
        /// true), where open and close do nothing. Each line is checked in a fixed order: skip, f0,
        /// f1, f2, barcode, QR code, pulse, page cut, and plain text last.
        /// </summary>
        private void PrintTextInternal(string text, bool isFiscal)
        {
            LogInfo("PrintText text: " + text);
            var style = "0000";
            // isOpened starts true in fiscal mode, and both closures also return early when
            // isFiscal is set, so no SNonFD or ENonFD is ever sent inside a cheque.
            var isOpened = isFiscal;
            // Opens a non-fiscal document lazily, right before the first printable line. Drawer
            // and cut lines therefore never create an empty document.
            Action openDocument = () =>
            {
                if (isOpened || isFiscal) return;
                _spark.SNonFD(0);
                isOpened = true;
            };
            Action closeDocument = () =>
            {
                if (!isOpened || isFiscal) return;
                _spark.ENonFD();
                isOpened = false;
            };

            try
            {
                if (!isFiscal)
                {
                    // Откатываем документ если он был не закрыт.
                    var docStat = _spark.GetDocStat();
                    if (docStat.DStat == DocumentStatus.Open) _spark.CancelFD();
                }

                // With printing turned off, the method stops after the cleanup above, without any
                // shift check or output.
                if (!MustPrint) return;
                List<string> skipPatterns = new List<string> { @"^<bell", @"^<logo" };
                string[] lines = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                // Split always returns at least one element, so this check runs for every
                // standalone call, even one with empty text.
                if (!isFiscal && lines.Length > 0 && (ShStatState)_spark.GetShStat(0).State != ShStatState.ShiftIsOpen)
                    throw new DeviceException("Не открыта смена");

                foreach (var line in lines)
                {
                    var shouldSkip = false;
                    foreach (var pattern in skipPatterns)
                        if (Regex.Match(line, pattern).Success)
                        {
                            shouldSkip = true;
                            LogInfo("Skip line: [" + line + "]", false);
                        }

                    if (shouldSkip) continue;
                    string pattern2 = @"^<f0/>(?<Line>.*)$";
                    var matchF0 = Regex.Match(line, pattern2);
                    if (matchF0.Success)
                    {
                        // The style chosen by an f0, f1 or f2 line stays in effect for the plain
                        // lines that follow, until another styled line changes it.
                        style = "0000";
                        LogInfo("Print f0 line: [" + matchF0.Groups["Line"].Value + "], " +
                                "Style: " + style, false);
                        openDocument();
                        _spark.AddTXT(matchF0.Groups["Line"].Value, style);
                    }
                    else
                    {
                        pattern2 = @"^<f1/>(?<Line>.*)$";
                        var matchF1 = Regex.Match(line, pattern2);
                        if (matchF1.Success)
                        {
                            // An f1 line containing OPENCD opens the cash drawer instead of being
                            // printed.
                            if (matchF1.Groups["Line"].Value.Contains("OPENCD"))
                            {
                                LogInfo("Open drawer (Emulation).", false);
                                _spark.OpenCdrw();
                            }
                            else
                            {
                                style = "2000";
                                LogInfo("Print f1 line: [" + matchF1.Groups["Line"].Value + "], " +
                                        "Style: " + style, false);
                                openDocument();
                                _spark.AddTXT(matchF1.Groups["Line"].Value, style);
                            }
                        }
                        else
                        {
                            pattern2 = @"^<f2/>(?<Line>.*)$";
                            var matchF2 = Regex.Match(line, pattern2);
                            if (matchF2.Success)
                            {
                                style = "2100";
                                LogInfo("Print f2 line: [" + matchF2.Groups["Line"].Value + "], " +
                                        "Style: " + style, false);
                                openDocument();
                                _spark.AddTXT(matchF2.Groups["Line"].Value, style);
                            }
                            else
                            {
                                pattern2 = @"^<barcode>(?<Data>.*)</barcode>$";
                                var matchBarcode = Regex.Match(line, pattern2);
                                if (matchBarcode.Success)
                                {
                                    var barcodeData = matchBarcode.Groups["Data"].Value;
                                    LogInfo("Barcode data: [" + barcodeData + "]", false);
                                    openDocument();
                                    // Only the text between the barcode tags is used, and it is
                                    // sent as EAN-13 with fixed arguments.
                                    _spark.AddEAN13(barcodeData, 50);
                                }
                                else
                                {
                                    // The size and correction attributes must be present for the
                                    // line to match, but their values are ignored: AddQR always
                                    // gets the same fixed arguments.
                                    pattern2 = @"^<qrcode size=""(?<Size>.*)"" correction=""(?<Corr>.*)"">" +
                                               @"(?<Data>.*)</qrcode>";
                                    var matchQr = Regex.Match(line, pattern2);
                                    if (matchQr.Success)
                                    {
                                        var qrData = matchQr.Groups["Data"].Value;
                                        LogInfo("QR code data: [" + qrData + "]", false);
                                        openDocument();
                                        _spark.AddQR(qrData, 100, 3);
                                    }
                                    else
                                    {
                                        pattern2 = @"^<pulse";
                                        var matchPulse = Regex.Match(line, pattern2);
                                        if (matchPulse.Success)
                                        {
                                            LogInfo("Open drawer.", false);
                                            _spark.OpenCdrw();
                                        }
                                        else
                                        {
                                            pattern2 = @"^<pagecut";
                                            var matchPageCut = Regex.Match(line, pattern2);
                                            if (matchPageCut.Success)
                                            {
                                                // A cut closes the current non-fiscal document, so
                                                // the next printable line starts a new one. Inside a
                                                // cheque the cut does nothing.
                                                if (!isFiscal)
                                                {
                                                    LogInfo("Cut paper.", false);
                                                    closeDocument();
                                                }
                                            }
                                            else
                                            {
                                                LogInfo("Print simple line: [" + line + "], Style: $" + style, false);
                                                openDocument();
                                                _spark.AddTXT(line, style);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Closes the document left open after the last cut. closeDocument does nothing
                // when nothing is open.
                if (lines.Length > 0 && !isFiscal)
                {
                    closeDocument();
                    LogInfo("Text printed.", true);
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }
            LogInfo("PrintText Ok");
        }

        /// <summary>
        /// An open or exceeded shift is left unchanged and counts as success.
        /// PrintReportOnOpenShift is read through .Value without a null check, and the report
        /// prints only when MustPrint also allows it.
        /// </summary>
        public void DoOpenSession(string cashierName, string cashierTaxpayerId, IViewManager viewManager)
        {
            LogInfo("DoOpenSession cashierName: [" + cashierName + "], cashierTaxpayerId: [" + cashierTaxpayerId + "]");
            try
            {
                var st = _spark.GetShStat(0);
                if ((ShStatState)st.State == ShStatState.ShiftIsOpen || (ShStatState)st.State == ShStatState.ShiftExceeded) return;
                _spark.SetCashier(cashierName, cashierTaxpayerId);
                var printReport = Settings.PrintReportOnOpenShift.Value;
                _spark.OpenShift(printReport && MustPrint);
                LogInfo("Session opened.");
            }
            catch (RcErrorException rcEx)
            {
                LogException(rcEx);
                // An RcErrorException with Rc 20 is logged and then treated as success. Every
                // other return code becomes a DeviceException.
                if (rcEx.Rc != 20)
                    throw new DeviceException(rcEx.Message);
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }
            LogInfo("DoOpenSession Ok");
        }

        /// <summary>
        /// Makes no register call for the cash movement. The method only logs and returns the
        /// current counters.
        /// </summary>
        public CashRegisterResult DoPayIn(decimal sum, IUser cashier, IViewManager viewManager)
        {
            LogInfo($"DoPayIn not supported; sum: [{sum}], cashierId: [{cashier?.Id}]");
            return GetCashRegisterData();
        }

        public CashRegisterResult DoPayOut(decimal sum, IUser cashier, IViewManager viewManager)
        {
            LogInfo($"DoPayOut not supported; sum: [{sum}], cashierId: [{cashier.Id}]");
            return GetCashRegisterData();
        }

        public void OpenDrawer(string cashierName, string cashierTaxpayerId, IViewManager viewManager)
        {
            LogInfo("OpenDrawer");
            try
            {
                _spark.SetCashier(cashierName, cashierTaxpayerId);
                _spark.OpenCdrw();
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }
            LogInfo("OpenDrawer Ok");
        }

        public bool IsDrawerOpened()
        {
            LogInfo("IsDrawerOpened");
            try
            {
                var resp = _spark.CntrlCdrw();
                LogInfo("IsDrawerOpened Ok");
                // Returns true exactly when the device reports Drawer as 0.
                return resp.Drawer == 0;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }
        }

        /// <summary>
        /// The command names here must match the strings DirectIo compares against.
        /// </summary>
        public QueryInfoResult GetQueryInfo()
        {
            LogInfo("GetQueryInfo");
            try
            {
                var commands = new List<SupportedCommand>();

                var getTimeCommand = new SupportedCommand("GetTimeCommand", "Получить время и дату ККТ");
                commands.Add(getTimeCommand);
                var printLastFdCommand = new SupportedCommand("PrintLastFdCommand", "Печать последнего ФД из архива");
                commands.Add(printLastFdCommand);
                LogInfo("GetQueryInfo Ok");
                return new QueryInfoResult(commands, false);
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }
        }

        /// <summary>
        /// PrintLastFdCommand takes the last document number from GetFNSt, loads that document with
        /// GetFDocFull and prints it. Unknown command names fall through to an empty result instead
        /// of an error.
        /// </summary>
        public DirectIoResult DirectIo(CommandExecute execute)
        {
            LogInfo($"DirectIo Command: {execute}");
            try
            {
                if (execute.Name == "PrintLastFdCommand")
                {
                    var fnStatus = _spark.GetFNSt();
                    _spark.GetFDocFull(fnStatus.Fdn);
                    _spark.Print();
                    LogInfo("DirectIo PrintLastFdCommand Ok");
                    return new DirectIoResult(new Document(), $"Фискальный документ {fnStatus.Fdn} напечатан.");
                }

                if (execute.Name == "GetTimeCommand")
                {
                    var res = _spark.GetDt();
                    LogInfo("DirectIo GetTimeCommand Ok");
                    return new DirectIoResult(new Document(), res.Dt ?? "");
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }
            return new DirectIoResult(new Document(), string.Empty);
        }

        /// <summary>
        /// Bill tasks are only logged, in line with IsBillTaskSupported being false in the driver
        /// parameters.
        /// </summary>
        public CashRegisterResult DoBillCheque(BillTask billTask, IViewManager viewManager)
        {
            LogInfo($"Bill: {billTask}");
            return GetCashRegisterData();
        }

        /// <summary>
        /// Mirrors the cheque flow using correction commands. opType is 1 for Income and 3 for
        /// every other document type. DocumentDateTime is parsed with the current culture and sent
        /// only as a yyyy-MM-dd date.
        /// </summary>
        public void DoCorrection(CorrectionTask task, IViewManager viewManager)
        {
            LogInfo($"Correction: {task}");
            try
            {
                if (_spark.GetDocStat().DStat == DocumentStatus.Open) _spark.CancelFD();

                _spark.SetCashier(task.CashierName, task.CashierTaxpayerId);

                var opType = (uint)(task.DocumentType == CorrectionDocumentType.Income ? 1 : 3);
                var taxationSystem = (uint) task.TaxationSystem;
                var corReason = (uint) task.CorrectionReason;
                var documentDateTime = DateTime.Parse(task.DocumentDateTime);

                var fnParams = _spark.RParamReg();

                var sCorBCommand = new SCorBCommand(opType, taxationSystem, corReason,
                    new P1174Tag(task.DocumentName, task.DocumentNumber, documentDateTime.ToString("yyyy-MM-dd")), 1);

                // As in DoCheque, the address and place go in only when the register has none
                // stored, but here they come from plugin settings instead of the task.
                if (string.IsNullOrEmpty(fnParams.P1009)) sCorBCommand.P1009 = Settings.CorrectionAddress.Value;
                if (string.IsNullOrEmpty(fnParams.P1187)) sCorBCommand.P1187 = Settings.CorrectionPlace.Value;

                _spark.SCorB(sCorBCommand);

                // Each VAT group with a TaxId and a nonzero taxable sum becomes one item of
                // quantity 1, with price equal to sum. Groups whose TaxId is missing from the
                // settings' tax items are skipped without notice.
                foreach (var vat in task.VatSum)
                {
                    if (String.IsNullOrEmpty(vat.TaxId) || vat.TaxableSum == 0) continue;
                    LogInfo($"{vat}; taxId: {vat.TaxId}", false);

                    var price = ToPennies(vat.TaxableSum);
                    var sum = ToPennies(vat.TaxableSum);
                    // Convert.ToUInt32 throws for a non-numeric TaxId. This happens before the
                    // settings lookup, so even an unmatched group can fail the correction.
                    var taxId = Convert.ToUInt32(vat.TaxId);

                    var taxFromSettings = Settings.FiscalRegisterTaxItems.FirstOrDefault(t => t.TaxId == vat.TaxId);

                    if (taxFromSettings != null)
                    {
                        var addItemCommand = new AddItemCommand("Коррекция " + taxFromSettings.TaxName, "шт.", 1, price, sum, taxId);                            
                        _spark.AddItem(addItemCommand);
                    }
                }

                var eCorBCommand = new ECorBCommand(ToPennies(task.CashSum), ToPennies(task.NonCashSum))
                {
                    P1215 = ToPennies(task.PrepaymentSum), P1216 = ToPennies(task.CreditSum),
                    P1217 = ToPennies(task.ConsiderationSum)
                };

                _spark.ECorB(eCorBCommand);
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw new DeviceException(ex.Message);
            }

            LogInfo("Correction Ok");
        }

        public void CustomerDisplayIdle(TimeSpan timeToIdle) =>
            LogInfo();

        public void CustomerDisplayText(CustomerDisplayTextTask task) =>
            LogInfo();

        /// <summary>
        /// Reads the printer type and picks character widths per line: 46 and 23 for Rongta, 42 and
        /// 21 for Epson and every other type. Fonts 1 and 2 both use the narrower width.
        /// </summary>
        public CashRegisterDriverParameters GetCashRegisterDriverParameters()
        {
            LogInfo();
            // This call is outside any try block, so a device error here reaches the host as the
            // original exception, not as a DeviceException.
            var fonts = _spark.RParamPrint();
            int fText;
            int fBarcode;

            switch (fonts.PrintOn)
            {
                case PrinterType.Epson:
                    fText = 42;
                    fBarcode = 21;
                    break;
                case PrinterType.Rongta:
                    fText = 46;
                    fBarcode = 23;
                    break;
                default:
                    fText = 42;
                    fBarcode = 21;
                    break;
            }

            return new CashRegisterDriverParameters
            {
                CanPrintText = true,

                SupportsPayInAfterSessionClose = false,

                CanPrintBarcode = true,

                CanPrintQRCode = true,

                CanUseFontSizes = true,
                Font0Width = fText,
                Font1Width = fBarcode,
                Font2Width = fBarcode,

                IsCancellationSupported = false,

                ZeroCashOnClose = true,

                IsBillTaskSupported = false,

                IsRegisterStatusSupported = true
            };
        }

        /// <summary>
        /// methodName is filled in by the compiler with the caller's name. LogInfo() from
        /// GetCashRegisterData writes "Device: 'СПАРК-130-Ф (id)'. Method GetCashRegisterData.",
        /// and a call with a message writes "… Method X – message". With printDevice false the
        /// device prefix and its trailing space are left out.
        /// </summary>
        private void LogInfo(
            string message = null,
            bool printDevice = true,
            [System.Runtime.CompilerServices.CallerMemberName] string methodName = null)
        {
            var debugSb = new StringBuilder();
            if (printDevice) debugSb.Append($"Device: '{DeviceName} ({DeviceId})'.");
            if (!String.IsNullOrEmpty(methodName) && !String.IsNullOrEmpty(message))
            {
                if (printDevice) debugSb.Append(" ");
                debugSb.Append("Method " + methodName + " – ");
            }
            if (!String.IsNullOrEmpty(methodName) && String.IsNullOrEmpty(message))
            {
                if (printDevice) debugSb.Append(" ");
                debugSb.Append("Method " + methodName + ".");
            }
            if (!String.IsNullOrEmpty(message)) debugSb.Append(message ?? "");

            PluginContext.Log.Info(debugSb.ToString());
        }

        private void LogException(
            Exception ex,
            [System.Runtime.CompilerServices.CallerMemberName] string methodName = null)
        {
            // The caller's name is filled in automatically, so an error inside DoCheque is logged
            // as "DoCheque fault" with the exception attached.
            PluginContext.Log.Error(methodName + " fault", ex);
        }

        /// <summary>
        /// Converts rubles to kopecks, dropping any fraction: 12.345 becomes 1234.5 and then 1234.
        /// A negative value throws OverflowException.
        /// </summary>
        uint ToPennies(decimal value)
        {
            return (uint)(value * 100);
        }

        /// <summary>
        /// Converts kopecks back to rubles and keeps null as null: 1234500 becomes 12345.00.
        /// </summary>
        decimal? FromPennies(decimal? value)
        {
            const int decimalPlacePennies = 100;
            return value / decimalPlacePennies;
        }

    }

        
}
