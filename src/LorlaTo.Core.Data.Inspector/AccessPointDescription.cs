/*
 * Tracks one access point, identified by its BSSID, as records are fed into it. UpdateParameters
 * is the single entry point for scan data. Resume and adapter-change records can restart the
 * running RSSI average. Scan-result records either copy this BSSID's latest values or mark it
 * absent. Every record is then passed to the time and frequency diagrams, which keep their own
 * state. The four settable properties (connection, check state, color, alias) raise change
 * notifications, while the scan-derived values change silently inside UpdateParameters.
 */
using System;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using LorlaTo.Core.Data.Scan;

namespace LorlaTo.Core.Data.Inspector
{
    public class AccessPointDescription : Notifying
    {
        /// <summary>
        /// Fixed at construction; each record's scan registry is searched with this key, and both
        /// diagrams are created with the same key.
        /// </summary>
        private readonly Mac m_Bssid;
        private string m_Ssid;
        private bool m_IsHidden;
        private AccessPointType m_Type;
        private Channel m_Channel;
        private PhyType m_PhyTypes;
        private SecurityType m_SecurityTypes;
        private byte[] m_IeData;
        private double m_Rssi;
        private double m_RssiPercentage;
        private double m_AverageRssi;
        private double m_MinRssi;
        private double m_MaxRssi;
        private readonly RssiTimeDiagram m_RssiTimeDiagram;
        private readonly RssiFrequencyDiagram m_RssiFrequencyDiagram;

        /// <summary>
        /// Number of samples folded into m_AverageRssi since the last reset; it weights the old
        /// average in the running-mean formula and is zeroed whenever the adapter description
        /// changes.
        /// </summary>
        private int m_AverageCounterRate;
        /// <summary>
        /// The adapter the current average belongs to; it is compared on every resume or
        /// adapter-change record to decide whether the average must restart.
        /// </summary>
        private AdapterDescription m_AverageCounterAdapterDescription;

        /// <summary>
        /// Time of the newest scan record that contained this BSSID; it stays DateTime.MinValue
        /// until the first sighting, so any later-timed scan record passes the time check.
        /// </summary>
        private DateTime m_LastPresenceTime;
        private bool m_IsPresent;

        private bool m_IsConnected;
        private bool m_IsChecked;
        private Color m_Color;
        private string m_Alias;

        public Mac Bssid
        {
            get { return m_Bssid; }
        }

        public string Ssid
        {
            get { return m_Ssid; }
        }

        public bool IsHidden
        {
            get { return m_IsHidden; }
        }

        public AccessPointType Type
        {
            get { return m_Type; }
        }

        public Channel Channel
        {
            get { return m_Channel; }
        }

        public PhyType PhyTypes
        {
            get { return m_PhyTypes; }
        }

        public SecurityType SecurityTypes
        {
            get { return m_SecurityTypes; }
        }

        public byte[] IeData
        {
            get { return m_IeData; }
        }

        public double Rssi
        {
            get { return m_Rssi; }
        }

        public double RssiPercentage
        {
            get { return m_RssiPercentage; }
        }

        public double AverageRssi
        {
            get { return m_AverageRssi; }
        }

        public double MinRssi
        {
            get { return m_MinRssi; }
        }

        public double MaxRssi
        {
            get { return m_MaxRssi; }
        }

        public TimeDiagram RssiTimeDiagram
        {
            get { return m_RssiTimeDiagram; }
        }

        public FrequencyDiagram RssiFrequencyDiagram
        {
            get { return m_RssiFrequencyDiagram; }
        }

        public DateTime LastPresenceTime
        {
            get { return m_LastPresenceTime; }
        }

        public bool IsPresent
        {
            get { return m_IsPresent; }
        }

        /// <summary>
        /// The setter raises a notification only when the value actually changes; IsChecked, Color
        /// and Alias follow the same pattern.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return m_IsConnected;
            }
            set
            {
                if (m_IsConnected != value)
                {
                    m_IsConnected = value;
                    RaisePropertyChangedEvent("IsConnected");
                }
            }
        }

        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        public Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                if (m_Color != value)
                {
                    m_Color = value;
                    RaisePropertyChangedEvent("Color");
                }
            }
        }

        public string Alias
        {
            get
            {
                return m_Alias;
            }
            set
            {
                if (m_Alias != value)
                {
                    m_Alias = value;
                    RaisePropertyChangedEvent("Alias");
                }
            }
        }

        public AccessPointDescription(Mac bssid)
        {
            m_Bssid = bssid;
            m_Ssid = null;
            m_IsHidden = default(bool);
            m_Type = default(AccessPointType);
            m_Channel = Channel.Default;
            m_PhyTypes = default(PhyType);
            m_SecurityTypes = default(SecurityType);
            m_IeData = null;
            // m_Rssi starts at the parameter's minimum, and m_MinRssi/m_MaxRssi start inverted
            // (min at the maximum, max at the minimum), so the first sample passed to Math.Min and
            // Math.Max replaces both.
            m_Rssi = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
            m_RssiPercentage = 0.0;
            m_AverageRssi = 0.0;
            m_MinRssi = AccessPointParameters.GetMaxValue(AccessPointParameterType.Rssi);
            m_MaxRssi = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
            m_RssiTimeDiagram = new RssiTimeDiagram(bssid);
            m_RssiFrequencyDiagram = new RssiFrequencyDiagram(bssid);
            m_AverageCounterRate = 0;
            m_AverageCounterAdapterDescription = default(AdapterDescription);
            m_LastPresenceTime = DateTime.MinValue;
            m_IsPresent = default(bool);
            m_IsConnected = default(bool);
            m_IsChecked = default(bool);
            m_Color = Color.Default;
            m_Alias = null;
        }

        /// <summary>
        /// Throws ParameterException for a null record; a record of any type other than the three
        /// handled here reaches only the diagrams.
        /// </summary>
        public void UpdateParameters(Record record)
        {
            if (record == null)
            {
                throw new ParameterException("record", record);
            }

            // Resume and adapter-change records are handled the same way: if the adapter differs
            // from the one the average was built on, the counter is zeroed, so the next sample
            // replaces the average instead of blending with earlier readings.
            var resumedRecord = record as ResumedRecord;
            if (resumedRecord != null)
            {
                if (m_AverageCounterAdapterDescription != resumedRecord.AdapterDescription)
                {
                    m_AverageCounterAdapterDescription = resumedRecord.AdapterDescription;
                    m_AverageCounterRate = 0;
                }
            }
            else
            {
                var adapterChangedRecord = record as AdapterChangedRecord;
                if (adapterChangedRecord != null)
                {
                    if (m_AverageCounterAdapterDescription != adapterChangedRecord.AdapterDescription)
                    {
                        m_AverageCounterAdapterDescription = adapterChangedRecord.AdapterDescription;
                        m_AverageCounterRate = 0;
                    }
                }
                else
                {
                    var scanResultRecord = record as ScanResultRecord;
                    if (scanResultRecord != null)
                    {
                        // Scan records that are not newer than the last sighting leave this
                        // description's fields untouched, though the diagrams below still receive
                        // them.
                        if (m_LastPresenceTime < scanResultRecord.Time)
                        {
                            AccessPointScanResult result;
                            if (scanResultRecord.Result.Registry.TryGetValue(m_Bssid, out result))
                            {
                                m_Ssid = result.Ssid;
                                m_IsHidden = result.IsHidden;
                                m_Type = result.Type;
                                m_Channel = result.Channel;
                                m_PhyTypes = result.PhyTypes;
                                m_SecurityTypes = result.SecurityTypes;
                                m_IeData = result.IeData;
                                m_Rssi = result.Rssi;
                                m_RssiPercentage = AccessPointParameters.GetPercentage(AccessPointParameterType.Rssi, m_Rssi);
                                // Uses the counter before the increment below: an average of -60
                                // over 3 samples plus a new reading of -70 gives (-60·3 − 70)/4 =
                                // -62.5; right after a reset (counter 0) the result is simply the
                                // new reading.
                                m_AverageRssi = (m_AverageRssi * m_AverageCounterRate + result.Rssi) / (m_AverageCounterRate + 1);

                                // Set before the diagrams are updated at the end of this method,
                                // so the frequency diagram already holds the new average when it
                                // processes this same record.
                                m_RssiFrequencyDiagram.InactiveValue = m_AverageRssi;
                                m_MinRssi = Math.Min(m_MinRssi, result.Rssi);
                                m_MaxRssi = Math.Max(m_MaxRssi, result.Rssi);

                                ++m_AverageCounterRate;

                                // Only a sighting advances m_LastPresenceTime, so while the BSSID
                                // stays absent every later scan record passes the time check and
                                // runs the absent branch again.
                                m_LastPresenceTime = scanResultRecord.Time;
                                m_IsPresent = true;
                            }
                            else
                            {
                                // Absent from this scan: the current RSSI and the minimum fall
                                // back to the parameter's default and presence is cleared, while
                                // SSID, channel, average and maximum keep their last seen values.
                                m_Rssi = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi);
                                m_RssiPercentage = AccessPointParameters.GetPercentage(AccessPointParameterType.Rssi, m_Rssi);
                                m_MinRssi = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi);

                                m_IsPresent = false;
                            }
                        }
                    }
                }
            }

            // Both diagrams receive every record, whatever its type and whether or not the time
            // check above passed.
            m_RssiTimeDiagram.UpdateDiagram(record);
            m_RssiFrequencyDiagram.UpdateDiagram(record);
        }

        public override string ToString()
        {
            // With an RSSI of -67.0 the last part reads "-67 dBm"; a null SSID prints as empty
            // text.
            return String.Format("{0}: {1} :: {2} :: {3:#0.#} dBm", "AccessPointDescription", m_Bssid, m_Ssid, m_Rssi);
        }
    }
}
