/*
 * Settings for one scan: the probe and attempt counts, whether hidden networks are included, the
 * active scan mode with its delay and target networks, and the HTTP and iperf test settings.
 */
using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Data.Concept
{
    public class ScanOptions
    {
        public int ProbeCount { get; set; }
        public int AttemptCount { get; set; }

        public bool IsHiddenIncluded { get; set; }

        public ActiveScanType ActiveScanTypeCurrent { get; set; }

        public TimeSpan ActiveScanDelay { get; set; }
        /// <summary>
        /// Never null; it is filled in place.
        /// </summary>
        public List<string> ActiveScanNetworks { get; } = new List<string>();

        public ActiveScanHttpSpeedTestOptions Http { get; set; }

        public ActiveScanIperfSpeedTestOptions Iperf { get; set; }

        #region Constructors

        public ScanOptions()
        {
        }

        #endregion
    }
}
