/*
 * Declares the P/Invoke entry points of the native SoftMeter library, each using stdcall and
 * passing strings as ANSI LPStr. The provider calls GetVersion, GetLogFileName, EnableLogFile,
 * SetOptions, Start, Stop and SendGA4Event. Functions returning IntPtr hand back native strings,
 * which the provider reads with Marshal.PtrToStringAnsi.
 */
using System;
using System.Runtime.InteropServices;

namespace LorlaTo.Infrastructure.Analytics
{
    internal static class Methods
    {
        /// <summary>
        /// Used by every DllImport here and by InteropLoader.Load and Unload in the provider, so
        /// one name covers both binding and loading.
        /// </summary>
        public const string DLL = "libSoftMeter.dll";

        /// <summary>
        /// The provider reads this pointer with Marshal.PtrToStringAnsi right after loading the
        /// library, to log the version.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "getVersion")]
        public static extern IntPtr GetVersion();

        /// <summary>
        /// Read by the provider right after EnableLogFile, to log where the log file is.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "getLogFilename")]
        public static extern IntPtr GetLogFileName();

        /// <summary>
        /// The provider passes "LorlaTo" as appName and an empty macBundleId, before setting
        /// options and calling Start.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "enableLogfile")]
        public static extern void EnableLogFile(
            [MarshalAs(UnmanagedType.LPStr)]
            string appName, 
            [MarshalAs(UnmanagedType.LPStr)]
            string macBundleId);

        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "disableLogfile")]
        public static extern void DisableLogFile();

        /// <summary>
        /// Takes one key=value option string per call, as the provider builds them; the bool result
        /// uses the default marshalling as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "setOptions")]
        public static extern bool SetOptions(
            [MarshalAs(UnmanagedType.LPStr)]
            string developerOptions);

        /// <summary>
        /// The provider calls this once, after its SetOptions calls, passing the measurement id as
        /// propertyID and true for userGaveConsent.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "start")]
        public static extern bool Start(
            [MarshalAs(UnmanagedType.LPStr)]
            string appName, 
            [MarshalAs(UnmanagedType.LPStr)]
            string appVersion, 
            [MarshalAs(UnmanagedType.LPStr)]
            string appLicense,
            [MarshalAs(UnmanagedType.LPStr)]
            string appEdition,
            [MarshalAs(UnmanagedType.LPStr)]
            string propertyID,
            bool userGaveConsent);

        /// <summary>
        /// Called by the provider's Dispose only when Start has been called, before the library is
        /// unloaded.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "stop")]
        public static extern void Stop();

        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "sendPageview")]
        public static extern bool SendPageView(
            [MarshalAs(UnmanagedType.LPStr)]
            string pagePath,
            [MarshalAs(UnmanagedType.LPStr)]
            string pageTitle);

        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "sendScreenview")]
        public static extern bool SendScreenView(
            [MarshalAs(UnmanagedType.LPStr)]
            string screenName);

        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "sendEvent")]
        public static extern bool SendEvent(
            [MarshalAs(UnmanagedType.LPStr)]
            string eventAction,
            [MarshalAs(UnmanagedType.LPStr)]
            string eventLabel,
            int eventValue);

        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "sendException")]
        public static extern bool SendException(
            [MarshalAs(UnmanagedType.LPStr)]
            string exceptionDescription,
            bool isFatal);

        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "setGA4UserProperty")]
        public static extern bool SetGA4UserProperty(
            [MarshalAs(UnmanagedType.LPStr)]
            string propertyName,
            [MarshalAs(UnmanagedType.LPStr)]
            string propertyValue);

        /// <summary>
        /// Takes the JSON of one serialized Body, which holds a batch of events and the client id.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "sendGA4Event")]
        public static extern bool SendGA4Event(
            [MarshalAs(UnmanagedType.LPStr)]
            string eventJsonPayload);

        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "setCustomDimension")]
        public static extern bool SetCustomDimension(
            int dimensionIndex,
            [MarshalAs(UnmanagedType.LPStr)]
            string dimensionValue);

        [DllImport(DLL, CallingConvention = CallingConvention.StdCall, EntryPoint = "getAnonymizedUserID")]
        public static extern IntPtr GetAnonymizedUserID();
    }
}
