/*
 * Plots one access point's RSSI over time; the RSSI lower limit is the floor that TimeDiagram
 * draws while the access point is absent, while scanning is paused, or after a scan error.
 */
using LorlaTo.Base.Helpers;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Data.Inspector
{
    internal sealed class RssiTimeDiagram : TimeDiagram
    {
        public RssiTimeDiagram(Mac bssid)
            : base(bssid)
        {
        }

        protected sealed override double GetMinValue()
        {
            return AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
        }

        protected sealed override double GetValue(AccessPointScanResult scanResult)
        {
            return scanResult.Rssi;
        }
    }
}
