/*
 * SparkLibException for a failure while a command runs. Its only public constructor always
 * supplies the same fixed message.
 */
using System;
using System.Runtime.Serialization;

namespace ZenneLia.Spark.Plugin.Exceptions.SparkService
{
    [Serializable]
    public class ErrRuntimeException : SparkLibException
    {
        public ErrRuntimeException() : base("SparkLib: ошибка при выполнении команды.")
        {
        }

        protected ErrRuntimeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
