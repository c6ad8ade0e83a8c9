/*
 * Attribute that carries one read-only message string, set when it is constructed.
 */
using System;

namespace ZenneLia.Spark.Plugin.Attributes
{
    internal class ReturnCodeAttribute : Attribute
    {
        public ReturnCodeAttribute(string message)
        {
            Message = message;
        }
        
        public string Message { get; }
    }
}
