/*
 * Service contract over a device reached through Port. It has a parameterless Initialize and
 * operations that each return their own result type, some taking command objects, flags or
 * unsigned numbers. LastRc, LastKktrc and LastFnrc expose integer codes from earlier calls,
 * whereas CommonException keeps Fnrc as a hex string.
 */
using ZenneLia.Spark.Plugin.Enums;
using ZenneLia.Spark.Plugin.SparkCommands;

namespace ZenneLia.Spark.Plugin
{
    public interface ISparkService
    {
        /// <summary>
        /// Read-only here, so any way to choose the port belongs to implementations.
        /// </summary>
        int Port { get; }

        int LastRc { get; }

        int LastKktrc { get; }

        int LastFnrc { get; }

        void Initialize();

        GetDtResult GetDt();

        GetShStatResult GetShStat(uint mod);

        GetDocStatResult GetDocStat();

        RParamRegResult RParamReg();

        RParamCheckResult RParamCheck();

        RParamPrintResult RParamPrint();

        OpenCdrwResult OpenCdrw();

        CntrlCdrwResult CntrlCdrw();

        SetCashierResult SetCashier(string name, string taxpayerId = null);

        SetupResult Setup(RoundingType roundingType);

        OpenShiftResult OpenShift(bool printReport);

        CloseShiftResult CloseShift(bool printReport);

        SChResult SCh(SChCommand command);

        OChResult OCh();

        EChResult ECh(EChCommand command);

        CChResult CCh();

        FChResult FCh();

        AddTXTResult AddTXT(string str, string style = "0000");

        AddItemResult AddItem(AddItemCommand command);

        CancelFDResult CancelFD();

        CutResult Cut();

        GetFDSizeResult GetFDSize();

        TotalResult Total();

        CRepResult CRep(bool printReport);

        SNonFDResult SNonFD(uint printProps = 0);

        ENonFDResult ENonFD();

        SCorBResult SCorB(SCorBCommand command);

        ECorBResult ECorB(ECorBCommand command);

        GetPrnStResult GetPrnSt();

        PrintResult Print();

        GetOFDStResult GetOFDSt();

        /// <summary>
        /// Both barcode methods return the same AddBCResult type. AddQR also takes a lineWidth,
        /// which AddEAN13 does not.
        /// </summary>
        AddBCResult AddEAN13(string value, uint codeHeight);

        AddBCResult AddQR(string value, uint codeHeight, uint lineWidth);

        GetFNStResult GetFNSt();

        GetFDocFullResult GetFDocFull(uint fd);
    }
}
