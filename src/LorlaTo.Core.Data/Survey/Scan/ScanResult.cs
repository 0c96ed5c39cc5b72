/*
 * Holds the per-access-point results of one scan, keyed by Mac. The dictionary is created once and
 * exposed directly, so the scan code fills it and later reads it in place.
 */
using System.Collections.Generic;
using System.Diagnostics;
using LorlaTo.Core.Data;

namespace LorlaTo.Core.Data.Survey.Scan
{
    [DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
    public class ScanResult
    {
        private readonly Dictionary<Mac, AccessPointResult> m_AccessPointResults;

        public Dictionary<Mac, AccessPointResult> AccessPointResults
        {
            get
            {
                return m_AccessPointResults;
            }
        }

        public ScanResult()
        {
            m_AccessPointResults = new Dictionary<Mac, AccessPointResult>();
        }

        private string GetDebuggerDisplay()
        {
            var text = $"{nameof(ScanResult)}: has {m_AccessPointResults.Count} access point(s)";
            return text;
        }
    }
}
