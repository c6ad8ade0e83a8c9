/*
 * Sends commands to the device through an IProvider as XML text and turns the replies into typed
 * results. Each public method builds or receives a command object and passes it to Request.
 * Request serializes the command, calls the provider and checks the raw reply for bare error
 * tokens and for the provider's return value. It then deserializes the result and throws when the
 * KKTRC or RC code is nonzero. A failure that is a SparkLibException is retried with growing
 * delays and triggers Initialize first, other errors propagate at once, and the last codes
 * received stay in LastRc, LastKktrc and LastFnrc.
 */
using System;
using Resto.Front.Api;
using Resto.Front.Api.Exceptions;
using System.Threading;
using ZenneLia.Spark.Plugin.Exceptions.SparkService;
using ZenneLia.Spark.Plugin.SparkCommands;

using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using System.Text;
using ZenneLia.Spark.Plugin.Enums;
using ZenneLia.Spark.Plugin.Extensions;

namespace ZenneLia.Spark.Plugin
{
    public class SparkService : ISparkService
    {
        /// <summary>
        /// Capacity of the reply buffer. Each call copies it into a local that is passed by ref, so
        /// the provider never changes this field.
        /// </summary>
        private readonly int _responseLength;

        private readonly IProvider _provider;

        public SparkService(
            int port,
            int responseLength,
            IProvider provider)
        {
            Port = port;
            _responseLength = responseLength;
            _provider = provider;
        }

        public int Port { get; }

        /// <summary>
        /// Set from each deserialized reply before its codes are checked, so after a KKTRC or RC
        /// exception these properties still hold the failing reply's values.
        /// </summary>
        public int LastRc { get; private set; }

        public int LastKktrc { get; private set; }

        public int LastFnrc { get; private set; }

        /// <summary>
        /// Opens the provider on Port. A nonzero provider result is logged with the buffer text and
        /// raised as DeviceException. On zero, the reply text is still checked for the bare error
        /// tokens, which raise their own exceptions.
        /// </summary>
        public void Initialize()
        {
            PluginContext.Log.Info("SparkService: driver initialization.");

            var responseLength = _responseLength;
            var sb = new StringBuilder(responseLength);

            var result = _provider.Initialize(Port, sb, ref responseLength);

            if (result != 0)
            {
                PluginContext.Log.Error($"Provider Initialize exception: {sb}");
                throw new DeviceException(
                    result,
                    $"Ошибка инициализации драйвера, возможно, служба SparkService не запущена");
            }

            CheckAndThrowProviderException(sb);
        }

        public GetDtResult GetDt()
        {
            var command = new GetDtCommand();
            return Request<GetDtCommand, GetDtResult>(command);
        }

        public GetShStatResult GetShStat(uint mod)
        {
            var command = new GetShStatCommand
            {
                Mod = mod
            };
            return Request<GetShStatCommand, GetShStatResult>(command);
        }

        public GetDocStatResult GetDocStat()
        {
            var command = new GetDocStatCommand();
            return Request<GetDocStatCommand, GetDocStatResult>(command);
        }

        /// <summary>
        /// RParamReg, RParamCheck and RParamPrint send the same RParamCommand type; they differ
        /// only in Sec and in the result type used to read the reply.
        /// </summary>
        public RParamRegResult RParamReg()
        {
            var command = new RParamCommand
            {
                Sec = SectionType.Reg
            };
            return Request<RParamCommand, RParamRegResult>(command);
        }

        public RParamCheckResult RParamCheck()
        {
            var command = new RParamCommand
            {
                Sec = SectionType.Check
            };
            return Request<RParamCommand, RParamCheckResult>(command);
        }

        public RParamPrintResult RParamPrint()
        {
            var command = new RParamCommand
            {
                Sec = SectionType.Print
            };
            return Request<RParamCommand, RParamPrintResult>(command);
        }

        public OpenCdrwResult OpenCdrw()
        {
            var command = new OpenCdrwCommand();
            return Request<OpenCdrwCommand, OpenCdrwResult>(command);
        }

        public CntrlCdrwResult CntrlCdrw()
        {
            var command = new CntrlCdrwCommand();
            return Request<CntrlCdrwCommand, CntrlCdrwResult>(command);
        }

        /// <summary>
        /// The name goes to the SetCashierCommand constructor and taxpayerId to P1203, which is
        /// null when the argument is omitted.
        /// </summary>
        public SetCashierResult SetCashier(string name, string taxpayerId = null)
        {
            var command = new SetCashierCommand(name)
            {
                P1203 = taxpayerId
            };
            return Request<SetCashierCommand, SetCashierResult>(command);
        }

        public SetupResult Setup(RoundingType roundingType)
        {
            var command = new SetupCommand(roundingType);
            return Request<SetupCommand, SetupResult>(command);
        }

        /// <summary>
        /// printReport maps to Print 1 or 0; CloseShift and CRep use the same mapping.
        /// </summary>
        public OpenShiftResult OpenShift(bool printReport)
        {
            var command = new OpenShiftCommand
            {
                Print = (uint) (printReport ? 1 : 0)
            };
            return Request<OpenShiftCommand, OpenShiftResult>(command);
        }

        public CloseShiftResult CloseShift(bool printReport)
        {
            var command = new CloseShiftCommand
            {
                Print = (uint) (printReport ? 1 : 0)
            };
            return Request<CloseShiftCommand, CloseShiftResult>(command);
        }

        /// <summary>
        /// SCh, ECh, AddItem and ECorB send a command built by the caller, as given.
        /// </summary>
        public SChResult SCh(SChCommand command)
        {
            return Request<SChCommand, SChResult>(command);
        }

        public OChResult OCh()
        {
            var command = new OChCommand();
            return Request<OChCommand, OChResult>(command);
        }

        public EChResult ECh(EChCommand command)
        {
            return Request<EChCommand, EChResult>(command);
        }

        public CChResult CCh()
        {
            var command = new CChCommand();
            return Request<CChCommand, CChResult>(command);
        }

        public FChResult FCh()
        {
            var command = new FChCommand();
            return Request<FChCommand, FChResult>(command);
        }

        /// <summary>
        /// style becomes FN and defaults to the same 0000 as AddTXTCommand; str replaces the
        /// default single space in Str.
        /// </summary>
        public AddTXTResult AddTXT(string str, string style = "0000")
        {
            var command = new AddTXTCommand
            {
                Fn = style,
                Str = str
            };
            return Request<AddTXTCommand, AddTXTResult>(command);
        }

        public AddItemResult AddItem(AddItemCommand command)
        {
            return Request<AddItemCommand, AddItemResult>(command);
        }

        public CancelFDResult CancelFD()
        {
            var command = new CancelFDCommand();
            return Request<CancelFDCommand, CancelFDResult>(command);
        }

        public CutResult Cut()
        {
            var command = new CutCommand();
            return Request<CutCommand, CutResult>(command);
        }

        public GetFDSizeResult GetFDSize()
        {
            var command = new GetFDSizeCommand();

            return Request<GetFDSizeCommand, GetFDSizeResult>(command);
        }

        public TotalResult Total()
        {
            var command = new TotalCommand();

            return Request<TotalCommand, TotalResult>(command);
        }

        public CRepResult CRep(bool printReport)
        {
            var command = new CRepCommand
            {
                Print = (uint) (printReport ? 1 : 0)
            };

            return Request<CRepCommand, CRepResult>(command);
        }

        #region Non fiscal documents performing

        /// <summary>
        /// printProps must be 0 or 1; any other value, such as 2, throws ArgumentException before
        /// anything is sent.
        /// </summary>
        public SNonFDResult SNonFD(uint printProps = 0)
        {
            if (printProps != 0 && printProps != 1)
            {
                throw new ArgumentException("A value must be 0 or 1.", nameof(printProps));
            }

            var command = new SNonFDCommand(printProps);

            return Request<SNonFDCommand, SNonFDResult>(command);
        }

        public ENonFDResult ENonFD()
        {
            var command = new ENonFDCommand();

            return Request<ENonFDCommand, ENonFDResult>(command);
        }

        /// <summary>
        /// A null command is rejected here instead of reaching the serializer.
        /// </summary>
        public SCorBResult SCorB(SCorBCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            return Request<SCorBCommand, SCorBResult>(command);
        }

        public ECorBResult ECorB(ECorBCommand command)
        {
            return Request<ECorBCommand, ECorBResult>(command);
        }

        #endregion

        public GetPrnStResult GetPrnSt()
        {
            var command = new GetPrnStCommand();

            return Request<GetPrnStCommand, GetPrnStResult>(command);
        }

        public PrintResult Print()
        {
            var command = new PrintCommand();

            return Request<PrintCommand, PrintResult>(command);
        }

        public GetOFDStResult GetOFDSt()
        {
            var command = new GetOFDStCommand();

            return Request<GetOFDStCommand, GetOFDStResult>(command);
        }

        /// <summary>
        /// Builds an AddBC command with CodeType.EAN13, X fixed at 1 and Y set to codeHeight.
        /// </summary>
        public AddBCResult AddEAN13(string value, uint codeHeight)
        {
            var command = new AddBCCommand(CodeType.EAN13, 1, codeHeight, value);

            return Request<AddBCCommand, AddBCResult>(command);
        }

        /// <summary>
        /// Same AddBC command with CodeType.QR. lineWidth goes to X and codeHeight to Y, so the
        /// argument order is the reverse of the constructor's X, Y order.
        /// </summary>
        public AddBCResult AddQR(string value, uint codeHeight, uint lineWidth)
        {
            var command = new AddBCCommand(CodeType.QR, lineWidth, codeHeight, value);

            return Request<AddBCCommand, AddBCResult>(command);
        }

        public GetFNStResult GetFNSt()
        {
            var command = new GetFNStCommand();

            return Request<GetFNStCommand, GetFNStResult>(command);
        }

        public GetFDocFullResult GetFDocFull(uint fd)
        {
            var command = new GetFDocFullCommand(fd);

            return Request<GetFDocFullCommand, GetFDocFullResult>(command);
        }

        /// <summary>
        /// Runs one command with up to five attempts and returns the deserialized reply. Only an
        /// exception that is a SparkLibException leads to another attempt; any other is rethrown at
        /// once. A result is returned only after an attempt passes every check, so the method never
        /// returns null.
        /// </summary>
        private TResult Request<TCommand, TResult>([NotNull] TCommand command)
            where TResult : CommandResultBase, new()
        {
            // Set by the first SparkLibException and never cleared, so every later attempt calls
            // Initialize before sending.
            var initializeNeed = false;
            // Becomes true once an Initialize inside the loop returns; its only effect is to keep
            // initializeNeed from being set again.
            var reinitialized = false;
            const int sleepMilliseconds = 300;
            const int maxRetryCount = 5;

            var retryCount = 0;

            TResult result = null;

            while (retryCount < maxRetryCount)
            {
                try
                {
                    if (initializeNeed)
                    {
                        // Runs inside the try, so a failing Initialize counts as a failed attempt
                        // and is retried or rethrown by the same rules.
                        Initialize();
                        reinitialized = true;
                    }

                    var xmlCommand = Utils.SerializeXml(command);

                    // Each attempt gets a fresh buffer and length, so text from a failed try never
                    // mixes into the next reply.
                    var responseLength = _responseLength;
                    var sb = new StringBuilder(responseLength);
                    // Wrapped so that an InvalidOperationException from PluginContext.Log cannot
                    // abort the request.
                    try
                    {
                        PluginContext.Log.Info($"SparkService: –> {xmlCommand}");
                    }
                    catch (InvalidOperationException) { }
                    var requestResult = _provider.Request(xmlCommand, 0, sb, ref responseLength);
                    try
                    {
                        PluginContext.Log.Info($"SparkService: <– [{requestResult}] – {sb}");
                    }
                    catch (InvalidOperationException) { }
                    // Checked before requestResult, so a bare error token becomes its specific
                    // exception even when the provider also returned nonzero.
                    CheckAndThrowProviderException(sb);

                    // Any other nonzero provider result raises CommonException with the raw reply
                    // text.
                    if (requestResult != 0)
                    {
                        throw new CommonException(requestResult, sb.ToString());
                    }

                    // Preformat is an instance method, so it is called on a throwaway TResult and
                    // may rewrite the reply before XmlSerializer reads it. The reply's root
                    // element must match TResult's XmlRoot.
                    result = Utils.DeserializeXml<TResult>(new TResult().Preformat(sb.ToString()));

                    LastKktrc = result.Kktrc;
                    LastRc = result.Rc;
                    LastFnrc = result.Fnrc;

                    // KKTRC is checked before RC, so a reply with both codes nonzero raises
                    // KktRcErrorException. Both exceptions carry the parsed result and the raw
                    // text, with the code cast to its enum to build the message.
                    if (result.Kktrc != 0)
                    {
                        throw new KktRcErrorException(((KktReturnCode)result.Kktrc).GetMessage(), result, sb.ToString());
                    }

                    if (result.Rc != 0)
                    {
                        throw new RcErrorException(((ReturnCode)result.Rc).GetMessage(), result, sb.ToString());
                    }
                }
                catch (Exception e)
                {
                    retryCount++;
                    try
                    {
                        PluginContext.Log.Warn($"SparkService: try {retryCount} failed");
                        PluginContext.Log.Warn($"SparkService: {e.Message}");
                    }
                    catch (InvalidOperationException) { }

                    // Decided before the counter check, so an exception that is not a
                    // SparkLibException is rethrown even on the first failure.
                    var retryToReinit = e is SparkLibException;

                    if (e is SparkLibException && !reinitialized)
                        initializeNeed = true;

                    if (retryCount == maxRetryCount || !retryToReinit)
                        throw;

                    // The delay doubles per failure: 300, 600, 1200 and 2400 ms after failures one
                    // to four, 4500 ms in all. The fifth failure is rethrown without sleeping.
                    Thread.Sleep((int) (sleepMilliseconds * Math.Pow(2, retryCount - 1)));
                    continue;
                }

                // Reached only when the attempt passed every check.
                break;
            }

            return result;
        }

        /// <summary>
        /// Converts the buffer to text for the string overload; a null buffer throws
        /// ArgumentNullException.
        /// </summary>
        private void CheckAndThrowProviderException([NotNull] StringBuilder response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            CheckAndThrowProviderException(response.ToString());
        }

        /// <summary>
        /// Throws only when the whole reply, once trimmed, is exactly one of four tokens, as with "
        /// ERR_CONNECTION\r\n". A token inside longer XML is ignored here.
        /// </summary>
        private void CheckAndThrowProviderException([NotNull] string response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            if (response.Trim() == "ERR_RUNTIME")
            {
                throw new ErrRuntimeException();
            }

            if (response.Trim() == "ERR_CONNECTION")
            {
                throw new ErrConnectionException();
            }

            if (response.Trim() == "ERR_WAITING_INIT")
            {
                throw new ErrWaitingInitException();
            }

            if (response.Trim() == "ERR_UNKNOWN")
            {
                throw new ErrUnknownException();
            }
        }
    }
}
