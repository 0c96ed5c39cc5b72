/*
 * Stand-in for Act.DLL, the licence activation client that 014's KeyActivatorClient calls
 * (014_LorlaToInfrastructureActivation/src/Methods.cs) and that talks to the licence server.
 * There is no licence server here, and this stand-in ALWAYS refuses: Init gives a context, but no
 * key, response file or date activates it. The status stays "not activated" with no days left, a
 * key is reported bad, no request or key is read, and the activation information says not
 * activated, so the program stays on its free licence and its feature limits.
 * Strings are returned in malloc'd memory, which Mono's marshaller frees.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;

/* the values of 008's LorlaTo.Core.Activation enums */
enum { ActivationStatus_NotActivated = 1 };
enum { ActivationResultCode_BadKey = 4, ActivationResultCode_BadResponse = 5 };
enum { ErrorCode_DemoIsOver = 3, ErrorCode_BadKey = 6 };

typedef struct
{
    int uniProductId;
    int uniProductVersion;
} Context;

void SetLogLevel(int level)
{
}

char *GetLogContents(void)
{
    return NULL;
}

void *Init(BOOL oem, int winProductId, int macProductId, int uniProductId, int uniProductVersion,
           const char *defaultKey, const char *resetKey, const char *actFilePath, const char *regKey, const char *regValue)
{
    Context *context = calloc(1, sizeof(Context));
    context->uniProductId = uniProductId;
    context->uniProductVersion = uniProductVersion;
    return context;
}

void Free(void *context)
{
    free(context);
}

BOOL Install(void *context)
{
    return 1;
}

BOOL Start(void *context)
{
    return 0;
}

BOOL UpdateStatus(void *context)
{
    return 0;
}

int ActivateKey(void *context, const char *key)
{
    return ActivationResultCode_BadKey;
}

char *GetActivationRequest(void *context, const char *key)
{
    return NULL;
}

int ActivateResponse(void *context, const unsigned char *response, int size)
{
    return ActivationResultCode_BadResponse;
}

int GetLicenseStatus(void *context)
{
    return ActivationStatus_NotActivated;
}

int GetDaysLimit(void *context)
{
    return 0;
}

char *GetActInfoInJson(void *context)
{
    const Context *c = context;
    char json[256];
    snprintf(json, sizeof json,
             "{\"errorCode\":\"%d\",\"license_key_code\":\"\",\"licenseName\":\"\",\"product_id\":\"%d\",\"product_version\":\"%d\",\"subscription\":\"0\"}",
             ErrorCode_DemoIsOver, c->uniProductId, c->uniProductVersion);
    return strdup(json);
}

char *GetKeyInfoInJson(void *context, const char *key)
{
    char json[64];
    snprintf(json, sizeof json, "{\"errorCode\":\"%d\",\"key_active\":\"0\"}", ErrorCode_BadKey);
    return strdup(json);
}

char *GetKeyFromFile(void *context, const char *path)
{
    return NULL;
}
