#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Scan;

#endregion

namespace LorlaTo.Core.Data.Inspector
{
    /// <summary>
    /// Represents an Access Point information with RSSI history and diagrams.
    /// </summary>
    /// <remarks>
    /// This class is not thread safe.
    /// Can raise next <see cref="Notifying">notifying</see> events with defined properties in it's arguments: <see cref="Notifying.PropertyChanged">PropertyChanged</see>.
    /// </remarks>
    public class AccessPointDescription : Notifying
    {
        #region Private members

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

        // To calculate Average RSSI in a fast way
        private int m_AverageCounterRate;
        private AdapterDescription m_AverageCounterAdapterDescription;

        private DateTime m_LastPresenceTime;
        private bool m_IsPresent;

        private bool m_IsConnected;
        private bool m_IsChecked;

        private Color m_Color;

        private string m_Alias;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the BSSID.
        /// </summary>
        public Mac Bssid
        {
            get { return m_Bssid; }
        }

        /// <summary>
        /// Gets the SSID
        /// </summary>
        public string Ssid
        {
            get { return m_Ssid; }
        }

        /// <summary>
        /// Gets the flag indicating whether this AP is hidden.
        /// </summary>
        public bool IsHidden
        {
            get { return m_IsHidden; }
        }

        /// <summary>
        /// Gets the access points type, i.e. IBSS or BSS.
        /// </summary>
        public AccessPointType Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// Gets the access points channel.
        /// </summary>
        public Channel Channel
        {
            get { return m_Channel; }
        }

        /// <summary>
        /// Gets the access points physical types.
        /// </summary>
        public PhyType PhyTypes
        {
            get { return m_PhyTypes; }
        }

        /// <summary>
        /// Gets the access points security types.
        /// </summary>
        public SecurityType SecurityTypes
        {
            get { return m_SecurityTypes; }
        }

        /// <summary>
        /// Gets the access points information elements data.
        /// </summary>
        public byte[] IeData
        {
            get { return m_IeData; }
        }

        /// <summary>
        /// Gets the access points RSSI.
        /// </summary>
        public double Rssi
        {
            get { return m_Rssi; }
        }

        /// <summary>
        /// Gets the access points RSSI percentage.
        /// </summary>
        public double RssiPercentage
        {
            get { return m_RssiPercentage; }
        }

        /// <summary>
        /// Gets the calculated average access points RSSI.
        /// </summary>
        public double AverageRssi
        {
            get { return m_AverageRssi; }
        }

        /// <summary>
        /// Gets the minimal values of calculated access points RSSI.
        /// </summary>
        public double MinRssi
        {
            get { return m_MinRssi; }
        }

        /// <summary>
        /// Gets the maximal values of calculated access points RSSI.
        /// </summary>
        public double MaxRssi
        {
            get { return m_MaxRssi; }
        }

        /// <summary>
        /// Gets the access points RSSI time diagram.
        /// </summary>
        public TimeDiagram RssiTimeDiagram
        {
            get { return m_RssiTimeDiagram; }
        }

        /// <summary>
        /// Gets the access points RSSI frequency diagram.
        /// </summary>
        public FrequencyDiagram RssiFrequencyDiagram
        {
            get { return m_RssiFrequencyDiagram; }
        }

        /// <summary>
        /// Gets the access points last presence time.
        /// </summary>
        public DateTime LastPresenceTime
        {
            get { return m_LastPresenceTime; }
        }

        /// <summary>
        /// Gets the access points presence facility.
        /// </summary>
        public bool IsPresent
        {
            get { return m_IsPresent; }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether the access point is connected now.
        /// </summary>
        public bool IsConnected
        {
            get { return m_IsConnected; }
            set
            {
                if (m_IsConnected != value)
                {
                    m_IsConnected = value;

                    RaisePropertyChangedEvent("IsConnected");
                }
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether the access point is checked in a graph.
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;

                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        /// <summary>
        /// Gets or sets the color the access point is using in a graph.
        /// </summary>
        public Color Color
        {
            get { return m_Color; }
            set
            {
                if (m_Color != value)
                {
                    m_Color = value;

                    RaisePropertyChangedEvent("Color");
                }
            }
        }

        /// <summary>
        /// Gets or sets the alias of AP
        /// </summary>
        public string Alias
        {
            get { return m_Alias; }
            set
            {
                if (m_Alias != value)
                {
                    m_Alias = value;

                    RaisePropertyChangedEvent("Alias");
                }
            }
        }

        #endregion
        
        #region .Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointDescription"/> class.
        /// </summary>
        /// <param name="bssid">Access points BSSID.</param>
        public AccessPointDescription(Mac bssid)
        {
            m_Bssid = bssid;

            m_Ssid = null;
            m_IsHidden = false;
            m_Type = AccessPointType.Any;
            m_Channel = Channel.Default;
            m_PhyTypes = PhyType.Unknown;
            m_SecurityTypes = SecurityType.Unknown;
            m_IeData = null;
            // Min starts at the highest possible RSSI and Max at the lowest, so the first real
            // sample sets both of them.
            m_Rssi = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
            m_RssiPercentage = 0;

            m_AverageRssi = 0;
            m_MinRssi = AccessPointParameters.GetMaxValue(AccessPointParameterType.Rssi);
            m_MaxRssi = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi); ;

            m_RssiTimeDiagram = new RssiTimeDiagram(bssid);
            m_RssiFrequencyDiagram = new RssiFrequencyDiagram(bssid);

            m_AverageCounterRate = 0;
            m_AverageCounterAdapterDescription = new AdapterDescription();

            m_LastPresenceTime = DateTime.MinValue;
            m_IsPresent = false;

            m_IsConnected = false;
            m_IsChecked = false;

            m_Color = Color.Default;

            m_Alias = null;
        }

        #endregion

        #region Calculate methods

        /// <summary>
        /// Updates an access point description with the new device records.
        /// </summary>
        /// <param name="record">Record.</param>
        public void UpdateParameters(Record record)
        {
            if (record == null)
            {
                throw new ParameterException("record", record);
            }

            var resumedRecord = record as ResumedRecord;
            if (resumedRecord != null)
            {
                // A different adapter restarts averaging. With the rate at 0, the next average is
                // (avg*0 + r)/1 = r.
                if (m_AverageCounterAdapterDescription != resumedRecord.AdapterDescription)
                {
                    m_AverageCounterAdapterDescription = resumedRecord.AdapterDescription;
                    m_AverageCounterRate = 0;
                }
            }
            else
            {
                var adapterRecord = record as AdapterChangedRecord;
                if (adapterRecord != null)
                {
                    if (m_AverageCounterAdapterDescription != adapterRecord.AdapterDescription)
                    {
                        m_AverageCounterAdapterDescription = adapterRecord.AdapterDescription;
                        m_AverageCounterRate = 0;
                    }
                }
                else
                {
                    var scanRecord = record as ScanResultRecord;
                    // Scan records not newer than the last presence leave the parameters
                    // unchanged. The diagrams below still receive them.
                    if (scanRecord != null && m_LastPresenceTime < scanRecord.Time)
                    {
                        AccessPointScanResult scanResult;
                        if (scanRecord.Result.Registry.TryGetValue(m_Bssid, out scanResult))
                        {
                            m_Ssid = scanResult.Ssid;
                            m_IsHidden = scanResult.IsHidden;
                            m_Type = scanResult.Type;
                            m_Channel = scanResult.Channel;
                            m_PhyTypes = scanResult.PhyTypes;
                            m_SecurityTypes = scanResult.SecurityTypes;
                            m_IeData = scanResult.IeData;
                            m_Rssi = scanResult.Rssi;
                            m_RssiPercentage = AccessPointParameters.GetPercentage(AccessPointParameterType.Rssi, m_Rssi);

                            // Incremental mean that keeps no sample history. Example: average -60
                            // over 3 samples plus a new -52 gives (-180 - 52) / 4 = -58.
                            m_AverageRssi = (m_AverageRssi * m_AverageCounterRate + scanResult.Rssi) / (m_AverageCounterRate + 1);
                            // The frequency diagram shows the current average as its inactive
                            // value.
                            m_RssiFrequencyDiagram.InactiveValue = m_AverageRssi;
                            m_MinRssi = Math.Min(m_MinRssi, scanResult.Rssi);
                            m_MaxRssi = Math.Max(m_MaxRssi, scanResult.Rssi);

                            m_AverageCounterRate++;

                            m_LastPresenceTime = scanRecord.Time;
                            m_IsPresent = true;
                        }
                        else
                        {
                            // When the AP is absent from the scan, Rssi and MinRssi reset to the
                            // default value. The average, MaxRssi and the counter are kept.
                            m_Rssi = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi);
                            m_RssiPercentage = AccessPointParameters.GetPercentage(AccessPointParameterType.Rssi, m_Rssi);
                            m_MinRssi = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi);
                            m_IsPresent = false;
                        }
                    }
                }
            }

            // Both diagrams receive every record type, including adapter and resumed records.
            m_RssiTimeDiagram.UpdateDiagram(record);
            m_RssiFrequencyDiagram.UpdateDiagram(record);
        }

        #endregion

        #region System.Object override methods

        public override string ToString()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .And(m_Bssid, false, true)
                .And(m_Ssid, false, true)
                .And(string.Format("{0:#0.#} dBm", m_Rssi), false, true);
        }

        #endregion
    }

    /// <summary>
    /// Represents an access points changed event arguments.
    /// </summary>
    public class AccessPointsChangedEventArgs : EventArgs
    {
        private readonly List<AccessPointDescription> m_Items;

        /// <summary>
        /// Gets the items.
        /// </summary>
        public IEnumerable<AccessPointDescription> Items
        {
            get { return m_Items; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointsChangedEventArgs"/> class.
        /// </summary>
        /// <param name="items">Items list to save.</param>
        /// <exception cref="ArgumentException"><paramref name="items"/> cannot be null or contains null-elements.</exception>
        public AccessPointsChangedEventArgs(IEnumerable<AccessPointDescription> items)
        {
            // Null items and null elements are rejected. The items are copied into a list, so
            // later changes to the source collection do not alter the event arguments.
            if (items == null || items.Any(o => o == null))
            {
                throw new ParameterException("items", items);
            }

            m_Items = new List<AccessPointDescription>(items);
        }
    }

    /// <summary>
    /// Represents a record of an adapter change.
    /// </summary>
    public class AdapterChangedRecord : Record
    {
        private readonly AdapterDescription m_AdapterDescription;

        /// <summary>
        /// The structure describing adapter driver state.
        /// </summary>
        public AdapterDescription AdapterDescription
        {
            get { return m_AdapterDescription; }
        }

        public AdapterChangedRecord(DateTime time, AdapterDescription description)
            : base(time)
        {
            // The description is stored as given. AccessPointDescription compares it with != to
            // detect an adapter change.
            m_AdapterDescription = description;
        }

        #region Object overriden methods

        public override string ToString()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .And(Time, false, true)
                .And(m_AdapterDescription, false, true);
        }

        #endregion
    }
}
