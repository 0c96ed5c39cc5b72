/*
 * Immutable record of an adapter's connection: the SSID and BSSID of the network it is on and the
 * transfer rate; Default stands for no connection.
 */
using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan
{
    public sealed class AdapterConnectionStateDescription
    {
        public static readonly AdapterConnectionStateDescription Default = new AdapterConnectionStateDescription();

        /// <summary>
        /// The private constructor is the only one that leaves Ssid null, so only Default reports
        /// false here.
        /// </summary>
        public bool IsConnected { get { return m_Ssid != null; } }
        public string Ssid { get { return m_Ssid; } }
        public Mac Bssid { get { return m_Bssid; } }
        public double ConnectionDataTransferRate { get { return m_ConnectionDataTransferRate; } }

        private AdapterConnectionStateDescription() 
        {
            m_Ssid = null;
            m_Bssid = Mac.Default;
            m_ConnectionDataTransferRate = 0.0;
        }

        public AdapterConnectionStateDescription(string ssid, Mac bssid, double rate = 0.0)
        {
            if (ssid == null)
                throw new ParameterException(nameof(ssid), ssid);
            if (!IsDataTransferRateValid(rate))
                throw new ParameterException(nameof(rate), rate);

            m_Ssid = ssid;
            m_Bssid = bssid;
            m_ConnectionDataTransferRate = rate;
        }

        /// <summary>
        /// The rate is shown with at most one decimal, e.g. 6.54 becomes "6.5" and 54.0 becomes
        /// "54".
        /// </summary>
        public override string ToString() { return $"{nameof(AdapterConnectionStateDescription)}: {m_Ssid} :: {m_Bssid} :: {m_ConnectionDataTransferRate:#0.#} Mb/s"; }

        /// <summary>
        /// Rejects NaN, both infinities and negatives; zero is valid.
        /// </summary>
        public static bool IsDataTransferRateValid(double value) { return !Double.IsNaN(value) && !Double.IsInfinity(value) && 0.0 <= value; }

        private readonly string m_Ssid;
        private readonly Mac m_Bssid;
        private readonly double m_ConnectionDataTransferRate;
    }
}
