/*
 * SparkLibException indicating that the driver is not initialized. Its public constructor always
 * supplies one fixed message, and it takes no codes.
 */
using System;
using System.Runtime.Serialization;

namespace ZenneLia.Spark.Plugin.Exceptions.SparkService
{
    [Serializable]
    public class ErrWaitingInitException : SparkLibException
    {
        public ErrWaitingInitException() : base("SparkLib: драйвер не инициализирован.")
        {
        }

        protected ErrWaitingInitException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
