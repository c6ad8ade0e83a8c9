/*
 * SparkLibException for an unclassified failure. Its public constructor sets the message to the
 * literal ERR_UNKNOWN.
 */
using System;
using System.Runtime.Serialization;

namespace ZenneLia.Spark.Plugin.Exceptions.SparkService
{
    [Serializable]
    public class ErrUnknownException : SparkLibException
    {
        public ErrUnknownException() : base("ERR_UNKNOWN")
        {
        }

        protected ErrUnknownException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
