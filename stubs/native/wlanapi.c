/*
 * Stand-in for wlanapi.dll, Windows' native Wi-Fi API (a device), as 040's Zeroconf/Wlan.cs calls
 * it for 015's WlanServiceProvider. One simulated interface, never connected, sees two simulated
 * access points whose information elements are real 802.11 encodings, so that the IE parser reads
 * them as it reads a real beacon: "Home" (2.4 GHz, channel 6, 20 MHz, 802.11n, WPA2-Personal, WPS)
 * and "Office" (5 GHz, channel 36, 80 MHz, 802.11ax, WPA2/WPA3-Personal). A handle can be opened,
 * notifications registered, the interface listed and queried for its state, and a scan started:
 * its ScanComplete notification comes on another thread, as Windows sends it. The BSS and available
 * network lists give the two networks; the profile list is empty; no profile can be read or set and
 * no connection made (ERROR_NOT_FOUND, ERROR_NOT_SUPPORTED).
 * The structures follow 040's NativeTypes.cs (WLAN_*) and 019's Dot11Bss.cs (DOT11_SSID), LP64 on
 * x86-64 and Arm64 alike; lists are malloc'd and freed by WlanFreeMemory.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

enum { ERROR_INVALID_HANDLE = 6, ERROR_NOT_ENOUGH_MEMORY = 8, ERROR_NOT_SUPPORTED = 50, ERROR_INVALID_PARAMETER = 87,
       ERROR_NOT_FOUND = 1168, ERROR_INVALID_STATE = 5023 };
enum { SOURCE_ACM = 0x08, ACM_SCAN_COMPLETE = 7, STATE_DISCONNECTED = 4, BSS_INFRASTRUCTURE = 1 };
enum { OPCODE_BSS_TYPE = 5, OPCODE_INTERFACE_STATE = 6, OPCODE_CURRENT_CONNECTION = 7 };
enum { PHY_HT = 7, PHY_VHT = 8, AUTH_OPEN = 1, AUTH_RSNA_PSK = 7, AUTH_WPA3_SAE = 9, CIPHER_NONE = 0, CIPHER_CCMP = 4 };

typedef struct
{
    uint32_t Data1;
    uint16_t Data2, Data3;
    uint8_t Data4[8];
} Guid;

typedef struct
{
    uint32_t Length;
    uint8_t Bytes[32];
} Dot11Ssid;

typedef struct
{
    Guid Guid;
    uint16_t Description[256];
    int State;
} InterfaceInfo;

typedef struct
{
    Dot11Ssid Ssid;
    uint32_t PhyId;
    uint8_t Bssid[6];
    int BssType;
    uint32_t PhyType;
    int32_t Rssi;
    uint32_t LinkQuality;
    uint8_t HasRegulatoryDomain;
    uint16_t BeaconPeriod;
    uint64_t Timestamp, HostTimestamp;
    uint16_t CapabilityInformation;
    uint32_t CenterFrequency;
    uint32_t RateSetLength;
    uint16_t RateSet[126];
    uint32_t IeOffset, IeSize;
} BssEntry;

typedef struct
{
    uint16_t ProfileName[256];
    Dot11Ssid Ssid;
    int BssType;
    uint32_t BssidCount;
    int IsNetworkConnectable;
    uint32_t NotConnectableReasonCode;
    uint32_t PhyTypesCount;
    uint32_t PhyTypes[8];
    int IsPhyTypesNotCompleted;
    uint32_t RssiQuality;
    int IsSecurityEnabled;
    uint32_t DefaultAuthAlgorithm, DefaultCipherAlgorithm, Flags, Reserved;
} AvailableNetwork;

/* WLAN_*_LIST: a count, an index (WLAN_BSS_LIST: total size, count), then the items */
typedef struct
{
    uint32_t First, Second;
} ListHeader;

typedef struct
{
    uint32_t Source, Code;
    Guid InterfaceGuid;
    uint32_t DataSize;
    void *Data;
} NotificationData;

_Static_assert(sizeof(InterfaceInfo) == 532 && sizeof(BssEntry) == 360 && sizeof(AvailableNetwork) == 628
               && sizeof(NotificationData) == 40, "layouts of NativeTypes.cs");

typedef void (*NotificationCallback)(NotificationData *data, void *context);

typedef struct
{
    pthread_mutex_t Lock, ScanLock;
    uint32_t Sources;
    NotificationCallback Callback;
    void *Context;
    pthread_t Scan;
    int IsScanning;
} Client;

typedef struct
{
    uint8_t Bssid[6];
    uint32_t CenterFrequency; /* kHz */
    int Rssi;
    uint32_t PhyType, AuthAlgorithm;
    uint16_t CapabilityInformation;
    const uint8_t *Ie;
    uint32_t IeSize;
} Network;

static const Guid s_Interface = { 0x5ca1ab1e, 0x0000, 0x4000, { 0x80, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x01 } };

/* SSID, Supported Rates, DS Parameter Set, ERP, RSN (CCMP, PSK), Extended Supported Rates,
 * HT Capabilities (2 streams, short GI 20), HT Operation (primary 6, 20 MHz), WPS */
static const uint8_t s_HomeIe[] = {
    0x00, 0x04, 'H', 'o', 'm', 'e',
    0x01, 0x08, 0x82, 0x84, 0x8B, 0x96, 0x0C, 0x12, 0x18, 0x24,
    0x03, 0x01, 0x06,
    0x2A, 0x01, 0x00,
    0x30, 0x14, 0x01, 0x00, 0x00, 0x0F, 0xAC, 0x04, 0x01, 0x00, 0x00, 0x0F, 0xAC, 0x04, 0x01, 0x00, 0x00, 0x0F, 0xAC, 0x02,
    0x0C, 0x00,
    0x32, 0x04, 0x30, 0x48, 0x60, 0x6C,
    0x2D, 0x1A, 0x2C, 0x00, 0x1B, 0xFF, 0xFF, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0x01, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
    0x3D, 0x16, 0x06, 0x00, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
    0xDD, 0x0E, 0x00, 0x50, 0xF2, 0x04, 0x10, 0x4A, 0x00, 0x01, 0x10, 0x10, 0x44, 0x00, 0x01, 0x02,
};

/* SSID, Supported Rates, RSN (CCMP, PSK and SAE, management frame protection capable),
 * HT Capabilities (2 streams, 40 MHz), HT Operation (primary 36, secondary above),
 * VHT Capabilities (2 streams, MCS 0-9, short GI 80), VHT Operation (80 MHz around 42),
 * HE Capabilities (2 streams, MCS 0-11), HE Operation */
static const uint8_t s_OfficeIe[] = {
    0x00, 0x06, 'O', 'f', 'f', 'i', 'c', 'e',
    0x01, 0x08, 0x8C, 0x12, 0x98, 0x24, 0xB0, 0x48, 0x60, 0x6C,
    0x30, 0x18, 0x01, 0x00, 0x00, 0x0F, 0xAC, 0x04, 0x01, 0x00, 0x00, 0x0F, 0xAC, 0x04, 0x02, 0x00, 0x00, 0x0F, 0xAC, 0x02,
    0x00, 0x0F, 0xAC, 0x08, 0x80, 0x00,
    0x2D, 0x1A, 0x6F, 0x00, 0x17, 0xFF, 0xFF, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0x01, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
    0x3D, 0x16, 0x24, 0x05, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
    0xBF, 0x0C, 0xB2, 0x01, 0x80, 0x33, 0xFA, 0xFF, 0x00, 0x00, 0xFA, 0xFF, 0x00, 0x00,
    0xC0, 0x05, 0x01, 0x2A, 0x00, 0xFC, 0xFF,
    0xFF, 0x16, 0x23, 0, 0, 0, 0, 0, 0, 0x04, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0xFA, 0xFF, 0xFA, 0xFF,
    0xFF, 0x07, 0x24, 0xF0, 0x3F, 0x00, 0x01, 0xFC, 0xFF,
};

static const Network s_Networks[] = {
    { { 0x02, 0x00, 0x5E, 0x10, 0x00, 0x01 }, 2437000, -48, PHY_HT, AUTH_RSNA_PSK, 0x0411, s_HomeIe, sizeof s_HomeIe },
    { { 0x02, 0x00, 0x5E, 0x10, 0x00, 0x02 }, 5180000, -67, PHY_VHT, AUTH_WPA3_SAE, 0x0011, s_OfficeIe, sizeof s_OfficeIe },
};

enum { NETWORK_COUNT = sizeof s_Networks / sizeof s_Networks[0] };

static int IsInterface(const Guid *guid)
{
    return guid && !memcmp(guid, &s_Interface, sizeof s_Interface);
}

static uint32_t Quality(int rssi)
{
    return rssi <= -100 ? 0 : rssi >= -50 ? 100 : (uint32_t)(2 * (rssi + 100));
}

/* The SSID and the rates, from the network's own elements. */
static void ReadElements(const Network *n, Dot11Ssid *ssid, uint16_t *rates, uint32_t *rateBytes)
{
    for (uint32_t i = 0; i + 2 <= n->IeSize; i += 2 + n->Ie[i + 1])
    {
        const uint8_t *body = n->Ie + i + 2;
        if (n->Ie[i] == 0 && n->Ie[i + 1] <= 32)
        {
            ssid->Length = n->Ie[i + 1];
            memcpy(ssid->Bytes, body, ssid->Length);
        }
        for (int r = 0; rates && (n->Ie[i] == 1 || n->Ie[i] == 50) && r < n->Ie[i + 1] && *rateBytes < 252; r++, *rateBytes += 2)
            rates[*rateBytes / 2] = (body[r] & 0x80 ? 0x8000 : 0) | (body[r] & 0x7F);
    }
}

unsigned WlanOpenHandle(uint32_t clientVersion, void *reserved, uint32_t *negotiatedVersion, Client **handle)
{
    Client *c = calloc(1, sizeof(Client));
    if (!c)
        return ERROR_NOT_ENOUGH_MEMORY;
    pthread_mutex_init(&c->Lock, NULL);
    pthread_mutex_init(&c->ScanLock, NULL);
    *negotiatedVersion = 2;
    *handle = c;
    return 0;
}

unsigned WlanCloseHandle(Client *c, void *reserved)
{
    if (!c)
        return ERROR_INVALID_HANDLE;
    if (c->IsScanning)
        pthread_join(c->Scan, NULL);
    pthread_mutex_destroy(&c->Lock);
    pthread_mutex_destroy(&c->ScanLock);
    free(c);
    return 0;
}

void WlanFreeMemory(void *memory)
{
    free(memory);
}

unsigned WlanRegisterNotification(Client *c, uint32_t sources, int ignoreDuplicate, NotificationCallback callback,
                                  void *context, void *reserved, uint32_t *previousSources)
{
    if (!c)
        return ERROR_INVALID_HANDLE;
    pthread_mutex_lock(&c->Lock);
    if (previousSources)
        *previousSources = c->Sources;
    c->Sources = sources;
    c->Callback = sources ? callback : NULL;
    c->Context = context;
    pthread_mutex_unlock(&c->Lock);
    return 0;
}

unsigned WlanEnumInterfaces(Client *c, void *reserved, ListHeader **list)
{
    static const char description[] = "Simulated Wi-Fi adapter (stubs/native/wlanapi.c)";
    if (!c)
        return ERROR_INVALID_HANDLE;
    ListHeader *l = calloc(1, sizeof(ListHeader) + sizeof(InterfaceInfo));
    if (!l)
        return ERROR_NOT_ENOUGH_MEMORY;
    InterfaceInfo *info = (InterfaceInfo *)(l + 1);
    l->First = 1;
    info->Guid = s_Interface;
    for (size_t i = 0; i < sizeof description; i++)
        info->Description[i] = description[i];
    info->State = STATE_DISCONNECTED;
    *list = l;
    return 0;
}

unsigned WlanQueryInterface(Client *c, const Guid *guid, int opCode, void *reserved, uint32_t *dataSize, void **data,
                            int *valueType)
{
    if (!c)
        return ERROR_INVALID_HANDLE;
    if (!IsInterface(guid))
        return ERROR_NOT_FOUND;
    if (opCode == OPCODE_CURRENT_CONNECTION)
        return ERROR_INVALID_STATE;
    if (opCode != OPCODE_INTERFACE_STATE && opCode != OPCODE_BSS_TYPE)
        return ERROR_NOT_SUPPORTED;
    int *value = malloc(sizeof(int));
    if (!value)
        return ERROR_NOT_ENOUGH_MEMORY;
    *value = opCode == OPCODE_INTERFACE_STATE ? STATE_DISCONNECTED : BSS_INFRASTRUCTURE;
    *dataSize = sizeof(int);
    *data = value;
    *valueType = 0;
    return 0;
}

static void *CompleteScan(void *argument)
{
    Client *c = argument;
    pthread_mutex_lock(&c->Lock);
    NotificationCallback callback = c->Sources & SOURCE_ACM ? c->Callback : NULL;
    void *context = c->Context;
    pthread_mutex_unlock(&c->Lock);
    NotificationData data = { SOURCE_ACM, ACM_SCAN_COMPLETE, s_Interface, 0, NULL };
    if (callback)
        callback(&data, context);
    return NULL;
}

unsigned WlanScan(Client *c, const Guid *guid, const Dot11Ssid *ssid, const void *ieData, void *reserved)
{
    if (!c)
        return ERROR_INVALID_HANDLE;
    if (!IsInterface(guid))
        return ERROR_NOT_FOUND;
    /* one scan at a time: the previous one's notification is sent before the next starts */
    pthread_mutex_lock(&c->ScanLock);
    if (c->IsScanning)
        pthread_join(c->Scan, NULL);
    c->IsScanning = !pthread_create(&c->Scan, NULL, CompleteScan, c);
    int isScanning = c->IsScanning;
    pthread_mutex_unlock(&c->ScanLock);
    return isScanning ? 0 : ERROR_NOT_ENOUGH_MEMORY;
}

unsigned WlanGetNetworkBssList(Client *c, const Guid *guid, const Dot11Ssid *ssid, int bssType, int isSecurityEnabled,
                               void *reserved, ListHeader **list)
{
    if (!c)
        return ERROR_INVALID_HANDLE;
    if (!IsInterface(guid))
        return ERROR_NOT_FOUND;
    size_t size = sizeof(ListHeader) + NETWORK_COUNT * sizeof(BssEntry);
    for (int i = 0; i < NETWORK_COUNT; i++)
        size += s_Networks[i].IeSize;
    ListHeader *l = calloc(1, size);
    if (!l)
        return ERROR_NOT_ENOUGH_MEMORY;
    l->First = (uint32_t)size;
    l->Second = NETWORK_COUNT;
    BssEntry *entries = (BssEntry *)(l + 1);
    uint8_t *ie = (uint8_t *)(entries + NETWORK_COUNT);
    for (int i = 0; i < NETWORK_COUNT; i++)
    {
        const Network *n = &s_Networks[i];
        BssEntry *b = &entries[i];
        ReadElements(n, &b->Ssid, b->RateSet, &b->RateSetLength);
        memcpy(b->Bssid, n->Bssid, 6);
        b->BssType = BSS_INFRASTRUCTURE;
        b->PhyType = n->PhyType;
        b->Rssi = n->Rssi;
        b->LinkQuality = Quality(n->Rssi);
        b->BeaconPeriod = 100;
        b->CapabilityInformation = n->CapabilityInformation;
        b->CenterFrequency = n->CenterFrequency;
        memcpy(ie, n->Ie, n->IeSize);
        b->IeOffset = (uint32_t)(ie - (uint8_t *)b);
        b->IeSize = n->IeSize;
        ie += n->IeSize;
    }
    *list = l;
    return 0;
}

unsigned WlanGetAvailableNetworkList(Client *c, const Guid *guid, uint32_t flags, void *reserved, ListHeader **list)
{
    if (!c)
        return ERROR_INVALID_HANDLE;
    if (!IsInterface(guid))
        return ERROR_NOT_FOUND;
    ListHeader *l = calloc(1, sizeof(ListHeader) + NETWORK_COUNT * sizeof(AvailableNetwork));
    if (!l)
        return ERROR_NOT_ENOUGH_MEMORY;
    l->First = NETWORK_COUNT;
    AvailableNetwork *networks = (AvailableNetwork *)(l + 1);
    for (int i = 0; i < NETWORK_COUNT; i++)
    {
        const Network *n = &s_Networks[i];
        AvailableNetwork *a = &networks[i];
        ReadElements(n, &a->Ssid, NULL, NULL);
        a->BssType = BSS_INFRASTRUCTURE;
        a->BssidCount = 1;
        a->IsNetworkConnectable = 1;
        a->PhyTypesCount = 1;
        a->PhyTypes[0] = n->PhyType;
        a->RssiQuality = Quality(n->Rssi);
        a->IsSecurityEnabled = n->AuthAlgorithm != AUTH_OPEN;
        a->DefaultAuthAlgorithm = n->AuthAlgorithm;
        a->DefaultCipherAlgorithm = n->AuthAlgorithm != AUTH_OPEN ? CIPHER_CCMP : CIPHER_NONE;
    }
    *list = l;
    return 0;
}

unsigned WlanGetProfileList(Client *c, const Guid *guid, void *reserved, ListHeader **list)
{
    if (!c)
        return ERROR_INVALID_HANDLE;
    if (!IsInterface(guid))
        return ERROR_NOT_FOUND;
    *list = calloc(1, sizeof(ListHeader));
    return *list ? 0 : ERROR_NOT_ENOUGH_MEMORY;
}

unsigned WlanGetProfile(Client *c, const Guid *guid, const uint16_t *profileName, void *reserved, uint16_t **profileXml,
                        uint32_t *flags, uint32_t *grantedAccess)
{
    return c ? ERROR_NOT_FOUND : ERROR_INVALID_HANDLE;
}

unsigned WlanSetProfile(Client *c, const Guid *guid, uint32_t flags, const uint16_t *profileXml,
                        const uint16_t *allUserProfileSecurity, int overwrite, void *reserved, uint32_t *reasonCode)
{
    *reasonCode = 0;
    return c ? ERROR_NOT_SUPPORTED : ERROR_INVALID_HANDLE;
}

unsigned WlanConnect(Client *c, const Guid *guid, const void *parameters, void *reserved)
{
    return c ? ERROR_NOT_SUPPORTED : ERROR_INVALID_HANDLE;
}

unsigned WlanDisconnect(Client *c, const Guid *guid, void *reserved)
{
    /* never connected: nothing to disconnect */
    return c ? 0 : ERROR_INVALID_HANDLE;
}
