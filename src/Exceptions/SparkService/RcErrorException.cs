/*
 * CommonException that mirrors KktRcErrorException's constructors, so each instance copies every
 * code, tag and parameter from the given command. Only the type differs, which lets callers catch
 * the two cases separately.
 */
using System;
using System.Runtime.Serialization;
using ZenneLia.Spark.Plugin.SparkCommands;

namespace ZenneLia.Spark.Plugin.Exceptions.SparkService
{
    [Serializable]
    public class RcErrorException : CommonException
    {
        public RcErrorException(CommandResultBase command, string response) : base(command, response)
        {
        }

        public RcErrorException(string message, CommandResultBase command, string response) : base(message, command, response)
        {
        }

        protected RcErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
