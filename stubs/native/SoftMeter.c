/*
 * Stand-in for libSoftMeter.dll, the analytics library that 026's GoogleAnalyticsServiceProvider
 * calls (src/LorlaTo.Infrastructure.Analytics/Methods.cs). It accepts every call and does
 * nothing: no event, page or exception is kept or sent anywhere, and no log file is written.
 * Built as libSoftMeter.so (stdcall is the platform's one convention here).
 */
typedef int BOOL;

const char *getVersion(void)
{
    return "stand-in";
}

const char *getLogFilename(void)
{
    return "";
}

void enableLogfile(const char *appName, const char *macBundleId)
{
}

void disableLogfile(void)
{
}

BOOL setOptions(const char *developerOptions)
{
    return 1;
}

BOOL start(const char *appName, const char *appVersion, const char *appLicense, const char *appEdition,
           const char *propertyID, BOOL userGaveConsent)
{
    return 1;
}

void stop(void)
{
}

BOOL sendPageview(const char *pagePath, const char *pageTitle)
{
    return 1;
}

BOOL sendScreenview(const char *screenName)
{
    return 1;
}

BOOL sendEvent(const char *eventAction, const char *eventLabel, int eventValue)
{
    return 1;
}

BOOL sendException(const char *exceptionDescription, BOOL isFatal)
{
    return 1;
}

BOOL setGA4UserProperty(const char *propertyName, const char *propertyValue)
{
    return 1;
}

BOOL sendGA4Event(const char *eventJsonPayload)
{
    return 1;
}

BOOL setCustomDimension(int dimensionIndex, const char *dimensionValue)
{
    return 1;
}

const char *getAnonymizedUserID(void)
{
    return "";
}
