/*
 * Defines error codes for the WLAN service and for scans. The two numberings differ, so
 * AdapterDisabled is 3 in one enum and 6 in the other, and casting between them changes meaning.
 */
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Scan
{
    public enum WlanServiceErrorType
    {
        Unknown = 0,
        ServiceDisabled = 1,
        GeolocationDisabled = 2,
        AdapterDisabled = 3,
    }

    public enum ScanErrorType
    {
        None = 0,
        Unknown = 1,
        ServiceDisabled = 2,
        GeolocationDisabled = 3,
        NoAdaptersFound = 4,
        AdapterNotFound = 5,
        AdapterDisabled = 6,
        ConnectionFailed = 7,
        DisconnectionFailed = 8,
        SpeedTestFailed = 9,
    }
}
