// Stand-in for the front program's plug-in API (Resto.Front.Api): only what the plug-in calls.
using System;
using System.Collections.Generic;

namespace Resto.Front.Api.Data.Device.Results
{
    /// <summary>The register's data after an operation.</summary>
    public class CashRegisterResult
    {
        public CashRegisterResult(decimal? cashSum, decimal? totalIncomeSum, int? session, string serialNumber,
            int? documentNumber, int? saleCount, string comment, string registerTime)
        {
            CashSum = cashSum;
            TotalIncomeSum = totalIncomeSum;
            Session = session;
            SerialNumber = serialNumber;
            DocumentNumber = documentNumber;
            SaleCount = saleCount;
            Comment = comment;
            RegisterTime = registerTime;
            Success = true;
        }

        public decimal? CashSum { get; }

        public decimal? TotalIncomeSum { get; }

        public int? Session { get; }

        public string SerialNumber { get; }

        public int? DocumentNumber { get; }

        public int? SaleCount { get; }

        public string Comment { get; }

        public string RegisterTime { get; }

        public bool Success { get; set; }

        public string Message { get; set; }
    }

    public enum CashRegisterStatusField
    {
        ErrorCode,
        FnResponseCode,
        RegisterDateTime,
        SessionStatus,
        OfdOrgName,
        OfdSalesAddress,
        OfdKkmRegistrationNumber,
        OfdBufferedDocuments,
        IsOfdConnected,
        FiscalStorage,
        OfdDocumentNumber
    }

    /// <summary>The register's status: only the requested fields are filled.</summary>
    public class CashRegisterStatus
    {
        public int? ErrorCode { get; set; }

        public int? FnResponseCode { get; set; }

        public DateTime? RegisterDateTime { get; set; }

        public int? SessionStatus { get; set; }

        public string OfdOrgName { get; set; }

        public string OfdSalesAddress { get; set; }

        public string OfdKkmRegistrationNumber { get; set; }

        public int? OfdBufferedDocuments { get; set; }

        public bool? IsOfdConnected { get; set; }

        public bool? FiscalStorage { get; set; }

        public string OfdDocumentNumber { get; set; }
    }

    public class CashRegisterDriverParameters
    {
        public bool CanPrintText { get; set; }

        public bool SupportsPayInAfterSessionClose { get; set; }

        public bool CanPrintBarcode { get; set; }

        public bool CanPrintQRCode { get; set; }

        public bool CanUseFontSizes { get; set; }

        public int Font0Width { get; set; }

        public int Font1Width { get; set; }

        public int Font2Width { get; set; }

        public bool IsCancellationSupported { get; set; }

        public bool ZeroCashOnClose { get; set; }

        public bool IsBillTaskSupported { get; set; }

        public bool IsRegisterStatusSupported { get; set; }
    }

    /// <summary>An extra command of the device that the front offers to the user.</summary>
    public class SupportedCommand
    {
        public SupportedCommand(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; }

        public string Description { get; }
    }

    public class QueryInfoResult
    {
        public QueryInfoResult(List<SupportedCommand> supportedCommands, bool canCustomerDisplay)
        {
            SupportedCommands = supportedCommands;
            CanCustomerDisplay = canCustomerDisplay;
        }

        public List<SupportedCommand> SupportedCommands { get; }

        public bool CanCustomerDisplay { get; }
    }

    /// <summary>A document that an extra command hands back to the front.</summary>
    public class Document
    {
    }

    public class DirectIoResult
    {
        public DirectIoResult(Document document, string message)
        {
            Document = document;
            Message = message;
        }

        public Document Document { get; }

        public string Message { get; }
    }
}
