/*
 * CommonException for a failed initialization. It records the return code and response under the
 * fixed message "Initialization exception.", while the other code fields stay unset.
 */
using System;
using System.Runtime.Serialization;

namespace ZenneLia.Spark.Plugin.Exceptions.SparkService
{
    [Serializable]
    public class InitializationException : CommonException
    {
        public InitializationException(int rc, string response) : base("Initialization exception.", rc, response)
        {
        }

        protected InitializationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
