/*
 * Stand-in for Predictive.Interop.DLL, the planning engine's native propagation library that 001's
 * classic, raster and rays engines call (001_LorlaToInfrastructureEngine/src/Methods.cs). A plain
 * stand-in: contexts and floors are made and freed and every setting is taken, but nothing is
 * computed: a map holds no signal in any cell (all 0), no best router position is found and no
 * radiant zone has a polygon.
 * ParseAntenn reads the one plain text format it knows, a Planet .msi file (NAME, MAKE, GAIN and
 * the HORIZONTAL and VERTICAL tables of "angle loss" lines), into the antenna JSON the program
 * imports ([{"Name":make,"Model":[{"Name","Horizontal","Vertical","Gain"}]}]); the losses become
 * the negative relative gains the program's patterns hold. Any other format, or a file it cannot
 * read, gives FALSE ("not parsed").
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

/* the cells of the area at the context's step, none with signal */
float *GetMapArea(void *context, float x, float y, float x2, float y2, int *width, int *height)
{
    float step = ((Context *)context)->step;
    *width = x < x2 ? (int)((x2 - x) / step + 0.5f) : 0;
    *height = y < y2 ? (int)((y2 - y) / step + 0.5f) : 0;
    return calloc((size_t)*width * *height + 1, sizeof(float));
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

BOOL ParseAntenn(const char *buffer, const char *ext, char *json, int *sizeJson)
{
    if (buffer == NULL || ext == NULL || strcasecmp(ext, ".msi") != 0)
        return 0;

    /* numbers are read and written with a point, whatever the process's locale */
    locale_t c = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0), previous = uselocale(c);
    char *text = strdup(buffer);
    Json result = { json, *sizeJson, 0 };
    BOOL parsed = ParseMsi(text, &result);
    free(text);
    uselocale(previous);
    freelocale(c);

    if (parsed)
        *sizeJson = result.length;
    return parsed;
}
