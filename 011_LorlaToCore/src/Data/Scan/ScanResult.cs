/*
 * Holds per-access-point scan results keyed by BSSID in a freezable dictionary. Freezing the
 * result freezes the dictionary first and then each stored AccessPointScanResult, so after that
 * neither the entries nor their contents can change.
 */
using System;
using System.Linq;
using System.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Serialization;

namespace LorlaTo.Core.Data.Scan
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class ScanResult : Freezable
    {
        private readonly FreezableDictionary<Mac, AccessPointScanResult> m_Registry;

        public FreezableDictionary<Mac, AccessPointScanResult> Registry
        {
            get
            {
                return m_Registry;
            }
        }

        public ScanResult()
        {
            m_Registry = new FreezableDictionary<Mac, AccessPointScanResult>();
        }
        public ScanResult(int capacity)
        {
            // Zero is a valid capacity; only negative values are rejected.
            if (capacity < 0)
            {
                throw new ParameterException("capacity", capacity);
            }

            m_Registry = new FreezableDictionary<Mac, AccessPointScanResult>(capacity);
        }

        protected override void OnFreeze()
        {
            base.OnFreeze();

            m_Registry.Freeze();

            // The values are enumerated after the registry itself is frozen, so no entry can be
            // added or removed while the loop runs.
            foreach (var apScanResult in m_Registry.Values)
            {
                apScanResult.Freeze();
            }
        }

        private string GetDebuggerDisplay()
        {
            return string.Format("{0}: has {1} element(s)", "ScanResult", m_Registry.Count);
        }
    }
}
