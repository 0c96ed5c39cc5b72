/*
 * Replacement for IeDataParser.DLL, the 802.11 information element parser that 029's
 * IeDataParserClient calls (src/LorlaTo.Infrastructure.IeDataParser/Methods.cs). ParseToJson
 * parses the elements of one scanned BSS into the JSON IeDataParserClient reads (ParsingResult and
 * ParsingData, IeDataParserObjects.cs):
 * - the SSID (hidden when empty or all zeros);
 * - the channel: the band from the frequency given, the primary channel from the DS Parameter Set
 *   and the HT Operation element, the width and segment centres from the HT, VHT, HE (6 GHz
 *   information) and EHT Operation elements;
 * - the PHY modes from the rates and the HT, VHT, HE and EHT Capabilities elements;
 * - the security from the RSN element and WPA's vendor element; a WEP network is not told from an
 *   open one, as the privacy bit is in the beacon's fixed fields, which the parser is not given;
 * - WPS from its vendor element;
 * - the legacy rates in Mbit/s (5.5 given as 5) and the highest rate the capabilities allow.
 * Success is false without a 6-byte BSSID, an SSID element or a frequency in a known band.
 * Strings are returned in malloc'd memory, which Mono's marshaller frees. Log level 0 logs every
 * element read; any level logs what could not be read.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { SSID = 0, RATES = 1, DS = 3, ERP = 42, HT_CAP = 45, RSN = 48, EXT_RATES = 50, HT_OP = 61, VHT_CAP = 191,
       VHT_OP = 192, VENDOR = 221, EXTENSION = 255 };
enum { HE_CAP = 35, HE_OP = 36, EHT_OP = 106, EHT_CAP = 108 };

typedef struct
{
    const uint8_t *Data;
    int Length;
} Element;

typedef struct
{
    char *Text;
    size_t Length, Size;
} Buffer;

static int s_LogLevel;
static __thread char s_Log[4096];
static __thread size_t s_LogLength;

static void Append(Buffer *b, const char *format, ...)
{
    va_list args;
    va_start(args, format);
    int n = vsnprintf(b->Text + b->Length, b->Size - b->Length, format, args);
    va_end(args);
    b->Length = n < 0 ? b->Length : b->Length + n < b->Size ? b->Length + n : b->Size - 1;
}

#define LOG(always, ...) do { if ((always) || s_LogLevel <= 0) { Buffer log = { s_Log, s_LogLength, sizeof s_Log }; \
    Append(&log, __VA_ARGS__); s_LogLength = log.Length; } } while (0)

void SetLogLevel(int level)
{
    s_LogLevel = level;
}

char *GetLogContents(void)
{
    char *log = s_LogLength ? strdup(s_Log) : NULL;
    s_LogLength = 0;
    return log;
}

static void AppendBase64(Buffer *b, const uint8_t *data, int length)
{
    static const char digits[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    for (int i = 0; i < length; i += 3)
    {
        uint32_t v = data[i] << 16 | (i + 1 < length ? data[i + 1] << 8 : 0) | (i + 2 < length ? data[i + 2] : 0);
        Append(b, "%c%c%c%c", digits[v >> 18], digits[v >> 12 & 63],
               i + 1 < length ? digits[v >> 6 & 63] : '=', i + 2 < length ? digits[v & 63] : '=');
    }
}

static int Band(int freqMHz)
{
    return freqMHz >= 2401 && freqMHz <= 2495 ? 2 : freqMHz >= 5150 && freqMHz <= 5925 ? 5 : freqMHz > 5925 && freqMHz <= 7125 ? 6 : 0;
}

static int Frequency(int band, int number)
{
    return band == 2 ? (number == 14 ? 2484 : 2407 + 5 * number) : band == 5 ? 5000 + 5 * number : 5950 + 5 * number;
}

static int Number(int band, int freqMHz)
{
    return band == 2 ? (freqMHz == 2484 ? 14 : (freqMHz - 2407) / 5) : band == 5 ? (freqMHz - 5000) / 5 : (freqMHz - 5950) / 5;
}

/* Width code as the HE 6 GHz and EHT Operation elements give it (0: 20, 1: 40, 2: 80, 3: 160 or
 * 80+80, 4: 320 MHz) with the two channel centre frequency segments (CCFS0, CCFS1). */
static void SetWidth(int code, int ccfs0, int ccfs1, int *width, int *center1, int *center2)
{
    *center2 = 0;
    if (code < 3)
    {
        *width = 20 << code;
        *center1 = ccfs0;
    }
    else if (code == 4)
    {
        *width = 320;
        *center1 = ccfs1;
    }
    else if (ccfs1 == 0 || abs(ccfs1 - ccfs0) == 8)
    {
        *width = 160;
        *center1 = ccfs1 ? ccfs1 : ccfs0;
    }
    else
    {
        *width = 160;
        *center1 = ccfs0;
        *center2 = ccfs1;
    }
}

/* Reads a suite list (two-byte count, then four-byte suites) at *offset of the element, giving
 * its suites' OUI and type by bit (type < 32) in *types; the count, or -1 when the element ends
 * before it. */
static int ReadSuites(Element e, int *offset, uint32_t oui, uint32_t *types)
{
    if (*offset + 2 > e.Length)
        return -1;
    int count = e.Data[*offset] | e.Data[*offset + 1] << 8;
    *offset += 2;
    for (int i = 0; i < count && *offset + 4 <= e.Length; i++, *offset += 4)
    {
        const uint8_t *s = e.Data + *offset;
        if ((uint32_t)(s[0] << 16 | s[1] << 8 | s[2]) == oui && s[3] < 32)
            *types |= 1u << s[3];
    }
    return count;
}

/* Per-stream rates in 100 kbit/s at 20, 40, 80 and 160 MHz, long guard interval: HT MCS 7; VHT
 * MCS 7, 8, 9 (9 is not valid at 20 MHz for most stream counts: 8 is taken there); HE MCS 7, 9,
 * 11 at 0.8 us. */
static const int s_HtRate[2] = { 650, 1350 };
static const int s_VhtRate[4][3] = { { 650, 780, 780 }, { 1350, 1620, 1800 }, { 2925, 3510, 3900 }, { 5850, 7020, 7800 } };
static const int s_HeRate[4][3] = { { 860, 1147, 1434 }, { 1721, 2294, 2868 }, { 3603, 4804, 6005 }, { 7206, 9608, 12010 } };

/* The highest rate over the streams of a two-bits-a-stream MCS map (3: stream not supported). */
static int MapRate(int map, const int rates[3])
{
    int best = 0;
    for (int nss = 1; nss <= 8; nss++, map >>= 2)
        if ((map & 3) != 3 && nss * rates[map & 3] > best)
            best = nss * rates[map & 3];
    return best;
}

char *ParseToJson(const uint8_t *ieData, int ieDataLen, const uint8_t *bssid, int bssidLen, int freqMHz)
{
    Element e[256] = { { 0 } }, ext[256] = { { 0 } }, wpa = { 0 };
    uint8_t rates[510];
    int rateCount = 0, wps = 0;

    for (int i = 0; i + 2 <= ieDataLen; i += 2 + ieData[i + 1])
    {
        int id = ieData[i], length = ieData[i + 1];
        const uint8_t *body = ieData + i + 2;
        if (i + 2 + length > ieDataLen)
        {
            LOG(1, "element %d at %d runs past the end of the data (%d bytes)\n", id, i, ieDataLen);
            break;
        }
        LOG(0, "element %d: %d bytes\n", id, length);
        if (id == EXTENSION && length >= 1)
        {
            if (!ext[body[0]].Data)
                ext[body[0]] = (Element){ body + 1, length - 1 };
        }
        else if (id == VENDOR && length >= 4 && body[0] == 0x00 && body[1] == 0x50 && body[2] == 0xF2)
        {
            if (body[3] == 1 && !wpa.Data)
                wpa = (Element){ body + 4, length - 4 };
            wps |= body[3] == 4;
        }
        else if (!e[id].Data)
            e[id] = (Element){ body, length };
        for (int r = 0; (id == RATES || id == EXT_RATES) && r < length && rateCount < (int)sizeof rates; r++)
            rates[rateCount++] = body[r];
    }

    int band = Band(freqMHz);
    if (bssidLen != 6 || !e[SSID].Data || !band)
    {
        LOG(1, "no BSSID, SSID or known band (frequency %d MHz)\n", freqMHz);
        return strdup("{\"Success\":false,\"Data\":null}");
    }

    /* the channel */
    int primary = Number(band, freqMHz), width = 20, center1, center2 = 0;
    if (e[DS].Length >= 1)
        primary = e[DS].Data[0];
    if (e[HT_OP].Length >= 2)
        primary = e[HT_OP].Data[0];
    center1 = primary;
    if (e[HT_OP].Length >= 2 && (e[HT_OP].Data[1] & 4) && (e[HT_OP].Data[1] & 3) % 2)
    {
        width = 40;
        center1 = (e[HT_OP].Data[1] & 3) == 1 ? primary + 2 : primary - 2;
    }
    Element he = ext[HE_OP];
    int heParameters = he.Length >= 6 ? he.Data[0] | he.Data[1] << 8 | he.Data[2] << 16 : 0, heOffset = 6;
    const uint8_t *vht = e[VHT_OP].Length >= 3 ? e[VHT_OP].Data : NULL;
    if (heParameters & 1 << 14)
    {
        if (!vht && he.Length >= heOffset + 3)
            vht = he.Data + heOffset;
        heOffset += 3;
    }
    heOffset += heParameters >> 15 & 1;
    if (vht && vht[0])
        SetWidth(vht[0] == 1 && !vht[2] ? 2 : 3, vht[1], vht[2], &width, &center1, &center2);
    if (band == 6 && (heParameters & 1 << 17) && he.Length >= heOffset + 5)
    {
        primary = he.Data[heOffset];
        SetWidth(he.Data[heOffset + 1] & 3, he.Data[heOffset + 2], he.Data[heOffset + 3], &width, &center1, &center2);
    }
    Element eht = ext[EHT_OP];
    if (eht.Length >= 8 && (eht.Data[0] & 1))
        SetWidth(eht.Data[5] & 7, eht.Data[6], eht.Data[7], &width, &center1, &center2);
    int width1 = center2 ? 80 : width;

    /* the PHY modes and rates */
    int dsss = 0, ofdm = 0, highest = 0;
    for (int r = 0; r < rateCount; r++)
    {
        int rate = rates[r] & 0x7F;
        dsss |= rate == 2 || rate == 4 || rate == 11 || rate == 22;
        ofdm |= rate == 12 || rate == 18 || rate == 24 || rate == 36 || rate == 48 || rate == 72 || rate == 96 || rate == 108;
        if (rate <= 108 && rate * 5 > highest)
            highest = rate * 5;
    }
    int widthIndex = width >= 160 ? 3 : width == 80 ? 2 : width == 40 ? 1 : 0;
    if (e[HT_CAP].Length >= 7)
    {
        int capabilities = e[HT_CAP].Data[0], streams = 0, wide = widthIndex && (capabilities & 2);
        for (int s = 0; s < 4; s++)
            streams = e[HT_CAP].Data[3 + s] ? s + 1 : streams;
        int rate = streams * s_HtRate[wide] * ((capabilities & (wide ? 0x40 : 0x20)) ? 10 : 9) / 9;
        highest = rate > highest ? rate : highest;
    }
    if (e[VHT_CAP].Length >= 6)
    {
        int shortGi = widthIndex < 2 ? e[HT_CAP].Length >= 1 && (e[HT_CAP].Data[0] & (widthIndex ? 0x40 : 0x20))
                                     : e[VHT_CAP].Data[0] & (widthIndex == 2 ? 0x20 : 0x40);
        int rate = MapRate(e[VHT_CAP].Data[4] | e[VHT_CAP].Data[5] << 8, s_VhtRate[widthIndex]) * (shortGi ? 10 : 9) / 9;
        highest = rate > highest ? rate : highest;
    }
    if (ext[HE_CAP].Length >= 19)
    {
        int rate = MapRate(ext[HE_CAP].Data[17] | ext[HE_CAP].Data[18] << 8, s_HeRate[widthIndex]);
        highest = rate > highest ? rate : highest;
    }
    static const char *const phyNames[] = { "OFDM_802_11_A", "HR_DSSS_802_11_B", "ERP_802_11_G", "HT_802_11_N",
                                            "VHT_802_11_AC", "HE_802_11_AX", "EHT_802_11_BE" };
    int phy[7] = { band == 5, band == 2 && dsss, band == 2 && (ofdm || e[ERP].Data), e[HT_CAP].Data != NULL,
                   e[VHT_CAP].Data != NULL, ext[HE_CAP].Data != NULL, ext[EHT_CAP].Data != NULL };

    /* the security: AKM suites by bit, from RSN (00-0F-AC) and WPA (00-50-F2) */
    uint32_t akm = 0, wpaAkm = 0, ciphers = 0;
    int offset = 6, rsnCapabilities = 0;
    if (e[RSN].Length >= 2)
    {
        if (ReadSuites(e[RSN], &offset, 0x000FAC, &ciphers) < 0 || ReadSuites(e[RSN], &offset, 0x000FAC, &akm) < 0)
            akm = 1u << 1; /* the default AKM, IEEE 802.1X */
        else if (offset + 2 <= e[RSN].Length)
            rsnCapabilities = e[RSN].Data[offset];
    }
    offset = 6;
    if (wpa.Length >= 2 && ReadSuites(wpa, &offset, 0x0050F2, &ciphers) >= 0)
        ReadSuites(wpa, &offset, 0x0050F2, &wpaAkm);
    int security[7] = { (!e[RSN].Data && !wpa.Data) || (akm & 1u << 18), wpaAkm & 1u << 2, wpaAkm & 1u << 1,
                        akm & (1u << 2 | 1u << 4 | 1u << 6), akm & (1u << 1 | 1u << 3 | 1u << 5),
                        akm & (1u << 8 | 1u << 9 | 1u << 24 | 1u << 25), akm & (1u << 11 | 1u << 12 | 1u << 13) };
    static const char *const securityNames[] = { "NONE", "WPA_PSK", "WPA_ENT", "WPA2_PSK", "WPA2_ENT", "WPA3_PSK", "WPA3_ENT" };
    static const char *const cipherNames[] = { NULL, "WEP40", "TKIP", NULL, "CCMP", "WEP104", NULL, NULL, "GCMP", "GCMP_256", "CCMP_256" };

    /* the JSON */
    Buffer b = { malloc(8192), 0, 8192 };
    int hidden = 1;
    for (int i = 0; i < e[SSID].Length; i++)
        hidden &= !e[SSID].Data[i];
    Append(&b, "{\"Success\":true,\"Data\":{\"Bssid\":\"");
    AppendBase64(&b, bssid, 6);
    Append(&b, "\",\"Ssid\":\"");
    AppendBase64(&b, e[SSID].Data, hidden ? 0 : e[SSID].Length);
    Append(&b, "\",\"IsHidden\":%s,\"ChannelFreqMHz\":%d,\"ChannelNum\":%d,\"ChannelSeg1CenterFreqMHz\":%d,\"ChannelSeg1Num\":%d,"
               "\"ChannelSeg1WidthMHz\":%d,\"ChannelSeg2CenterFreqMhz\":%d,\"ChannelSeg2Num\":%d,\"ChannelSeg2WidthMhz\":%d,"
               "\"ChannelWidthMHz\":%d,\"PhyModes\":\"",
           hidden ? "true" : "false", Frequency(band, primary), primary, Frequency(band, center1), center1, width1,
           center2 ? Frequency(band, center2) : 0, center2, center2 ? 80 : 0, width);
    int top = -1, any = 0;
    for (int i = 0; i < 7; i++)
        if (phy[i])
        {
            Append(&b, "%s[%s]", any++ ? "|" : "", phyNames[i]);
            top = i;
        }
    Append(&b, "\",\"HighestPhyMode\":\"");
    if (top >= 0)
        Append(&b, "[%s]", phyNames[top]);
    Append(&b, "\",\"SecurityCapabilities\":\"");
    any = 0;
    for (int i = 0; i < 11; i++)
        if ((ciphers & 1u << i) && cipherNames[i])
            Append(&b, "%s[%s]", any++ ? "|" : "", cipherNames[i]);
    if (rsnCapabilities & 0xC0)
        Append(&b, "%s[%s]", any++ ? "|" : "", rsnCapabilities & 0x40 ? "MFP_REQUIRED" : "MFP_CAPABLE");
    Append(&b, "\",\"SecurityModes\":\"");
    any = 0;
    for (int i = 0; i < 7; i++)
        if (security[i])
            Append(&b, "%s[%s]", any++ ? "|" : "", securityNames[i]);
    Append(&b, "\",\"IsWps\":%s,\"Rates\":[", wps ? "true" : "false");
    any = 0;
    for (int r = 0; r < rateCount; r++)
        if ((rates[r] & 0x7F) <= 108)
            Append(&b, "%s%d", any++ ? "," : "", (rates[r] & 0x7F) / 2);
    Append(&b, "],\"HighestRate\":%d}}", highest / 10);
    return b.Text;
}
