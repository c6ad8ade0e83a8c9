// Stand-in for the front program's plug-in API (Resto.Front.Api): only what the plug-in calls.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.Devices
{
    /// <summary>A device type that a plug-in registers; the front creates the devices from it.</summary>
    public interface ICashRegisterFactory
    {
        string CodeName { get; }

        DeviceSettings DefaultDeviceSettings { get; }

        ICashRegister Create(Guid deviceId, CashRegisterSettings settings);
    }

    /// <summary>A fiscal register as the front calls it.</summary>
    public interface ICashRegister
    {
        Guid DeviceId { get; }

        string DeviceName { get; }

        DeviceInfo GetDeviceInfo();

        void Start();

        void Stop();

        void Setup(DeviceSettings newSettings);

        void RemoveDevice();

        CashRegisterResult DoCheque(ChequeTask chequeTask, IViewManager viewManager);

        CashRegisterResult GetCashRegisterData();

        CashRegisterResult DoZReport(string cashierName, string cashierTaxpayerId, bool printEklzReport, IViewManager viewManager);

        CashRegisterStatus GetCashRegisterStatus(IReadOnlyCollection<CashRegisterStatusField> statusFields);

        CashRegisterResult DoXReport(string cashierName, string cashierTaxpayerId, IViewManager viewManager);

        void PrintText(string text);

        void DoOpenSession(string cashierName, string cashierTaxpayerId, IViewManager viewManager);

        CashRegisterResult DoPayIn(decimal sum, IUser cashier, IViewManager viewManager);

        CashRegisterResult DoPayOut(decimal sum, IUser cashier, IViewManager viewManager);

        void OpenDrawer(string cashierName, string cashierTaxpayerId, IViewManager viewManager);

        bool IsDrawerOpened();

        QueryInfoResult GetQueryInfo();

        DirectIoResult DirectIo(CommandExecute execute);

        CashRegisterResult DoBillCheque(BillTask billTask, IViewManager viewManager);

        void DoCorrection(CorrectionTask task, IViewManager viewManager);

        void CustomerDisplayIdle(TimeSpan timeToIdle);

        void CustomerDisplayText(CustomerDisplayTextTask task);

        CashRegisterDriverParameters GetCashRegisterDriverParameters();
    }
}

namespace Resto.Front.Api.UI
{
    /// <summary>The front's dialogs; the front answers them.</summary>
    public interface IViewManager
    {
        bool ShowYesNoPopup(string title, string message);
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface IUser
    {
        Guid Id { get; }
    }
}

namespace Resto.Front.Api.Data.Device
{
    public enum State
    {
        Disabled,
        WorksCorrect
    }

    public class DeviceInfo
    {
        public State State { get; set; }

        public string Comment { get; set; }

        public DeviceSettings Settings { get; set; }
    }
}
