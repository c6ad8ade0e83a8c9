/*
 * SparkLibException raised for a device library connection failure. The parameterless constructor
 * uses a fixed default message, and the other constructor takes a caller-supplied message instead.
 */
using System;
using System.Runtime.Serialization;

namespace ZenneLia.Spark.Plugin.Exceptions.SparkService
{
    [Serializable]
    public class ErrConnectionException : SparkLibException
    {
        public ErrConnectionException() : base("SparkLib: ошибка подключения к СПАРК-130-Ф.")
        {
        }
        
        public ErrConnectionException(string message) : base(message)
        {
        }
        
        protected ErrConnectionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
