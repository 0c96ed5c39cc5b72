/*
 * Supplies the FrequencyDiagram base with RSSI-specific values for one BSSID: the RSSI range from
 * AccessPointParameters, the snapshot's RSSI while active, and a settable InactiveValue otherwise.
 */
namespace LorlaTo.Core.Data.Inspector
{
    using Scan;

    internal class RssiFrequencyDiagram : FrequencyDiagram
    {
        /// <summary>
        /// Starts at 0.0; GetInactiveValue reads it on each call, so a change applies to later
        /// queries.
        /// </summary>
        private double m_InactiveValue;

        public double InactiveValue
        {
            get => this.m_InactiveValue;
            set => this.m_InactiveValue = value;
        }

        public RssiFrequencyDiagram(
            Mac bssid)
        : base(bssid)
        {
            this.m_InactiveValue = 0.0;
        }

        protected override double GetMinValue() => AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);

        protected override double GetMaxValue() => AccessPointParameters.GetMaxValue(AccessPointParameterType.Rssi);

        protected override double GetActiveValue(AccessPointScanResult snapshot) => snapshot.Rssi;

        protected override double GetInactiveValue() => this.m_InactiveValue;
    }
}
