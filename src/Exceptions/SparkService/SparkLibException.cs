/*
 * Common base for the library's failure exceptions, which can all be caught together.
 * CommonException and its subtypes derive from Exception directly and are not included.
 */
using System;
using System.Runtime.Serialization;

namespace ZenneLia.Spark.Plugin.Exceptions.SparkService
{
    [Serializable]
    public class SparkLibException : Exception
    {
        public SparkLibException()
        {
        }

        public SparkLibException(string message) : base(message)
        {
        }

        protected SparkLibException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
