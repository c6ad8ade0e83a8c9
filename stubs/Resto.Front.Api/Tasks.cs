// Stand-in for the front program's plug-in API (Resto.Front.Api): only what the plug-in calls.
using System;
using System.Collections.Generic;

namespace Resto.Front.Api.Data.Device.Tasks
{
    /// <summary>Taxation system, as the fiscal data format codes it (tag 1055).</summary>
    public enum TaxationSystem
    {
        Common = 1,
        Simplified = 2,
        SimplifiedIncomeMinusExpense = 4,
        /// <summary>
        /// Tag 1055 also defines code 8, for the unified imputed income tax, which falls between 4
        /// and 16; this stub has no member for it, so that value has no name here.
        /// </summary>
        UnifiedAgricultural = 16,
        Patent = 32
    }

    public enum ChequeTransferType
    {
        Income,
        Refund,
        Payout,
        ReturnPayout,
        IncomeCorrection,
        RefundCorrection,
        ReturnPayoutCorrection
    }

    public class ChequeSaleContractor
    {
        public string TaxpayerId { get; set; }

        public string Name { get; set; }

        public string PhoneNumber { get; set; }
    }

    public class ChequeSale
    {
        public string Name { get; set; }

        public Guid ProductId { get; set; }

        public decimal? Price { get; set; }

        public decimal? Amount { get; set; }

        public decimal? Sum { get; set; }

        public decimal DiscountSum { get; set; }

        public decimal IncreaseSum { get; set; }

        public string TaxId { get; set; }

        public decimal? Vat { get; set; }

        public bool IsTaxable { get; set; }

        public ChequeTransferType TransferType { get; set; }

        /// <summary>Item type code (tag 1212).</summary>
        public string ItemCategory { get; set; }

        public string GtinCode { get; set; }

        /// <summary>Marking code in hex: type (4), GTIN (12), serial.</summary>
        public string CommodityCode { get; set; }

        public ChequeSaleContractor Contractor { get; set; }

        public override string ToString() => $"{Name} {Amount} x {Price} = {Sum}";
    }

    public class ChequeCardPayment
    {
        public decimal Sum { get; set; }
    }

    public class ChequeTask
    {
        public bool IsRefund { get; set; }

        public bool IsCancellation { get; set; }

        public bool IsPrepay { get; set; }

        public bool IsOfdElectronicChequeOnly { get; set; }

        public string CashierName { get; set; }

        public string CashierTaxpayerId { get; set; }

        public TaxationSystem TaxationSystem { get; set; } = TaxationSystem.Common;

        public int OrderNumber { get; set; }

        public int TableNumber { get; set; }

        public List<ChequeSale> Sales { get; set; } = new List<ChequeSale>();

        public decimal ResultSum { get; set; }

        public decimal? RoundSum { get; set; }

        public decimal CashPayment { get; set; }

        public List<ChequeCardPayment> CardPayments { get; set; } = new List<ChequeCardPayment>();

        public decimal PrepaymentSum { get; set; }

        public decimal CreditSum { get; set; }

        public decimal ConsiderationSum { get; set; }

        public string OfdPhoneNumber { get; set; }

        public string OfdEmail { get; set; }

        public string SettlementAddress { get; set; }

        public string SettlementPlace { get; set; }

        public string CustomerName { get; set; }

        public string CustomerTin { get; set; }

        public string TextBeforeCheque { get; set; }

        public string TextAfterCheque { get; set; }

        public override string ToString() => $"{(IsRefund ? "refund" : "sale")} {ResultSum}, order {OrderNumber}";
    }

    public class BillTask
    {
    }

    public class CustomerDisplayTextTask
    {
    }

    /// <summary>An extra command that the user runs.</summary>
    public class CommandExecute
    {
        public string Name { get; set; }

        public override string ToString() => Name;
    }

    public enum CorrectionDocumentType
    {
        Income,
        Outcome
    }

    /// <summary>Reason of a correction (tag 1173).</summary>
    public enum CorrectionReason
    {
        Self = 0,
        Instruction = 1
    }

    /// <summary>A tax of a task: its rate, and the sum taxed at it.</summary>
    public class CashRegisterVatData
    {
        public string TaxId { get; set; }

        public decimal TaxPercent { get; set; }

        public bool IsTaxable { get; set; }

        public decimal TaxableSum { get; set; }
    }

    public class CorrectionTask
    {
        public string CashierName { get; set; }

        public string CashierTaxpayerId { get; set; }

        public CorrectionDocumentType DocumentType { get; set; }

        public TaxationSystem TaxationSystem { get; set; } = TaxationSystem.Common;

        public CorrectionReason CorrectionReason { get; set; }

        public string DocumentName { get; set; }

        public string DocumentNumber { get; set; }

        public string DocumentDateTime { get; set; }

        public List<CashRegisterVatData> VatSum { get; set; } = new List<CashRegisterVatData>();

        public decimal CashSum { get; set; }

        public decimal NonCashSum { get; set; }

        public decimal PrepaymentSum { get; set; }

        public decimal CreditSum { get; set; }

        public decimal ConsiderationSum { get; set; }

        public override string ToString() => $"{DocumentType} correction {DocumentNumber}";
    }
}
