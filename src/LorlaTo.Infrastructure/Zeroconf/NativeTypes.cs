/*
 * Declares managed mirrors of native WLAN structures so the interop marshaler can copy them to and
 * from unmanaged memory field by field in sequential order. Most structs keep their fields private
 * and in native order, exposing read-only properties, and some properties turn raw fields into
 * friendlier values. WlanBssEntryExtended is a managed-only pairing of a BSS entry with its
 * information-element bytes. WlanConnectionParameters has public writable fields so a caller can
 * fill it in. WlanNotification sits in a separate namespace and refers back to the Zeroconf enum.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace LorlaTo.WLAN.Zeroconf
{
    /// <summary>
    /// WLAN_INTERFACE_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WlanInterfaceInfo
    {
        /// <summary>
        /// Field order and sizes must match the native struct exactly. Removing or reordering any
        /// field, even one that is never read, shifts the offsets of every later field.
        /// </summary>
        private Guid m_Guid;
        /// <summary>
        /// With CharSet.Unicode, ByValTStr and SizeConst 256 reserve 256 UTF-16 characters inline.
        /// The managed string ends at the first null character.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        private string m_Description;
        private WlanInterfaceState m_State;

        public Guid Guid => m_Guid;
        public string Description => m_Description;
        public WlanInterfaceState State => m_State;
    }

    /// <summary>
    /// WLAN_ASSOCIATION_ATTRIBUTES; rates are in kbit/s.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WlanAssociationAttributes
    {
        private Dot11Ssid m_Ssid;
        private Dot11BssType m_BssType;
        /// <summary>
        /// Six inline bytes hold the BSSID; any other SizeConst would misplace every field after
        /// it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        private byte[] m_Bssid;
        private Dot11PhyType m_PhyType;
        /// <summary>
        /// These fields have no properties but must stay to keep later offsets right.
        /// </summary>
        private uint m_PhyIndex;
        private uint m_SignalQuality;
        private uint m_ReceivingRate;
        private uint m_TransmittingRate;

        public Dot11Ssid Ssid => m_Ssid;
        public byte[] Bssid => m_Bssid;
        public uint TransmittingRate => m_TransmittingRate;
    }

    /// <summary>
    /// WLAN_CONNECTION_ATTRIBUTES (the security attributes closing it are not read).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WlanConnectionAttributes
    {
        private WlanInterfaceState m_State;
        private WlanConnectionMode m_Mode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        private string m_ProfileName;
        /// <summary>
        /// Embedded inline, not as a pointer, so its whole layout sits inside this struct.
        /// </summary>
        private WlanAssociationAttributes m_AssociationAttributes;

        public string ProfileName => m_ProfileName;
        public WlanAssociationAttributes AssociationAttributes => m_AssociationAttributes;
    }

    /// <summary>
    /// WLAN_RATE_SET: rates in units of 500 kbit/s, the top bit marking basic rates.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WlanRateSet
    {
        private uint m_Length;
        /// <summary>
        /// Rates reads only m_Length / 2 entries, masks off the top bit, and halves the result. For
        /// example, m_Length 4 yields two entries; a raw 0x8002 becomes 2, which is 1.0 Mbit/s, and
        /// a raw 0x006C becomes 108, which is 54.0 Mbit/s.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 126)]
        private ushort[] m_Rates;

        /// <summary>
        /// Rates in Mbit/s; m_Length counts bytes.
        /// </summary>
        public double[] Rates => m_Rates.Take((int)m_Length / sizeof(ushort)).Select(o => (o & 0x7FFF) * 0.5).ToArray();
    }

    /// <summary>
    /// WLAN_BSS_ENTRY; the information elements follow it at IeOffset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WlanBssEntry
    {
        private Dot11Ssid m_Ssid;
        private uint m_PhyId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        private byte[] m_Bssid;
        private Dot11BssType m_BssType;
        private Dot11PhyType m_PhyType;
        private int m_Rssi;
        private uint m_LinkQuality;
        /// <summary>
        /// U1 marshals the flag as one byte. A bool without it marshals as 4 bytes and would shift
        /// every field after it.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        private bool m_HasRegulatoryDomain;
        private ushort m_BeaconPeriod;
        /// <summary>
        /// Sequential layout aligns this 8-byte field to 8 bytes, inserting padding after
        /// m_BeaconPeriod as needed.
        /// </summary>
        private ulong m_Timestamp;
        private ulong m_HostTimestamp;
        private ushort m_CapabilityInformation;
        private uint m_CenterFrequency;
        /// <summary>
        /// The rate set is embedded inline with its full 126-slot array, which makes this struct
        /// large.
        /// </summary>
        private WlanRateSet m_RateSet;
        /// <summary>
        /// The information elements sit at this byte offset from the start of this entry, not from
        /// the start of the list, and span IeSize bytes.
        /// </summary>
        private uint m_IeOffset;
        private uint m_IeSize;

        public Dot11Ssid Ssid => m_Ssid;
        public uint PhyId => m_PhyId;
        public byte[] Bssid => m_Bssid;
        public Dot11BssType BssType => m_BssType;
        public Dot11PhyType PhyType => m_PhyType;
        public int Rssi => m_Rssi;
        public uint LinkQuality => m_LinkQuality;
        public bool HasRegulatoryDomain => m_HasRegulatoryDomain;
        public ushort BeaconPeriod => m_BeaconPeriod;
        public ulong Timestamp => m_Timestamp;
        public ulong HostTimestamp => m_HostTimestamp;
        public ushort CapabilityInformation => m_CapabilityInformation;
        /// <summary>
        /// In kHz.
        /// </summary>
        public uint CenterFrequency => m_CenterFrequency;
        public WlanRateSet RateSet => m_RateSet;
        public uint IeOffset => m_IeOffset;
        public uint IeSize => m_IeSize;
    }

    /// <summary>
    /// A BSS entry with its information elements copied out of the native list.
    /// </summary>
    internal struct WlanBssEntryExtended
    {
        /// <summary>
        /// Has no StructLayout because it is never marshaled. It holds a managed array reference
        /// next to the native entry.
        /// </summary>
        private WlanBssEntry m_BssEntry;
        private byte[] m_IeData;

        public WlanBssEntry BssEntry => m_BssEntry;
        public byte[] IeData => m_IeData;

        /// <summary>
        /// Stores the given array reference as is, so a caller who later changes that array changes
        /// IeData too.
        /// </summary>
        public WlanBssEntryExtended(WlanBssEntry entry, byte[] ieData)
        {
            m_BssEntry = entry;
            m_IeData = ieData;
        }
    }

    /// <summary>
    /// WLAN_AVAILABLE_NETWORK.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WlanAvailableNetwork
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        private string m_ProfileName;
        private Dot11Ssid m_Ssid;
        private Dot11BssType m_BssType;
        private uint m_BssidCount;
        /// <summary>
        /// A plain bool here marshals as a 4-byte value, unlike the U1 flag in WlanBssEntry.
        /// </summary>
        private bool m_IsNetworkConnectable;
        private uint m_NotConnectableReasonCode;
        private uint m_PhyTypesCount;
        /// <summary>
        /// Always eight slots, of which only m_PhyTypesCount are meaningful.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        private Dot11PhyType[] m_PhyTypes;
        private bool m_IsPhyTypesNotCompleted;
        private uint m_RssiQuality;
        private bool m_IsSecurityEnabled;
        private Dot11AuthAlgorithm m_DefaultAuthAlgorithm;
        private Dot11CipherAlgorithm m_DefaultCipherAlgorithm;
        private uint m_Flags;
        /// <summary>
        /// Never read, but it keeps the managed size equal to the native one.
        /// </summary>
        private uint m_Reserved;

        public string ProfileName => m_ProfileName;
        public Dot11Ssid Ssid => m_Ssid;
        public Dot11BssType BssType => m_BssType;
        public uint BssidCount => m_BssidCount;
        public bool IsNetworkConnectable => m_IsNetworkConnectable;
        public uint NotConnectableReasonCode => m_NotConnectableReasonCode;
        /// <summary>
        /// Returns the first m_PhyTypesCount slots, for example two types when the count is 2. Take
        /// stops at the array's eight elements if the count is larger.
        /// </summary>
        public Dot11PhyType[] PhyTypes => m_PhyTypes.Take((int)m_PhyTypesCount).ToArray();
        public bool IsPhyTypesNotCompleted => m_IsPhyTypesNotCompleted;
        public uint RssiQuality => m_RssiQuality;
        public bool IsSecurityEnabled => m_IsSecurityEnabled;
        public Dot11AuthAlgorithm DefaultAuthAlgorithm => m_DefaultAuthAlgorithm;
        public Dot11CipherAlgorithm DefaultCipherAlgorithm => m_DefaultCipherAlgorithm;
        public uint Flags => m_Flags;
    }

    /// <summary>
    /// WLAN_PROFILE_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WlanProfileInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        private string m_ProfileName;
        private uint m_Flags;

        public string ProfileName => m_ProfileName;
    }

    /// <summary>
    /// WLAN_CONNECTION_NOTIFICATION_DATA, the data of the ACM connection notifications.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WlanConnectionNotification
    {
        private WlanConnectionMode m_Mode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        private string m_ProfileName;
        private Dot11Ssid m_Ssid;
        private Dot11BssType m_BssType;
        /// <summary>
        /// Also a 4-byte BOOL by default marshaling, which places m_ReasonCode correctly.
        /// </summary>
        private bool m_IsSecurityEnabled;
        private uint m_ReasonCode;

        public string ProfileName => m_ProfileName;
    }

    /// <summary>
    /// WLAN_CONNECTION_PARAMETERS.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WlanConnectionParameters
    {
        /// <summary>
        /// Unlike the read-only structs above, these fields are public so a caller can build the
        /// parameters.
        /// </summary>
        public WlanConnectionMode Mode;
        /// <summary>
        /// LPWStr marshals a pointer to a null-terminated UTF-16 string instead of an inline
        /// buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Profile;
        /// <summary>
        /// Raw pointers are passed through unchanged, so whoever sets them owns the unmanaged
        /// memory they point to.
        /// </summary>
        public IntPtr Ssid;
        public IntPtr DesiredBssidList;
        public Dot11BssType BssType;
        public uint Flags;
    }
}

namespace LorlaTo.WLAN.Auxiliary
{
    /// <summary>
    /// WLAN_NOTIFICATION_DATA, which Zeroconf's WlanNotificationCallback reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WlanNotification
    {
        /// <summary>
        /// Qualified with Zeroconf because the enum lives in the other namespace.
        /// </summary>
        public Zeroconf.WlanNotificationSource Source;
        public uint Code;
        public Guid InterfaceGuid;
        public uint DataSize;
        /// <summary>
        /// Points to DataSize bytes whose structure depends on Source and Code. Connection
        /// notifications, for example, carry a WlanConnectionNotification.
        /// </summary>
        public IntPtr Data;
    }
}
