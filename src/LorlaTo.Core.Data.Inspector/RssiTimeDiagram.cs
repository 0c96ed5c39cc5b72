/*
 * Adapts TimeDiagram to RSSI for one BSSID: the lower bound comes from AccessPointParameters and
 * each snapshot contributes its RSSI; sealed overrides fix both.
 */
namespace LorlaTo.Core.Data.Inspector
{
    using BaseFramework.Core.Exceptions;
    using Scan;

    internal sealed class RssiTimeDiagram : TimeDiagram
    {
        public RssiTimeDiagram(
            Mac bssid)
        : base(bssid)
        {
        }

        protected sealed override double GetMinValue() => AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);

        protected sealed override double GetValue(AccessPointScanResult snapshot) => snapshot.Rssi;
    }
}
