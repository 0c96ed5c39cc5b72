/*
 * Holds one set of access point measurements, such as signal, interference, noise, transmit and
 * throughput figures, with a single stored value per measured parameter type. Every field starts
 * from the default that AccessPointParameters gives for its type, and a value counts as present
 * only when it lies strictly above that type's minimum from AccessPointParameters. SIR and SNR are
 * not stored; they are worked out on each read from the stored RSSI, interference and noise. The
 * indexer maps AccessPointParameterType to these values, and TryGetParameterValue pairs an indexer
 * read with HasParameterValue so callers get the value and its presence together.
 */
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data;
using System;
using System.Diagnostics;
using System.Linq;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>
    /// Represent a box with wardriving data
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class WgBox
    {
        /// <summary>
        /// One shared box built with the constructor defaults; WgPack's indexer hands out this same
        /// instance for any bssid it has no entry for. Because every setter is public, a change
        /// made through this instance is seen by every holder of it.
        /// </summary>
        public static readonly WgBox Default = new WgBox();

        /// <summary>
        /// Raw stored values, one per stored parameter type; SIR and SNR have no field of their own
        /// and are derived from these on each read.
        /// </summary>
        private double m_Rssi;
        private double m_Interference;
        private double m_Noise;
        private double m_Transmit;
        private double m_Download;
        private double m_Upload;
        private double m_IperfTcpDownload;
        private double m_IperfTcpUpload;
        private double m_IperfUdpDownload;
        private double m_IperfUdpUpload;
        private double m_IperfUdpJitter;

        /// <summary>
        /// RSSI
        /// </summary>
        public double Rssi
        {
            get { return m_Rssi; }
            set { m_Rssi = value; }
        }

        /// <summary>
        /// Interference
        /// </summary>
        public double Interference
        {
            get { return m_Interference; }
            set { m_Interference = value; }
        }

        /// <summary>
        /// SIR
        /// </summary>
        public double Sir
        {
            get
            {
                // Each operand is first raised to at least its type's minimum, so a value below
                // the minimum is treated as the minimum. For example, with minimums of -100 for
                // both, RSSI -110 and interference -95 give max(-110, -100) - max(-95, -100) =
                // -100 - (-95) = -5.
                double rssi = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
                double interference = AccessPointParameters.GetMinValue(AccessPointParameterType.Interference);
                return Math.Max(m_Rssi, rssi) - Math.Max(m_Interference, interference);
            }
        }

        /// <summary>
        /// Noise
        /// </summary>
        public double Noise
        {
            get { return m_Noise; }
            set { m_Noise = value; }
        }

        /// <summary>
        /// SNR
        /// </summary>
        public double Snr
        {
            get
            {
                // Same clamping as Sir but with noise in place of interference: with minimums of
                // -100, RSSI -60 and noise -120 give -60 - (-100) = 40.
                double rssi = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
                double noise = AccessPointParameters.GetMinValue(AccessPointParameterType.Noise);
                return Math.Max(m_Rssi, rssi) - Math.Max(m_Noise, noise);
            }
        }

        /// <summary>
        /// Transmit
        /// </summary>
        public double Transmit
        {
            get { return m_Transmit; }
            set { m_Transmit = value; }
        }

        /// <summary>
        /// Download
        /// </summary>
        public double Download
        {
            get { return m_Download; }
            set { m_Download = value; }
        }

        /// <summary>
        /// Upload
        /// </summary>
        public double Upload
        {
            get { return m_Upload; }
            set { m_Upload = value; }
        }

        /// <summary>
        /// Iperf TCP Download
        /// </summary>
        public double IperfTcpDownload
        {
            get { return m_IperfTcpDownload; }
            set { m_IperfTcpDownload = value; }
        }

        /// <summary>
        /// Iperf TCP Upload
        /// </summary>
        public double IperfTcpUpload
        {
            get { return m_IperfTcpUpload; }
            set { m_IperfTcpUpload = value; }
        }

        /// <summary>
        /// Iperf UDP Download
        /// </summary>
        public double IperfUdpDownload
        {
            get { return m_IperfUdpDownload; }
            set { m_IperfUdpDownload = value; }
        }

        /// <summary>
        /// Iperf UDP Upload
        /// </summary>
        public double IperfUdpUpload
        {
            get { return m_IperfUdpUpload; }
            set { m_IperfUdpUpload = value; }
        }

        /// <summary>
        /// Iperf UDP Jitter
        /// </summary>
        public double IperfUdpJitter
        {
            get { return m_IperfUdpJitter; }
            set { m_IperfUdpJitter = value; }
        }

        /// <summary>
        /// Gets or sets <see cref="WgBox"/> parameter with given type
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="type"/> is invalid type</exception>
        public double this[AccessPointParameterType type]
        {
            get
            {
                // The Sir and Snr cases repeat the formulas of the Sir and Snr properties, so a
                // change to either formula has to be made in both places to keep the indexer and
                // the properties in agreement.
                double result;
                switch (type)
                {
                    case AccessPointParameterType.Rssi:
                        result = m_Rssi;
                        break;
                    case AccessPointParameterType.Interference:
                        result = m_Interference;
                        break;
                    case AccessPointParameterType.Sir:
                        {
                            double rssi = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
                            double interference = AccessPointParameters.GetMinValue(AccessPointParameterType.Interference);
                            result = Math.Max(m_Rssi, rssi) - Math.Max(m_Interference, interference);
                            break;
                        }
                    case AccessPointParameterType.Noise:
                        result = m_Noise;
                        break;
                    case AccessPointParameterType.Snr:
                        {
                            double rssi = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
                            double noise = AccessPointParameters.GetMinValue(AccessPointParameterType.Noise);
                            result = Math.Max(m_Rssi, rssi) - Math.Max(m_Noise, noise);
                            break;
                        }
                    case AccessPointParameterType.Transmit:
                        result = m_Transmit;
                        break;
                    case AccessPointParameterType.Download:
                        result = m_Download;
                        break;
                    case AccessPointParameterType.Upload:
                        result = m_Upload;
                        break;
                    case AccessPointParameterType.IperfTcpDownload:
                        result = m_IperfTcpDownload;
                        break;
                    case AccessPointParameterType.IperfTcpUpload:
                        result = m_IperfTcpUpload;
                        break;
                    case AccessPointParameterType.IperfUdpDownload:
                        result = m_IperfUdpDownload;
                        break;
                    case AccessPointParameterType.IperfUdpUpload:
                        result = m_IperfUdpUpload;
                        break;
                    case AccessPointParameterType.IperfUdpJitter:
                        result = m_IperfUdpJitter;
                        break;
                    default:
                        // Reached for any enum value not listed above, including an integer cast
                        // to AccessPointParameterType that names no member.
                        throw new ParameterException(nameof(type), type);
                }
                return result;
            }
            set
            {
                // There is no case for Sir or Snr here, so assigning either one falls through to
                // the default branch and throws ParameterException; the derived values change only
                // by setting Rssi, Interference or Noise.
                switch (type)
                {
                    case AccessPointParameterType.Rssi:
                        m_Rssi = value;
                        break;
                    case AccessPointParameterType.Interference:
                        m_Interference = value;
                        break;
                    case AccessPointParameterType.Noise:
                        m_Noise = value;
                        break;
                    case AccessPointParameterType.Transmit:
                        m_Transmit = value;
                        break;
                    case AccessPointParameterType.Download:
                        m_Download = value;
                        break;
                    case AccessPointParameterType.Upload:
                        m_Upload = value;
                        break;
                    case AccessPointParameterType.IperfTcpDownload:
                        m_IperfTcpDownload = value;
                        break;
                    case AccessPointParameterType.IperfTcpUpload:
                        m_IperfTcpUpload = value;
                        break;
                    case AccessPointParameterType.IperfUdpDownload:
                        m_IperfUdpDownload = value;
                        break;
                    case AccessPointParameterType.IperfUdpUpload:
                        m_IperfUdpUpload = value;
                        break;
                    case AccessPointParameterType.IperfUdpJitter:
                        m_IperfUdpJitter = value;
                        break;
                    default:
                        throw new ParameterException(nameof(type), type);
                }
            }
        }

        /// <summary>
        /// Default constructor.
        /// Creates a <see cref="WgBox"/> object with default parameter values.
        /// </summary>
        public WgBox()
        {
            // Each field is filled from its own type's default, so a new box reports
            // HasParameterValue true for a type only if that default lies above the type's
            // minimum.
            m_Rssi = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi);
            m_Interference = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Interference);
            m_Noise = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Noise);
            m_Transmit = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Transmit);
            m_Download = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Download);
            m_Upload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Upload);
            m_IperfTcpDownload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpDownload);
            m_IperfTcpUpload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpUpload);
            m_IperfUdpDownload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpDownload);
            m_IperfUdpUpload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpUpload);
            m_IperfUdpJitter = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpJitter);
        }

        /// <summary>
        /// Checks whether or not has particular parameter's value.
        /// </summary>
        /// <param name="type">Parameter's type</param>
        /// <exception cref="ParameterException"><paramref name="type"/> is invalid type</exception>
        public bool HasParameterValue(AccessPointParameterType type)
        {
            // Presence is a strict comparison: a stored value equal to its type's minimum counts
            // as absent, as does anything below it.
            bool result;
            switch (type)
            {
                case AccessPointParameterType.Rssi:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) < m_Rssi;
                    break;
                case AccessPointParameterType.Interference:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.Interference) < m_Interference;
                    break;
                case AccessPointParameterType.Sir:
                    // SIR is treated as present whenever RSSI is, regardless of interference; if
                    // interference is at or below its minimum, the Sir read simply uses the
                    // interference minimum in its subtraction.
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) < m_Rssi;
                    break;
                case AccessPointParameterType.Noise:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.Noise) < m_Noise;
                    break;
                case AccessPointParameterType.Snr:
                    // SNR presence likewise depends on RSSI alone, with a noise value at or below
                    // its minimum replaced by the noise minimum when Snr is read.
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) < m_Rssi;
                    break;
                case AccessPointParameterType.Transmit:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.Transmit) < m_Transmit;
                    break;
                case AccessPointParameterType.Download:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.Download) < m_Download;
                    break;
                case AccessPointParameterType.Upload:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.Upload) < m_Upload;
                    break;
                case AccessPointParameterType.IperfTcpDownload:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.IperfTcpDownload) < m_IperfTcpDownload;
                    break;
                case AccessPointParameterType.IperfTcpUpload:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.IperfTcpUpload) < m_IperfTcpUpload;
                    break;
                case AccessPointParameterType.IperfUdpDownload:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.IperfUdpDownload) < m_IperfUdpDownload;
                    break;
                case AccessPointParameterType.IperfUdpUpload:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.IperfUdpUpload) < m_IperfUdpUpload;
                    break;
                case AccessPointParameterType.IperfUdpJitter:
                    result = AccessPointParameters.GetMinValue(AccessPointParameterType.IperfUdpJitter) < m_IperfUdpJitter;
                    break;
                default:
                    throw new ParameterException(nameof(type), type);
            }
            return result;
        }

        /// <summary>
        /// Tries to get value of the particular parameter
        /// </summary>
        /// <param name="type">Parameter's type</param>
        /// <param name="value">Parameter's value</param>
        /// <returns>true - valid value is got</returns>
        /// <exception cref="ParameterException"><paramref name="type"/> is invalid type</exception>
        public bool TryGetParameterValue(AccessPointParameterType type, out double value)
        {
            // The indexer runs first, so an unlisted type throws there before the presence check;
            // value is assigned even when the method then returns false, so callers must test the
            // result before using it.
            value = this[type];
            return HasParameterValue(type);
        }

        #region Debugger

        /// <summary>
        /// For debugger
        /// </summary>
        private string GetDebuggerDisplay()
        {
            // Always shows the same fixed text in the debugger, with none of the stored values.
            return "WgBox";
        }

        #endregion Debugger
    }
}
