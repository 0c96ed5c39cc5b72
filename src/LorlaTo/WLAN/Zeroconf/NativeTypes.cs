/*
 * Mirrors constants of the native Windows WLAN API as managed enums whose underlying types match
 * the native widths, so values can be marshaled and compared without conversion. Notifications
 * reach WlanNotificationHandler as a WlanNotificationSource flag plus a raw UInt32 code, and the
 * source decides whether the code is read as an ACM or an MSM value. Members without explicit
 * values count up from the one before, so member order is part of the binary contract with the
 * native API.
 */
using System;
using System.Security;

using Microsoft.Win32.SafeHandles;

using LorlaTo.WLAN.Auxiliary;
using LorlaTo.WLAN.Zeroconf;

namespace LorlaTo.WLAN.Zeroconf
{
    internal enum WlanApiVersion : uint
    {
        XpSp2 = 1,
        LongHorn = 2,
    }

    /// <summary>
    /// Implicit numbering gives ScanComplete 7, ScanFail 8, InterfaceArrival 13 and End 28, so
    /// inserting or reordering a member shifts every later code.
    /// </summary>
    internal enum WlanNotificationCodeAcm : uint
    {
        Start = 0,
        AutoconfEnabled,
        AutoconfDisabled,
        BackgroundScanEnabled,
        BackgroundScanDisabled,
        BssTypeChange,
        PowerSettingChange,
        ScanComplete,
        ScanFail,
        ConnectionStart,
        ConnectionComplete,
        ConnectionAttemptFail,
        FilterListChange,
        InterfaceArrival,
        InterfaceRemoval,
        ProfileChange,
        ProfileNameChange,
        ProfilesExhausted,
        NetworkNotAvailable,
        NetworkAvailable,
        Disconnecting,
        Disconnected,
        AdhocNetworkStateChange,
        ProfileUnblocked,
        ScreenPowerChange,
        ProfileBlocked,
        ScanListRefresh,
        OperationalStateChange,
        End,

        // use this if your header does not have the new enums
        v1_enum = 29
    }

    /// <summary>
    /// These numbers overlap with the ACM codes: 7 means RadioStateChange here but ScanComplete
    /// under ACM, so the source flag must be checked before a code is read as either enum.
    /// </summary>
    internal enum WlanNotificationCodeMsm : uint
    {
        Start = 0,
        Associating,
        Associated,
        Authenticating,
        Connected,
        RoamingStart,
        RoamingEnd,
        RadioStateChange,
        SignalQualityChange,
        Disassociating,
        Disconnected,
        PeerJoin,
        PeerLeave,
        AdapterRemoval,
        AdapterOperationModeChange,
        LinkDegraded,
        LinkImproved,
        End,

        // use this if your header does not have the new enums
        v1_enum = 18
    }

    /// <summary>
    /// Backed by uint so the HRESULT 0x80342002 fits, since that value is above the signed int
    /// range.
    /// </summary>
    internal enum Win32ErrorCode : uint
    {
        Success = 0,
        AccessDenied = 5,
        InvalidHandle = 6,
        NotEnoughMemory = 8,
        GenFailure = 31,
        NotSupported = 50,
        InvalidParameter = 87,
        AlreadyExists = 183,
        ServiceNotActive = 1062,
        NotFound = 1168,
        NoMatch = 1169,
        BadProfile = 1206,
        RemoteSessionLimitExceeds = 1220,
        InvalidState = 5023,

        // WiFi specific HRESULT codes
        NdisDot11PowerStateInvalid = 0x80342002,
    }

    /// <summary>
    /// Only Success is named, so any other reason code converts to an unnamed enum value instead of
    /// failing.
    /// </summary>
    internal enum WlanReasonCode : uint
    {
        Success = 0,
    }

    /// <summary>
    /// The bits combine, so 3 reads as Connected | HasProfile.
    /// </summary>
    [Flags]
    internal enum WlanAvailableNetworkFlags : int
    {
        None = 0,
        Connected = 1,
        HasProfile = 2,
    }

    [Flags]
    internal enum WlanProfileInfoFlags : uint
    {
        None = 0x00000000,
        GroupPolicy = 0x00000001,
        PerUser = 0x00000002,
        GetPlainTextKey = 0x00000004,
    }

    /// <summary>
    /// This is not a Flags type. Each right contains the bits of the one before it: 0x20001 is a
    /// subset of 0x20021, which is a subset of 0x70023.
    /// </summary>
    internal enum WlanAccessRights : uint
    {
        Read = 0x20001, //WLAN_READ_ACCESS
        Execute = 0x20021, //WLAN_EXECUTE_ACCESS
        Write = 0x70023, //WLAN_WRITE_ACCESS
    }

    [Flags]
    internal enum WlanConnectionFlags : uint
    {
        NoFlags = 0,
        HiddenNetwork = 0x00000001,
        AdHocJoinOnly = 0x00000002,
        IgnorePrivacyBit = 0x00000004,
        EapolPassthrough = 0x00000008,
        PersistDiscoveryProfile = 0x00000010,
        PersistDiscoveryProfileConnectionModeAuto = 0x00000020,
        PersistDiscoveryProfileOverwriteExisting = 0x00000040,
    }

    [Flags]
    internal enum WlanConnectionNotificationFlags : uint
    {
        NoFlags = 0,
        AdHocNetworkFormed = 0x00000001,
        ConsoleUserProfile = 0x00000004,
    }

    [Flags]
    internal enum WlanGetAvailableNetworksFlags : uint
    {
        NoFlags = 0,
        IncludeAdhocNetworks = 0x1,
        IncludeManualHiddenNetworks = 0x2,
    }

    #region WLAN_CONNECTION_MODE

    internal enum WlanConnectionMode : int
    {
        Profile = 0,
        TemporaryProfile = 1,
        DiscoverySecure = 2,
        DiscoveryUnsecure = 3,
        Auto = 4,
        Invalid = 5,
    }
    #endregion WLAN_CONNECTION_MODE

    #region DOT11_CIPHER_ALGORITHM
    internal enum Dot11CipherAlgorithm : uint
    {
        None = 0x00,
        Wep40 = 0x01,
        Tkip = 0x02,
        Ccmp = 0x04,
        Wep104 = 0x05,
        /// <summary>
        /// WpaUseGroup and RsnUseGroup share 0x100, so ToString on that value may print either
        /// name, and a switch can list only one of them.
        /// </summary>
        WpaUseGroup = 0x100,
        RsnUseGroup = 0x100,
        Wep = 0x101,
        /// <summary>
        /// Values from IhvStart to IhvEnd form a vendor range, and the uint backing type is what
        /// allows 0xffffffff.
        /// </summary>
        IhvStart = 0x80000000,
        IhvEnd = 0xffffffff
    }
    #endregion

    #region DOT11_PHY_TYPE
    internal enum Dot11PhyType : uint
    {
        Unknown = 0,
        /// <summary>
        /// Any is an alias, so Unknown and Any compare equal. No member has the value 9, so a 9
        /// from native code stays unnamed.
        /// </summary>
        Any = Unknown,
        Fhss = 1,
        Dsss = 2,
        IrBaseband = 3,
        Ofdm = 4,
        HrDsss = 5,
        Erp = 6,
        Ht = 7,
        Vht = 8,
        Ofdma = 10,
        IhvStart = 0x80000000,
        IhvEnd = 0xffffffff
    }
    #endregion

    #region WLAN_INTERFACE_OPCODE
    /// <summary>
    /// Values from 1 run on implicitly up to ManagementFrameProtectionCapable at 16; Statistics
    /// then jumps to 0x10000101 and Rssi follows at 0x10000102.
    /// </summary>
    internal enum WlanInterfaceOpCode : int
    {
        AutoconfEnabled = 0x00000001,
        BackgroundScanEnabled,
        MediaStreamingMode,
        RadioState,
        BssType,
        InterfaceState,
        CurrentConnection,
        ChannelNumber,
        SupportedInfrastructureAuthCipherPairs,
        SupportedAdhocAuthCipherPairs,
        SupportedCountryOrRegionStringList,
        CurrentOperationMode,
        SupportedSafeMode,
        CertifiedSafeMode,
        HostedNetworkCapable,
        ManagementFrameProtectionCapable,
        Statistics = 0x10000101,
        Rssi,
    }
    #endregion

    #region WLAN_INTERFACE_STATE
    /// <summary>
    /// NotReady is 0, and the remaining states count up to Authenticating at 7.
    /// </summary>
    internal enum WlanInterfaceState : int
    {
        NotReady = 0,
        Connected,
        AdHocNetworkFormed,
        Disconnecting,
        Disconnected,
        Associating,
        Discovering,
        Authenticating,
    }
    #endregion WLAN_INTERFACE_STATE

    #region DOT11_BSS_TYPE
    /// <summary>
    /// Numbering starts at 1, so default(Dot11BssType) is 0 and matches no member.
    /// </summary>
    internal enum Dot11BssType : int
    {
        Infrastructure = 1,
        Independent = 2,
        Any = 3,
    }
    #endregion DOT11_BSS_TYPE

    #region DOT11_AUTH_ALGORITHM
    /// <summary>
    /// Sae is 9, also named Wpa3Sae.
    /// </summary>
    internal enum Dot11AuthAlgorithm : uint
    {
        Open = 1,
        SharedKey = 2,
        Wpa = 3,
        WpaPsk = 4,
        WpaNone = 5,

        Rsna = 6,
        RsnaPsk = 7,
        Wpa3 = 8,
        Sae = 9,
        Wpa3Sae = Sae,
        Owe = 10,
        Wpa3Ent = 11,

        IhvStart = 0x80000000,
        IhvEnd = 0xffffffff,
    }
    #endregion DOT11_AUTH_ALGORITHM

    #region WLAN_NOTIFICATION_SOURCE

    /// <summary>
    /// All sets the low 16 bits and so includes the four named sources; Acm | Msm is 0x18.
    /// </summary>
    [Flags]
    internal enum WlanNotificationSource : int
    {
        None = 0,
        Acm = 0x00000008, //WLAN_NOTIFICATION_SOURCE_ACM
        Msm = 0x00000010, //WLAN_NOTIFICATION_SOURCE_MSM
        Security = 0x00000020, //WLAN_NOTIFICATION_SOURCE_SECURITY
        Ihv = 0x00000040, //WLAN_NOTIFICATION_SOURCE_IHV
        All = 0x0000FFFF, //WLAN_NOTIFICATION_SOURCE_ALL
    }
    #endregion WLAN_NOTIFICATION_SOURCE

    #region WLAN_INTERFACE_OPCODE_VALUE_TYPE
    /// <summary>
    /// Implicit numbering gives SetByGroupPolicy 1, SetByUser 2 and Invalid 3.
    /// </summary>
    internal enum WlanInterfaceOpCodeValueType : int
    {
        QueryOnly = 0x00000000,
        SetByGroupPolicy,
        SetByUser,
        Invalid,
    }
    #endregion WLAN_INTERFACE_OPCODE_VALUE_TYPE
}
