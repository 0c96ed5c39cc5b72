/*
 * Specializes FrequencyDiagram for one access point's RSSI. The value range comes from the shared
 * RSSI parameter limits, the active value is the scan result's RSSI, and the inactive value is a
 * settable number.
 */
using LorlaTo.Base.Helpers;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Data.Inspector
{
    class RssiFrequencyDiagram : FrequencyDiagram
    {
        private double m_InactiveValue;

        public double InactiveValue
        {
            get
            {
                return m_InactiveValue;
            }
            set
            {
                m_InactiveValue = value;
            }
        }

        public RssiFrequencyDiagram(Mac bssid)
            : base(bssid)
        {
            // The inactive value stays at zero until a caller sets InactiveValue.
            m_InactiveValue = 0;
        }

        protected override double GetMinValue()
        {
            return AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
        }

        protected override double GetMaxValue()
        {
            return AccessPointParameters.GetMaxValue(AccessPointParameterType.Rssi);
        }

        protected override double GetActiveValue(AccessPointScanResult scanResult)
        {
            return scanResult.Rssi;
        }

        /// <summary>
        /// Returns whatever InactiveValue holds, with no range check against the RSSI limits.
        /// </summary>
        protected override double GetInactiveValue()
        {
            return m_InactiveValue;
        }
    }
}
