/*
 * Holds one scanned network's readings and round-trips them through .NET's ISerializable
 * mechanism. The default constructor gives every field a neutral value, and the deserializing
 * constructor chains to it, so any entry absent from the stream keeps that value. Reading walks
 * every entry in the SerializationInfo and accepts either of two key spellings per field.
 * GetObjectData writes only one spelling per field. Instances travel inside Result.Networks, so
 * they are read and written as part of that list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LorlaTo.Infrastructure.LegacyProjectFormat.Types
{
    /// <summary>
    /// The properties below hand out and take the stored references directly, so the PhyTypes list
    /// and IeData array are shared with callers and not copied.
    /// </summary>
    [Serializable]
    public class Network : ISerializable
    {
        public DateTime Time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public string Bssid
        {
            get { return m_Bssid; }
            set { m_Bssid = value; }
        }

        public string Ssid
        {
            get { return m_Ssid; }
            set { m_Ssid = value; }
        }

        public double Rssi
        {
            get { return m_Rssi; }
            set { m_Rssi = value; }
        }

        public uint Channel
        {
            get { return m_Channel; }
            set { m_Channel = value; }
        }

        public List<PhyType> PhyTypes
        {
            get { return m_PhyTypes; }
            set { m_PhyTypes = value; }
        }

        public SecurityType SecurityType
        {
            get { return m_SecurityType; }
            set { m_SecurityType = value; }
        }

        public NetworkType NetworkType
        {
            get { return m_NetworkType; }
            set { m_NetworkType = value; }
        }

        public double HttpDownloadBitsPerSec
        {
            get { return m_HttpDownloadBitsPerSec; }
            set { m_HttpDownloadBitsPerSec = value; }
        }

        public double HttpUploadBitsPerSec
        {
            get { return m_HttpUploadBitsPerSec; }
            set { m_HttpUploadBitsPerSec = value; }
        }

        public double TransmitRateBitsPerSec
        {
            get { return m_TransmitRateBitsPerSec; }
            set { m_TransmitRateBitsPerSec = value; }
        }

        public byte[] IeData
        {
            get { return m_IeData; }
            set { m_IeData = value; }
        }

        /// <summary>
        /// Sets the defaults the deserializing constructor relies on: null references, zero
        /// numbers, Unknown security and Any network type.
        /// </summary>
        public Network()
        {
            this.m_Time = DateTime.MinValue;
            this.m_Bssid = null;
            this.m_Ssid = null;
            this.m_Rssi = 0.0;
            this.m_Channel = 0;
            this.m_PhyTypes = null;
            this.m_SecurityType = SecurityType.Unknown;
            this.m_NetworkType = NetworkType.Any;
            this.m_HttpDownloadBitsPerSec = 0.0;
            this.m_HttpUploadBitsPerSec = 0.0;
            this.m_TransmitRateBitsPerSec = 0.0;
            this.m_IeData = null;
        }

        /// <summary>
        /// Enumerates entries instead of calling GetValue by name, because GetValue throws
        /// SerializationException for an absent key; here absent keys keep their defaults and
        /// unrecognized keys fall through the switch.
        /// </summary>
        protected Network(SerializationInfo info, StreamingContext context) : this()
        {
            // A null info yields an object holding only the default values.
            if (info != null)
            {
                SerializationInfoEnumerator enumerator = info.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    SerializationEntry entry = enumerator.Current;
                    switch (entry.Name)
                    {
                        // Each field accepts either of two key names; if both appear, the one
                        // enumerated last overwrites the other.
                        case "_time":
                        case "Time":
                            m_Time = (DateTime)entry.Value;
                            break;

                        case "_ssid":
                        case "SSID":
                            m_Ssid = (string)entry.Value;
                            break;

                        case "BSSID":
                        case "_bssid":
                            m_Bssid = (string)entry.Value;
                            break;

                        case "_rssi":
                        case "RSSI":
                            m_Rssi = (double)entry.Value;
                            break;

                        // The cast unboxes, so the stored value must be a boxed uint; a boxed int,
                        // say 6, throws InvalidCastException rather than converting.
                        case "_channel":
                        case "Channel":
                            m_Channel = (uint)entry.Value;
                            break;

                        // The list is taken as deserialized, null included, and its elements are
                        // not checked.
                        case "PHYModes":
                        case "_phyModes":
                            m_PhyTypes = (List<PhyType>)entry.Value;
                            break;

                        case "_securityMode":
                        case "SecurityMode":
                            m_SecurityType = (SecurityType)entry.Value;
                            break;

                        case "_networkType":
                        case "NetworkType":
                            m_NetworkType = (NetworkType)entry.Value;
                            break;

                        // The key HttpDownloadSpeed feeds HttpDownloadBitsPerSec, and
                        // HttpUploadSpeed feeds HttpUploadBitsPerSec.
                        case "_HttpDownloadBitsPerSec":
                        case "HttpDownloadSpeed":
                            m_HttpDownloadBitsPerSec = (double)entry.Value;
                            break;

                        case "_HttpUploadBitsPerSec":
                        case "HttpUploadSpeed":
                            m_HttpUploadBitsPerSec = (double)entry.Value;
                            break;

                        case "TransmitRate":
                        case "_TransmitRateBitsPerSec":
                            m_TransmitRateBitsPerSec = (double)entry.Value;
                            break;

                        case "IEData":
                        case "_ieData":
                            m_IeData = (byte[])entry.Value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the second spelling of each key the constructor accepts, so written output reads
        /// back through the same cases; a null info writes nothing.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info != null)
            {
                info.AddValue("Time", m_Time);
                info.AddValue("SSID", m_Ssid);
                info.AddValue("BSSID", m_Bssid);
                info.AddValue("RSSI", m_Rssi);
                info.AddValue("Channel", m_Channel);
                // The explicit Type records the declared type even when the field is null.
                info.AddValue("PHYModes", m_PhyTypes, typeof(List<PhyType>));
                info.AddValue("SecurityMode", m_SecurityType, typeof(SecurityType));
                info.AddValue("NetworkType", m_NetworkType, typeof(NetworkType));
                info.AddValue("HttpDownloadSpeed", m_HttpDownloadBitsPerSec);
                info.AddValue("HttpUploadSpeed", m_HttpUploadBitsPerSec);
                info.AddValue("TransmitRate", m_TransmitRateBitsPerSec);
                info.AddValue("IEData", m_IeData);
            }
        }

        /// <summary>
        /// Backing fields for the properties above; no setter validates, so any value including
        /// null may be stored.
        /// </summary>
        private DateTime m_Time;
        private string m_Bssid;
        private string m_Ssid;
        private double m_Rssi;
        private uint m_Channel;
        private List<PhyType> m_PhyTypes;
        private SecurityType m_SecurityType;
        private NetworkType m_NetworkType;
        private double m_HttpDownloadBitsPerSec;
        private double m_HttpUploadBitsPerSec;
        private double m_TransmitRateBitsPerSec;
        private byte[] m_IeData;
    }
}
