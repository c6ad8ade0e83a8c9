/*
 * Exception for a failed device command, holding its return codes, the raw response text and, when
 * built from a CommandResultBase, that command's tag and parameter. Constructors that take a
 * command copy every code field from it. Constructors that take an int rc set only Rc and
 * Response, so Kktrc stays 0 and Fnrc, Tag and Parameter stay null. ToString puts all these fields
 * before the standard exception text so a log line shows them together.
 */
using System;
using System.Runtime.Serialization;
using ZenneLia.Spark.Plugin.SparkCommands;

namespace ZenneLia.Spark.Plugin.Exceptions.SparkService
{
    [Serializable]
    public class CommonException : Exception
    {
        public CommonException(int rc, string response)
        {
            Rc = rc;
            Response = response;
        }

        /// <summary>
        /// Fnrc is copied from the command's FnrcHex string, not from a number. A null command
        /// throws NullReferenceException at the first member access.
        /// </summary>
        public CommonException(CommandResultBase command, string response)
        {
            Response = response;
            Rc = command.Rc;
            Fnrc = command.FnrcHex;
            Kktrc = command.Kktrc;
            Tag = command.Tag;
            Parameter = command.Parameter;
        }

        public CommonException(string message, CommandResultBase command, string response) : base(message)
        {
            Response = response;
            Rc = command.Rc;
            Fnrc = command.FnrcHex;
            Kktrc = command.Kktrc;
            Tag = command.Tag;
            Parameter = command.Parameter;
        }

        public CommonException(string message, int rc, string response) : base(message)
        {
            Rc = rc;
            Response = response;
        }

        public CommonException(string message, Exception innerException, int rc, string response) : base(message, innerException)
        {
            Rc = rc;
            Response = response;
        }

        protected CommonException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public int Rc { get; set; }

        public int Kktrc { get; set; }

        public string Fnrc { get; set; }

        public string Tag { get; set; }

        public string Parameter { get; set; }

        public string Response { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Null string fields render as empty brackets, for example TAG:[] after an rc-only
            // constructor.
            return $"RC:[{Rc}], KKTRC:[{Kktrc}], FNRC:[{Fnrc}], TAG:[{Tag}], PARAMETER:[{Parameter}]" +
                   $"{Environment.NewLine}Response:[{Response}]" +
                   $"{Environment.NewLine}{base.ToString()}";
        }
    }
}
