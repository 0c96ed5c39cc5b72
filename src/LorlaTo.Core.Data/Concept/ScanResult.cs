/*
 * Holds one scan's results, one AccessPointResult per Mac key. Two derived views come from these
 * results. The first is a weight description built from each result's WeightBundle; the property
 * builds it on first read and caches it. The second is each result's Interference:
 * RecalculateInterferenceValues sets it to the strongest Rssi heard from another device on an
 * intersecting channel. Both read the dictionary as it stands when they run, so fill it first.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LorlaTo.Core.Heatmaps;

namespace LorlaTo.Core.Data.Concept
{
    [DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
    public class ScanResult
    {
        #region [Private fields]

        /// <summary>
        /// Stays null until the WeightDescription property first runs; nothing here resets it, so
        /// later dictionary edits don't reach the cached copy.
        /// </summary>
        private WeightDescription m_WeightDescription;

        #endregion

        #region [Public members]

        public Dictionary<Mac, AccessPointResult> AccessPointResults { get; } = new Dictionary<Mac, AccessPointResult>();

        #endregion

        #region [Constructors]

        public ScanResult()
        {
            m_WeightDescription = null;
        }

        public WeightDescription WeightDescription
        {
            get
            {
                if (m_WeightDescription == null)
                {
                    m_WeightDescription = GetWeightDescription();
                }
                return m_WeightDescription;
            }
        }

        #endregion

        /// <summary>
        /// Extract weight description from current data
        /// </summary>
        /// <returns>Weight description</returns>
        public WeightDescription GetWeightDescription()
        {
            // Builds a new WeightDescription on every call, unlike the cached property.
            return new WeightDescription(
                AccessPointResults.ToDictionary(o => o.Key, o => o.Value.WeightBundle));
        }

        /// <summary>
        /// Recalculate current interference values
        /// </summary>
        public void RecalculateInterferenceValues()
        {
            foreach (AccessPointResult accessPointResult1 in AccessPointResults.Values)
            {
                double interference;
                // An access point still at the default Rssi gets the default Interference instead
                // of a computed one.
                if (accessPointResult1.Rssi == AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi))
                {
                    interference = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Interference);
                }
                else
                {
                    // Starts at the minimum, so the result stays at the minimum when no other
                    // device shares an intersecting channel.
                    interference = AccessPointParameters.GetMinValue(AccessPointParameterType.Interference);

                    foreach (AccessPointResult accessPointResult2 in AccessPointResults.Values)
                    {
                        // Skips the result itself and other BSSIDs of the same device. For
                        // example, with a at -60 and b at -70 on channels that intersect this one,
                        // the result is -60, provided both exceed the minimum.
                        if (!ReferenceEquals(accessPointResult2, accessPointResult1)
                            && !Mac.IsSameDevice(accessPointResult2.Bssid, accessPointResult1.Bssid)
                            && Channel.IsIntersects(accessPointResult2.Channel, accessPointResult1.Channel)
                            && interference < accessPointResult2.Rssi)
                        {
                            interference = accessPointResult2.Rssi;
                        }
                    }
                }
                // Overwrites the old value each time, so the method can be run again after results
                // change.
                accessPointResult1.Interference = interference;
            }
        }

        

        #region . DebuggerDisplay concept .

        private string GetDebuggerDisplay()
        {
            return $"{nameof(ScanResult)}: has {AccessPointResults.Count} access point(s)";
        }

        #endregion
    }

}
