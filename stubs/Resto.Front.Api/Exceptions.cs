// Stand-in for the front program's plug-in API (Resto.Front.Api): only what the plug-in calls.
using System;

namespace Resto.Front.Api.Exceptions
{
    public class LicenseRestrictionException : Exception
    {
        public LicenseRestrictionException(string message) : base(message) { }
    }

    public class PaymentSystemRegistrationException : Exception
    {
        public PaymentSystemRegistrationException(string message) : base(message) { }
    }

    /// <summary>A device's error that the front shows to the cashier.</summary>
    public class DeviceException : Exception
    {
        public DeviceException(string message) : base(message) { }

        public DeviceException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }

    public class DeviceRegistrationException : DeviceException
    {
        public DeviceRegistrationException(string message) : base(message) { }
    }
}
