/*
 * Stand-in for Predictive.Interop.DLL, the planning engine's native propagation library that 001's
 * classic, raster and rays engines call (src/LorlaTo.Infrastructure.Engine/Methods.cs). A plain
 * stand-in: contexts and floors are made and freed and every setting is taken, but nothing is
 * computed: every router is at the lowest level the program shows in every cell of a map, no best
 * router position is found and no radiant zone has a polygon.
 * ParseAntenn reads a Planet .msi file (NAME, MAKE, GAIN and the HORIZONTAL and VERTICAL tables of
 * "angle loss" lines) into the antenna JSON the program imports
 * ([{"Name":make,"Model":[{"Name","Horizontal","Vertical","Gain"}]}]); the losses become the
 * negative relative gains the program's patterns hold. It takes a .json file in that form, the one
 * the program exports an antenna in, as it is. Any other format, or a file it cannot read, gives
 * FALSE ("not parsed").
 */
#include <locale.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef int BOOL;

typedef struct
{
    float step;
    intptr_t floors;
} Context;

typedef void (*NotificationHandler)(int allCount, int current, void *test);

static void *CreateContext(float width, float height, float step)
{
    Context *context = calloc(1, sizeof(Context));
    context->step = step;
    return context;
}

void *CreateMap(float width, float height, float step) { return CreateContext(width, height, step); }
void *CreateMapFast(float width, float height, float step) { return CreateContext(width, height, step); }
void *CreateMapBestRouters(float width, float height, float step) { return CreateContext(width, height, step); }
void *CreateMapRadiantZone(float width, float height, float step) { return CreateContext(width, height, step); }

void *FreeContext(void *context)
{
    free(context);
    return NULL;
}

/* a floor is known by its number in the context: a handle that is never 0 */
void *AddFloor(void *context, float height)
{
    return (void *)++((Context *)context)->floors;
}

void AddWall(void *context, void *floor, float x1, float y1, float x2, float y2, float wide1, float wide2, float angle, float resistance, float reflection) { }
void AddWallPolygon(void *context, void *floor, const float *points, int count, float resist, float reflect) { }
void SetReflactoinLevel(void *context, int count) { }
void SetLfFunc(void *context, int type) { }
void SetPointOptimaze(void *context, int count, int gap) { }
void OptimazeMapPredict(void *context, float maxBlock, const float *points, int count) { }
void SetNotification(void *context, NotificationHandler handler, int step) { }
void CancelInvestigate(void *context) { }
void SetDirectionalChart(void *context, BOOL horizontal, int angle, const float *chart, int count) { }
void SetInvestigateArea(void *context, float x, float y, float x2, float y2) { }
void SetInvestigateThreads(void *context, int count) { }
void SetMaxLevelOfSignal(void *context, float max) { }
void SetPowerAp(void *context, float power) { }
void SetRadiantZones(void *context, const float *zones, int count) { }
BOOL SetRadiantResolution(void *context, int count) { return 1; }
void StartInvestigate(void *context, void *investigate, void *floor, float xAp, float yAp, float zAp, float zInvestigate, float frequency, float attenuation) { }
void ClearMap(void *context) { }

/*
 * A map cell holds the loss from the router to it, in dB: the engines read the router's level there
 * as its power and antenna gain less the loss, at least the lowest level the program shows, -96 dBm
 * (017's AccessPointParameters, the least RSSI), which the raster engine also gives a cell that
 * holds 0. This loss leaves any router at that lowest level: the program's routers send at most
 * 40 dBm, and no antenna gains 100 dBi.
 */
#define LOWEST_LEVEL (-96.0f)
#define LOWEST_LEVEL_LOSS (40.0f + 100.0f - LOWEST_LEVEL)

/* the cells of the area at the context's step, every one at the lowest level */
float *GetMapArea(void *context, float x, float y, float x2, float y2, int *width, int *height)
{
    float step = ((Context *)context)->step;
    *width = x < x2 ? (int)((x2 - x) / step + 0.5f) : 0;
    *height = y < y2 ? (int)((y2 - y) / step + 0.5f) : 0;
    size_t count = (size_t)*width * *height;
    float *map = malloc((count + 1) * sizeof(float));
    for (size_t i = 0; i < count; i++)
        map[i] = LOWEST_LEVEL_LOSS;
    return map;
}

void FreeMap(void *context, void *map)
{
    free(map);
}

float *CalcBestRouters(void *context, void *floor, float frequency, float attenuation, int *count)
{
    *count = 0;
    return NULL;
}

void FreeBestRouters(void *context, void *routers)
{
    free(routers);
}

float *GetRadiantZonePolygon(void *context, float zone, unsigned char escape, int index, int *count)
{
    *count = 0;
    return NULL;
}

typedef struct
{
    char *buffer;
    int size;
    int length;
} Json;

static void Put(Json *json, const char *format, ...)
{
    va_list args;
    va_start(args, format);
    int room = json->size - json->length;
    json->length += vsnprintf(room > 0 ? json->buffer + json->length : NULL, room > 0 ? room : 0, format, args);
    va_end(args);
}

static void PutString(Json *json, const char *value)
{
    Put(json, "\"");
    for (; *value; value++)
    {
        if (*value == '"' || *value == '\\')
            Put(json, "\\%c", *value);
        else if ((unsigned char)*value >= 0x20)
            Put(json, "%c", *value);
    }
    Put(json, "\"");
}

/* the value after a line's keyword, or NULL when the line has another keyword */
static char *Keyword(char *line, const char *keyword)
{
    size_t length = strlen(keyword);
    return strncasecmp(line, keyword, length) == 0 && (line[length] == ' ' || line[length] == '\t') ? line + length + 1 + strspn(line + length + 1, " \t") : NULL;
}

/* the "angle loss" lines of a table, as relative gains */
static BOOL PutPattern(Json *json, int count, char **next)
{
    json->length = 0;
    Put(json, "[");
    for (int i = 0; i < count; i++)
    {
        char *line = strtok_r(NULL, "\r\n", next);
        float angle, loss;
        if (line == NULL || sscanf(line, "%f %f", &angle, &loss) != 2)
            return 0;
        Put(json, i ? ",%g" : "%g", -loss);
    }
    Put(json, "]");
    return count > 0 && json->length < json->size;
}

static BOOL ParseMsi(char *text, Json *json)
{
    const char *name = "", *make = "";
    float gain = 0;
    int count, horizontal = 0, vertical = 0;
    char unit[8] = "", *next, *value;
    Json patterns[2] = { { malloc(json->size), json->size, 0 }, { malloc(json->size), json->size, 0 } };

    for (char *line = strtok_r(text, "\r\n", &next); line != NULL; line = strtok_r(NULL, "\r\n", &next))
    {
        if ((value = Keyword(line, "NAME")) != NULL)
            name = value;
        else if ((value = Keyword(line, "MAKE")) != NULL)
            make = value;
        else if ((value = Keyword(line, "GAIN")) != NULL && sscanf(value, "%f %7s", &gain, unit) >= 1 && strcasecmp(unit, "dBd") == 0)
            gain += 2.15f;
        else if ((value = Keyword(line, "HORIZONTAL")) != NULL && sscanf(value, "%d", &count) == 1)
            horizontal = PutPattern(&patterns[0], count, &next);
        else if ((value = Keyword(line, "VERTICAL")) != NULL && sscanf(value, "%d", &count) == 1)
            vertical = PutPattern(&patterns[1], count, &next);
    }

    if (horizontal && vertical)
    {
        Put(json, "[{\"Name\":");
        PutString(json, make);
        Put(json, ",\"Model\":[{\"Name\":");
        PutString(json, name);
        Put(json, ",\"Horizontal\":%.*s,\"Vertical\":%.*s,\"Gain\":%g}]}]", patterns[0].length, patterns[0].buffer, patterns[1].length, patterns[1].buffer, gain);
    }
    free(patterns[0].buffer);
    free(patterns[1].buffer);
    return horizontal && vertical && json->length < json->size;
}

/*
 * The antenna JSON the import decodes, read through: readers return the end of what they read, or
 * NULL where the text is not in that form. Names are matched as the import's decoder matches them,
 * whatever their case.
 */
typedef const char *(*Reader)(const char *p);
typedef Reader (*Members)(const char *key, size_t length);

static const char *Skip(const char *p)
{
    return p == NULL ? NULL : p + strspn(p, " \t\r\n");
}

static const char *ReadString(const char *p)
{
    if (*p != '"')
        return NULL;
    for (p++; *p != '"'; p++)
        if (*p == '\0' || (*p == '\\' && *++p == '\0'))
            return NULL;
    return p + 1;
}

static const char *ReadNumber(const char *p)
{
    char *end;
    strtod(p, &end);
    return end > p ? end : NULL;
}

static const char *ReadLiteral(const char *p, const char *word)
{
    return strncmp(p, word, strlen(word)) == 0 ? p + strlen(word) : NULL;
}

static const char *ReadArray(const char *p, Reader item)
{
    if (*p != '[')
        return NULL;
    if (*(p = Skip(p + 1)) == ']')
        return p + 1;
    for (;;)
    {
        if ((p = Skip(item(p))) == NULL)
            return NULL;
        if (*p == ']')
            return p + 1;
        if (*p != ',')
            return NULL;
        p = Skip(p + 1);
    }
}

static const char *ReadObject(const char *p, Members members)
{
    if (*p != '{')
        return NULL;
    if (*(p = Skip(p + 1)) == '}')
        return p + 1;
    for (;;)
    {
        const char *end = ReadString(p);
        if (end == NULL || *Skip(end) != ':')
            return NULL;
        Reader value = members(p + 1, (size_t)(end - p - 2));
        if ((end = Skip(value(Skip(Skip(end) + 1)))) == NULL)
            return NULL;
        if (*end == '}')
            return end + 1;
        if (*end != ',')
            return NULL;
        p = Skip(end + 1);
    }
}

static const char *ReadValue(const char *p);

static Reader AnyMember(const char *key, size_t length)
{
    return ReadValue;
}

static const char *ReadValue(const char *p)
{
    switch (*p)
    {
        case '"': return ReadString(p);
        case '[': return ReadArray(p, ReadValue);
        case '{': return ReadObject(p, AnyMember);
        case 't': return ReadLiteral(p, "true");
        case 'f': return ReadLiteral(p, "false");
        case 'n': return ReadLiteral(p, "null");
        default: return ReadNumber(p);
    }
}

static const char *ReadText(const char *p)
{
    return *p == 'n' ? ReadLiteral(p, "null") : ReadString(p);
}

static const char *ReadNumbers(const char *p)
{
    return *p == 'n' ? ReadLiteral(p, "null") : ReadArray(p, ReadNumber);
}

static BOOL IsKey(const char *key, size_t length, const char *name)
{
    return length == strlen(name) && strncasecmp(key, name, length) == 0;
}

/* a model: {"Name","Vendor","Horizontal","Vertical","Gain"} */
static Reader ModelMember(const char *key, size_t length)
{
    if (IsKey(key, length, "Name") || IsKey(key, length, "Vendor"))
        return ReadText;
    if (IsKey(key, length, "Horizontal") || IsKey(key, length, "Vertical"))
        return ReadNumbers;
    return IsKey(key, length, "Gain") ? ReadNumber : ReadValue;
}

static const char *ReadModel(const char *p)
{
    return ReadObject(p, ModelMember);
}

static const char *ReadModels(const char *p)
{
    return *p == 'n' ? ReadLiteral(p, "null") : ReadArray(p, ReadModel);
}

/* a vendor: {"Name","Model":[models]} */
static Reader VendorMember(const char *key, size_t length)
{
    if (IsKey(key, length, "Name"))
        return ReadText;
    return IsKey(key, length, "Model") ? ReadModels : ReadValue;
}

static const char *ReadVendor(const char *p)
{
    return ReadObject(p, VendorMember);
}

/* a list of vendors, as the program exports an antenna, is given as it is */
static BOOL ParseJson(const char *text, Json *json)
{
    const char *end = Skip(ReadArray(Skip(text), ReadVendor));
    if (end == NULL || *end != '\0')
        return 0;
    Put(json, "%s", text);
    return json->length < json->size;
}

BOOL ParseAntenn(const char *buffer, const char *ext, char *json, int *sizeJson)
{
    BOOL msi = ext != NULL && strcasecmp(ext, ".msi") == 0;
    if (buffer == NULL || ext == NULL || (!msi && strcasecmp(ext, ".json") != 0))
        return 0;

    /* numbers are read and written with a point, whatever the process's locale */
    locale_t c = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0), previous = uselocale(c);
    char *text = strdup(buffer);
    Json result = { json, *sizeJson, 0 };
    BOOL parsed = msi ? ParseMsi(text, &result) : ParseJson(text, &result);
    free(text);
    uselocale(previous);
    freelocale(c);

    if (parsed)
        *sizeJson = result.length;
    return parsed;
}
