/*
 * CommonException built only from a failed CommandResultBase, so Rc, Fnrc, Kktrc, Tag and
 * Parameter all come from that command. The message is optional; without one, the default
 * Exception message applies.
 */
using System;
using System.Runtime.Serialization;
using ZenneLia.Spark.Plugin.SparkCommands;

namespace ZenneLia.Spark.Plugin.Exceptions.SparkService
{
    [Serializable]
    public class KktRcErrorException : CommonException
    {
        public KktRcErrorException(CommandResultBase command, string response) : base(command, response)
        {
        }

        public KktRcErrorException(string message, CommandResultBase command, string response) : base(message, command, response)
        {
        }

        protected KktRcErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
