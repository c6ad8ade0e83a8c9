/*
 * Reads the message from the ReturnCodeAttribute on the enum member whose name equals the value's
 * ToString, found by reflection.
 */
using System;
using System.Reflection;
using ZenneLia.Spark.Plugin.Attributes;
using ZenneLia.Spark.Plugin.Enums;

namespace ZenneLia.Spark.Plugin.Extensions
{
    internal static class ReturnCodeExtension
    {
        public static string GetMessage(this Enum code)
        {
            var memInfo = code.GetType().GetMember(code.ToString());
            if (memInfo?.Length > 0)
            {
                var attributes = memInfo[0].GetCustomAttributes(typeof(ReturnCodeAttribute), false);
                if (attributes?.Length > 0)
                {
                    return ((ReturnCodeAttribute) attributes[0]).Message;
                }
            }

            // Reached when no member has that name, such as a numeric value outside the enum whose
            // ToString is digits, or when the member lacks the attribute.
            throw new ArgumentException("Enum " + code + " has no ReturnCodeAttribute defined");
        }
    }
}
