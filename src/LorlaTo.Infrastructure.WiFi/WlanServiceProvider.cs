/*
 * Wraps the native WLAN API behind IWlanServiceProvider. It opens a client handle lazily,
 * enumerates adapters, reads their state and current connection, scans and builds access point
 * results, manages stored profiles, and connects or disconnects. Each public method that talks to
 * the API first checks disposal, then calls Init while the handle is zero, and turns failures into
 * WlanServiceException, using the Win32 code to pick an error type. Scan, connection and
 * disconnection results arrive later as notifications, so the caller blocks in SyncBox on a string
 * key built from the adapter Guid. The callback registered in Init pulses that same key with true
 * or false. Adapter descriptions are cached by Guid and shared by the public methods and by the
 * arrival and removal notifications that raise the two events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;

using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Scan;
using LorlaTo.WLAN.Zeroconf;

using BaseFramework.Diagnostics;
using BaseFramework.Core.Exceptions;


namespace LorlaTo.Infrastructure.WiFi
{
    /// <summary>
    ///     A class that represents a concrete wlan service provider using a native API.
    /// </summary>
    public sealed class WlanServiceProvider : IWlanServiceProvider, IDisposable
    {
        #region Private fields

        /// <summary>
        ///     A flag that represents a state of the current instance. It is set to true
        ///     during execution of Dispose(bool) method, so subsequent call will have no effect.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        ///     An instance of <see cref="IIeDataParser" /> class used for parsing information elements
        /// </summary>
        private readonly IIeDataParser m_IeDataParser;

        /// <summary>
        ///     An instance of <see cref="IDebug" /> interface used for debugging.
        /// </summary>
        private readonly IDebug m_Debug;

        /// <summary>
        ///     An instance of WLAN API handle.
        /// </summary>
        private IntPtr m_Handle;

        /// <summary>
        ///     An instance of <see cref="SyncBox{T}" /> class used for process synchronizing.
        /// </summary>
        private readonly SyncBox<string> m_SyncBox;

        /// <summary>
        ///     An instance of <see cref="WlanNotificationHandler" /> delegate representing an event handler.
        /// </summary>
        private readonly WlanNotificationHandler m_WlanNotificationHandler;

        /// <summary>
        ///     An instance of a dictionary containing <see cref="AdapterDescription" /> objects.
        /// </summary>
        private readonly Dictionary<Guid, AdapterDescription> m_AdapterDescriptions;

        #endregion

        #region IWlanServiceProvider implementation

        /// <inheritdoc />
        public event AdapterDescriptionEventHandler AdapterActivated;

        /// <inheritdoc />
        public event AdapterDescriptionEventHandler AdapterDeactivated;

        /// <inheritdoc />
        public string Description
        {
            // A fixed label for this provider. It needs no handle and works even after disposal.
            get { return "WlanService.Native"; }
        }

        #endregion

        #region Constructors and destructor

        /// <summary>
        ///     Initializes a new instance of <see cref="WlanServiceProvider" /> class with the specified
        ///     parameters.
        /// </summary>
        /// <param name="parser">An instance of <see cref="IIeDataParser" /> class used for parsing information elements.</param>
        /// <param name="debug">An instance of <see cref="IDebug" /> interface used for debugging.</param>
        public WlanServiceProvider(IIeDataParser parser, IDebug debug = null)
        {
            // Only the parser is required. A null debug is allowed, and every log call below uses
            // ?., so a missing logger only silences diagnostics.
            if (parser == null)
            {
                throw new ParameterException(nameof(parser), parser);
            }

            this.m_IsDisposed = false;

            this.m_IeDataParser = parser;
            this.m_Debug = debug;

            // The handle stays zero until the first API call. Each public API method tests for
            // zero and calls Init, so construction never touches the WLAN API and cannot fail on a
            // disabled service.
            this.m_Handle = IntPtr.Zero;

            // This box is shared by the waiting public methods and the notification callback. Both
            // sides must build character-for-character identical keys, such as "{guid} :: scan",
            // for a pulse to reach its waiter.
            this.m_SyncBox = new SyncBox<string>();

            // The method group becomes a single delegate instance held in a readonly field. The
            // same instance is handed to RegisterNotification on every Init and stays referenced
            // for as long as the provider lives.
            this.m_WlanNotificationHandler = this.WlanServiceProvider_WlanNotificationReceived;

            // 20 is only the starting capacity. The dictionary grows if more adapters are seen.
            this.m_AdapterDescriptions = new Dictionary<Guid, AdapterDescription>(20);
        }


        /// <summary>
        ///     Ensures that the memory allocated is freed upon instance destruction by calling Dispose(bool)
        ///     with falsy value.
        /// </summary>
        ~WlanServiceProvider()
        {
            // The finalizer goes through the same path as Dispose, so a provider that was never
            // disposed still reaches Reset and closes its native handle when collected.
            this.Dispose(false);
        }


        /// <summary>
        ///     Releases any unmanaged and optionally managed resources used by the current instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Called after a successful Dispose(true) so the finalizer does not run Reset a second
            // time.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        ///     Releases any unmanaged and optionally managed resources used by the current instance.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged.</param>
        private void Dispose(bool disposing)
        {
            // Both the disposing and finalizing paths do the same work, closing the handle through
            // Reset. Setting the flag makes later calls no-ops, and public API methods check it
            // and throw ObjectDisposedException from then on.
            if (!this.m_IsDisposed)
            {
                this.Reset();

                this.m_IsDisposed = true;
            }
        }

        #endregion

        #region Safe helpers

        /// <summary>
        ///     Initializes internal state of the current instance.
        /// </summary>
        /// <exception cref="WlanServiceException">If some error occurs while initializing.</exception>
        private void Init()
        {
            // Init runs three steps in order: open the handle, register the callback, fill the
            // adapter cache. If opening fails, the field is never assigned and stays zero, so the
            // next public call retries Init from the start.
            try
            {
                this.m_Handle = Wlan.OpenHandle(WlanApiVersion.LongHorn);
            }
            catch (Exception e)
            {
                var innerException = e as Win32Exception;

                // Service-not-active (the 1062 code named in the handler below) becomes
                // ServiceDisabled. Any other failure, Win32 or not, becomes a generic
                // WlanServiceException that keeps the original as its inner exception.
                if (innerException != null && innerException.NativeErrorCode == 1062)
                {
                    throw new WlanServiceException(
                        WlanServiceErrorType.ServiceDisabled,
                        "An error occurred while interacting with WLAN API.",
                        e);
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }

            try
            {
                // Registration covers every source, so scan, connection, disconnection, arrival
                // and removal notifications all reach
                // WlanServiceProvider_WlanNotificationReceived. Without it nothing would pulse the
                // SyncBox keys the public methods wait on.
                Wlan.RegisterNotification(m_Handle, WlanNotificationSource.All, m_WlanNotificationHandler);
            }
            catch (Exception e)
            {
                // The handle opened above is closed before rethrowing, so the instance returns to
                // the zero state. A later call then repeats the whole of Init instead of working
                // with a handle that has no notifications registered.
                this.Reset();

                var innerException = e as Win32Exception;
                if (innerException != null)
                {
                    // Only two Win32 codes get their own error type here. Other codes, and
                    // exceptions that are not Win32Exception, fall out of the switch to the
                    // generic exception below.
                    switch (innerException.NativeErrorCode)
                    {
                        case 5: // From WTypes.h: E_ACCESSDENIED
                            throw new WlanServiceException(
                                WlanServiceErrorType.GeolocationDisabled,
                                "An error occurred while interacting with WLAN API.",
                                e);

                        case 1062: // From WinError.h: ERROR_SERVICE_NOT_ACTIVE
                            throw new WlanServiceException(
                                WlanServiceErrorType.ServiceDisabled,
                                "An error occurred while interacting with WLAN API.",
                                e);
                    }
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }

            // Enumeration failures inside this call are only logged, so Init still succeeds when
            // the cache stays empty. GetAdapterDescriptions adds any missing entries on its next
            // call.
            this.UpdateAdapterDescriptions();
        }


        /// <summary>
        ///     Resets internal state of the current instance to its default state so it can be init'ed further.
        /// </summary>
        private void Reset()
        {
            // Does nothing while the handle is zero, so Dispose and the failure path in Init can
            // both call it without checking first.
            if (m_Handle != IntPtr.Zero)
            {
                try
                {
                    // Errors from closing are dropped, and the finally clears the field either
                    // way. After Reset the instance always looks uninitialized, and the next
                    // public API call opens a fresh handle through Init.
                    Wlan.CloseHandle(m_Handle);
                }
                catch (Exception)
                {
                }
                finally
                {
                    m_Handle = IntPtr.Zero;
                }
            }
        }


        /// <summary>
        ///     Updates internal state of the current instance in terms of adapter descriptions.
        /// </summary>
        private void UpdateAdapterDescriptions()
        {
            try
            {
                // Called from Init and on every InterfaceArrival notification. It only adds Guids
                // that are not yet cached, so an existing description keeps its original text even
                // if the API now reports another. No code in this class ever removes an entry.
                var interfaces = Wlan.EnumInterfaces(m_Handle);

                foreach (var interfaceInfo in interfaces)
                {
                    if (!m_AdapterDescriptions.ContainsKey(interfaceInfo.Guid))
                    {
                        m_AdapterDescriptions.Add(
                            interfaceInfo.Guid,
                            new AdapterDescription(interfaceInfo.Guid, interfaceInfo.Description));
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged at Error level and otherwise ignored, so callers carry on
                // with whatever the cache already holds.
                this.m_Debug?.Log(
                    ImportanceType.Error,
                    e,
                    "An error occurred while enumerating available WLAN interfaces.");
            }
        }

        #endregion

        /// <inheritdoc />
        public IEnumerable<AdapterDescription> GetAdapterDescriptions()
        {
            // The disposal check runs before the lazy Init, so a disposed instance never reopens a
            // handle.
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException($"{nameof(WlanServiceProvider)}");
            }

            if (m_Handle == IntPtr.Zero)
            {
                this.Init();
            }

            WlanInterfaceInfo[] interfaceInfos;

            try
            {
                // Unlike UpdateAdapterDescriptions, this enumeration reports failures to the
                // caller as WlanServiceException.
                interfaceInfos = Wlan.EnumInterfaces(m_Handle);
            }
            catch (Exception e)
            {
                var innerException = e as Win32Exception;

                if (innerException != null && innerException.NativeErrorCode == 1062)
                {
                    throw new WlanServiceException(
                        WlanServiceErrorType.ServiceDisabled,
                        "An error occurred while interacting with WLAN API.",
                        e);
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }

            // The list holds only interfaces the API reports right now, in the API's order. Each
            // entry is the cached object for its Guid, so repeated calls return the same
            // instances. For example, with adapters A and B cached and only A currently reported,
            // the result holds just A's cached description.
            var descriptions = new List<AdapterDescription>(interfaceInfos.Length);

            foreach (var interfaceInfo in interfaceInfos)
            {
                AdapterDescription description;
                // A Guid not seen before is described from this enumeration and cached, so later
                // calls and removal notifications find the same object.
                if (!this.m_AdapterDescriptions.TryGetValue(
                    interfaceInfo.Guid,
                    out description))
                {
                    description = new AdapterDescription(interfaceInfo.Guid, interfaceInfo.Description);

                    this.m_AdapterDescriptions.Add(description.Guid, description);
                }

                descriptions.Add(description);
            }

            // A new list is built on each call, so callers may keep or change it without touching
            // the cache.
            return descriptions;
        }


        /// <inheritdoc />
        public AdapterStateType GetAdapterStateType(AdapterDescription description)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException($"{nameof(WlanServiceProvider)}");
            }

            if (this.m_Handle == IntPtr.Zero)
            {
                this.Init();
            }

            WlanInterfaceState state;

            try
            {
                // The InterfaceState query returns an object that is cast to WlanInterfaceState.
                // The adapter is identified only by description.Guid, so a null description throws
                // before the API is reached.
                state = (WlanInterfaceState)Wlan.QueryInterface(
                    m_Handle,
                    description.Guid,
                    WlanInterfaceOpCode.InterfaceState);
            }
            catch (Exception e)
            {
                var innerException = e as Win32Exception;

                if (innerException != null && innerException.NativeErrorCode == 1062)
                {
                    throw new WlanServiceException(
                        WlanServiceErrorType.ServiceDisabled,
                        "An error occurred while interacting with WLAN API.",
                        e);
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }

            // The private overload maps the native state. Any state other than Connected or
            // Disconnected comes back as Unknown.
            return this.GetAdapterStateType(state);
        }


        /// <summary>
        ///     Gets an <see cref="AdapterStateType" /> instance determined by the
        ///     specfied arguments.
        /// </summary>
        /// <param name="state">An instance of <see cref="WlanInterfaceState" /> representing a wlan adapter state.</param>
        /// <returns>An <see cref="AdapterStateType" /> instance determined by the specfied arguments.</returns>
        private AdapterStateType GetAdapterStateType(WlanInterfaceState state)
        {
            AdapterStateType stateType;

            // Only Connected and Disconnected are mapped, and every other state gives Unknown.
            // Connected and Ready here describe the link state, not the radio.
            switch (state)
            {
                case WlanInterfaceState.Connected:
                    stateType = AdapterStateType.Connected;

                    break;

                case WlanInterfaceState.Disconnected:
                    stateType = AdapterStateType.Ready;

                    break;

                default:
                    stateType = AdapterStateType.Unknown;

                    break;
            }

            return stateType;
        }


        /// <inheritdoc />
        public AdapterConnectionStateDescription GetAdapterConnectionStateDescription(AdapterDescription description)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException($"{nameof(WlanServiceProvider)}");
            }

            if (this.m_Handle == IntPtr.Zero)
            {
                this.Init();
            }

            AdapterConnectionStateDescription result;

            WlanInterfaceState state;
            try
            {
                // The same state query as GetAdapterStateType. Connection details are fetched only
                // when it reports Connected.
                state = (WlanInterfaceState)Wlan.QueryInterface(
                    m_Handle,
                    description.Guid,
                    WlanInterfaceOpCode.InterfaceState);
            }
            catch (Exception e)
            {
                var innerException = e as Win32Exception;

                if (innerException != null && innerException.NativeErrorCode == 1062)
                {
                    throw new WlanServiceException(
                        WlanServiceErrorType.ServiceDisabled,
                        "An error occurred while interacting with WLAN API.",
                        e);
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }

            if (state.Equals(WlanInterfaceState.Connected))
            {
                WlanConnectionAttributes attributes;

                try
                {
                    // A second query, made only while connected, reads the attributes of the
                    // current association, from which the BSSID, SSID and transmit rate are taken.
                    attributes = (WlanConnectionAttributes)Wlan.QueryInterface(
                        m_Handle,
                        description.Guid,
                        WlanInterfaceOpCode.CurrentConnection);
                }
                catch (Exception e)
                {
                    var innerException = e as Win32Exception;

                    // This query separates three Win32 codes, each with its own error type. Any
                    // other code, or any exception that is not a Win32Exception, ends in the
                    // generic exception after the switch.
                    if (innerException != null)
                    {
                        switch (innerException.NativeErrorCode)
                        {
                            case unchecked ((int)0x80342002L): // From WinError.h: ERROR_NDIS_DOT11_MEDIA_IN_USE area, not connected
                                throw new WlanServiceException(
                                    WlanServiceErrorType.AdapterDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 5: // From WTypes.h: E_ACCESSDENIED
                                throw new WlanServiceException(
                                    WlanServiceErrorType.GeolocationDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 1062: // From WinError.h: ERROR_SERVICE_NOT_ACTIVE
                                throw new WlanServiceException(
                                    WlanServiceErrorType.ServiceDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);
                        }
                    }

                    throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
                }

                var bssid = new Mac(attributes.AssociationAttributes.Bssid);
                var ssid = attributes.AssociationAttributes.Ssid.Value;
                // The rate is divided by 1000 using integer division, so 54000 gives 54 and any
                // value below 1000 gives 0.
                var txRate = Math.Max(0u, attributes.AssociationAttributes.TransmittingRate / 1000u);

                result = new AdapterConnectionStateDescription(ssid, bssid, txRate);
            }
            else
            {
                // Any state other than Connected, including transitional ones, yields the shared
                // Default description rather than null.
                result = AdapterConnectionStateDescription.Default;
            }

            return result;
        }


        /// <inheritdoc />
        public ScanResult GetScanResult(AdapterDescription description, bool isHiddenIncluded)
        {
            // GetScanResult waits for a fresh scan, then reads the BSS list and the available
            // network list and merges them into one ScanResult keyed by BSSID. It returns null
            // whenever the scan did not report success.
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException($"{nameof(WlanServiceProvider)}");
            }

            if (this.m_Handle == IntPtr.Zero)
            {
                this.Init();
            }

            ScanResult result;
            bool? passed;

            try
            {
                // Wlan.Scan only requests a scan. SyncBox runs it and blocks on "{guid} :: scan"
                // for up to 30 seconds, until the callback pulses true on ScanComplete or false on
                // ScanFail.
                var action = new Action<IntPtr, Guid>(Wlan.Scan);
                passed = (bool?)this.m_SyncBox.WaitForOperation(
                    $"{description.Guid} :: scan",
                    TimeSpan.FromSeconds(30),
                    action,
                    this.m_Handle,
                    description.Guid);
            }
            catch (Exception e)
            {
                // Errors thrown by the action are expected here wrapped in a
                // TargetInvocationException, so the Win32 code is read from its InnerException. A
                // Win32Exception that arrives unwrapped does not match and ends in the generic
                // exception.
                var innerException = e as TargetInvocationException;

                if (innerException != null)
                {
                    var win32Exception = innerException.InnerException as Win32Exception;

                    if (win32Exception != null)
                    {
                        switch (win32Exception.NativeErrorCode)
                        {
                            case unchecked ((int)0x80342002L): // From WinError.h: ERROR_NDIS_DOT11_MEDIA_IN_USE area, not connected
                                throw new WlanServiceException(
                                    WlanServiceErrorType.AdapterDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 5: // From WTypes.h: E_ACCESSDENIED
                                throw new WlanServiceException(
                                    WlanServiceErrorType.GeolocationDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 1062: // From WinError.h: ERROR_SERVICE_NOT_ACTIVE
                                throw new WlanServiceException(
                                    WlanServiceErrorType.ServiceDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);
                        }
                    }
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }


            // GetValueOrDefault treats null the same as false. A failed or unanswered scan
            // therefore yields a null result rather than an empty ScanResult, and callers must
            // check for null.
            if (passed.GetValueOrDefault())
            {
                WlanBssEntryExtended[] bssList;
                try
                {
                    // The BSS list gives one entry per radio, with RSSI and raw information
                    // elements. The available network list read next supplies the phy types and
                    // auth algorithm used when IE parsing fails.
                    bssList = Wlan.GetNetworkBssList(this.m_Handle, description.Guid);
                }
                catch (Exception e)
                {
                    var innerException = e as Win32Exception;

                    if (innerException != null)
                    {
                        switch (innerException.NativeErrorCode)
                        {
                            case unchecked ((int)0x80342002L): // From WinError.h: ERROR_NDIS_DOT11_MEDIA_IN_USE area, not connected
                                throw new WlanServiceException(
                                    WlanServiceErrorType.AdapterDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 5: // From WTypes.h: E_ACCESSDENIED
                                throw new WlanServiceException(
                                    WlanServiceErrorType.GeolocationDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 1062: // From WinError.h: ERROR_SERVICE_NOT_ACTIVE
                                throw new WlanServiceException(
                                    WlanServiceErrorType.ServiceDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);
                        }
                    }

                    throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
                }

                WlanAvailableNetwork[] networkList;
                try
                {
                    // Ad hoc and manually added hidden networks are requested as well, so the SSID
                    // lookup below can also match entries for those networks.
                    networkList = Wlan.GetAvailableNetworkList(
                        this.m_Handle,
                        description.Guid,
                        WlanGetAvailableNetworksFlags.IncludeAdhocNetworks |
                        WlanGetAvailableNetworksFlags.IncludeManualHiddenNetworks);
                }
                catch (Exception e)
                {
                    var innerException = e as Win32Exception;

                    if (innerException != null)
                    {
                        switch (innerException.NativeErrorCode)
                        {
                            case unchecked ((int)0x80342002L): // From WinError.h: ERROR_NDIS_DOT11_MEDIA_IN_USE area, not connected
                                throw new WlanServiceException(
                                    WlanServiceErrorType.AdapterDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 5: // From WTypes.h: E_ACCESSDENIED
                                throw new WlanServiceException(
                                    WlanServiceErrorType.GeolocationDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 1062: // From WinError.h: ERROR_SERVICE_NOT_ACTIVE
                                throw new WlanServiceException(
                                    WlanServiceErrorType.ServiceDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);
                        }
                    }

                    throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
                }

                // Because ?. skips evaluating the whole call, arguments included, when m_Debug is
                // null, the raw lists are formatted only when a logger is present.
                this.m_Debug?.Log(
                    ImportanceType.Debug,
                    LogHelper.LogRawScanResult(bssList, networkList));

                // The capacity is taken from the BSS count. Hidden entries may be filtered out
                // below, so the registry can end up holding fewer results than that.
                result = new ScanResult(bssList.Length);

                for (var i = 0; i < bssList.Length; i++)
                {
                    // Each entry is handled in its own try, so a failure on one BSS is logged with
                    // its index and the remaining entries still reach the result.
                    try
                    {
                        var bssListEntry = bssList[i];

                        WlanAvailableNetwork? network = null;

                        // Matching uses exact SSID text and takes the first available network
                        // found. Several BSS entries with one SSID share that network, and an
                        // entry with no match passes null, which GetAccessPointScanResult covers
                        // with its own fallbacks.
                        foreach (var availableNetwork in networkList)
                        {
                            if (availableNetwork.Ssid.Value.Equals(bssListEntry.BssEntry.Ssid.Value))
                            {
                                network = availableNetwork;

                                break;
                            }
                        }

                        var scanResult = this.GetAccessPointScanResult(bssListEntry, network);
                        // Visible entries are always kept, and hidden ones only when
                        // isHiddenIncluded is true. For example, a hidden BSS with
                        // isHiddenIncluded false is dropped, while the same BSS with true is
                        // stored under its BSSID.
                        if (scanResult.IsHidden.Equals(false) || (scanResult.IsHidden.Equals(true) && isHiddenIncluded))
                        {
                            result.Registry.Set(scanResult.Bssid, scanResult);
                        }
                    }
                    catch (Exception e)
                    {
                        this.m_Debug?.Log(
                            ImportanceType.Error,
                            e,
                            $"An error occurred while parsing entry at index: {i}");
                    }
                }
            }
            else
            {
                result = null;
            }

            return result;
        }


        /// <summary>
        ///     Gets an instance of <see cref="AccessPointScanResult" /> class from the specified arguments.
        /// </summary>
        /// <param name="entry">An instance of <see cref="WlanBssEntryExtended" /> structure</param>
        /// <param name="network">An instance of <see cref="WlanAvailableNetwork" /> structure or Nullable if no network was found.</param>
        /// <returns>An instance of <see cref="AccessPointScanResult" /> class.</returns>
        private AccessPointScanResult GetAccessPointScanResult(
            WlanBssEntryExtended entry,
            WlanAvailableNetwork? network)
        {
            // The centre frequency is divided by 1000 before it reaches the parser and the channel
            // fallback. For example, 2437000 becomes 2437 and 5180000 becomes 5180.
            var frequency = (int)entry.BssEntry.CenterFrequency / 1000;

            var result = new AccessPointScanResult(new Mac(entry.BssEntry.Bssid));
            // The raw IE bytes are stored on the result before parsing, so they stay available
            // even when parsing fails.
            result.IeData = entry.IeData;

            // The parser receives the IEs, the BSSID bytes and the frequency. A null return means
            // parsing failed, and it switches Ssid, Channel, PhyTypes and SecurityTypes below to
            // fallbacks from the BSS entry and the matched network. Type, Rssi and Noise are set
            // the same way in both cases.
            var ieDataInfo = this.m_IeDataParser.Parse(
                result.IeData,
                result.Bssid.Bytes,
                frequency);

            if (ieDataInfo == null)
            {
                this.m_Debug?.Log(
                    ImportanceType.Error,
                    $"Something went wrong while parsing information elements for: {result.Bssid}.");
            }

            result.Type = this.GetAccessPointType(entry.BssEntry.BssType);

            if (ieDataInfo != null)
            {
                // Whenever parsing succeeded, the parsed value is used in preference to the BSS
                // entry's own SSID.
                result.Ssid = ieDataInfo.Ssid;
            }
            else
            {
                result.Ssid = entry.BssEntry.Ssid.Value;

                // Because && binds tighter than ||, this reads as null OR (non-empty AND first
                // char NUL). A null SSID, or one made of or starting with NUL characters, is
                // stored as empty, while an SSID starting with any other character is kept
                // unchanged.
                if (result.Ssid == null || result.Ssid.Length > 0 && result.Ssid[0].Equals((char)0))
                {
                    result.Ssid = string.Empty;
                }
            }

            if (ieDataInfo != null)
            {
                result.Channel = ieDataInfo.Channel;
            }
            else
            {
                // Without parsed data, the channel is derived only from the frequency computed
                // above.
                result.Channel = new Channel(frequency);
            }

            if (ieDataInfo != null)
            {
                result.PhyTypes = ieDataInfo.PhyTypes;
            }
            else
            {
                result.PhyTypes = PhyType.Unknown;

                // With a matched network, all of its phy types are ORed together; for example, Ht
                // and Vht give N_Ht | Ac_Vht. Without a match, only the BSS entry's single phy
                // type is used.
                if (network != null)
                {
                    foreach (var phyType in network.Value.PhyTypes)
                    {
                        result.PhyTypes |= this.GetPhyMode(phyType);
                    }
                }
                else
                {
                    result.PhyTypes = this.GetPhyMode(entry.BssEntry.PhyType);
                }

                // To cover uncovered - just in case.
                if (result.PhyTypes == PhyType.Unknown)
                {
                    // When no type could be mapped, the result falls back to B, G and N combined
                    // rather than staying Unknown.
                    result.PhyTypes = PhyType.B_HrDsss | PhyType.G_Erp | PhyType.N_Ht;
                }
            }

            if (ieDataInfo != null)
            {
                result.SecurityTypes = ieDataInfo.SecurityTypes;
            }
            else
            {
                // Without parsed data, security comes only from the matched network's default auth
                // algorithm through GetSecurity. An entry with no matched network gets Unknown.
                result.SecurityTypes = network == null
                    ? SecurityType.Unknown
                    : this.GetSecurity(network.Value.DefaultAuthAlgorithm);
            }

            // RSSI always comes from the BSS entry, whether or not parsing succeeded. Noise is
            // never measured here and is set to the default value for that parameter.
            result.Rssi = entry.BssEntry.Rssi;
            result.Noise = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Noise);

            return result;
        }


        /// <summary>
        ///     Gets an instance of <see cref="AccessPointType" /> enumeration from the specified arguments.
        /// </summary>
        /// <param name="bss">An instance of <see cref="Dot11BssType" /> enumeration.</param>
        /// <returns>An instance of <see cref="AccessPointType" /> enumeration.</returns>
        private AccessPointType GetAccessPointType(Dot11BssType bss)
        {
            AccessPointType result;

            // Only infrastructure and independent BSS types are mapped; anything else gives
            // Any.
            switch (bss)
            {
                case Dot11BssType.Infrastructure:
                    result = AccessPointType.Infrastructure;

                    break;

                case Dot11BssType.Independent:
                    result = AccessPointType.AdHoc;

                    break;

                default:
                    result = AccessPointType.Any;

                    break;
            }

            return result;
        }


        /// <summary>
        ///     Gets an instance of <see cref="PhyType" /> enumeration from the specified arguments.
        /// </summary>
        /// <param name="type">An instance of <see cref="Dot11PhyType" /> enumeration.</param>
        /// <returns>An instance of <see cref="PhyType" /> enumeration.</returns>
        private PhyType GetPhyMode(Dot11PhyType type)
        {
            PhyType result;

            // Each listed Dot11PhyType maps to exactly one PhyType flag. Any other value gives
            // Unknown, which GetAccessPointScanResult replaces with the B/G/N set when nothing
            // else mapped.
            switch (type)
            {
                case Dot11PhyType.Ofdm:
                    result = PhyType.A_Ofdm;

                    break;

                case Dot11PhyType.HrDsss:
                    result = PhyType.B_HrDsss;

                    break;

                case Dot11PhyType.Erp:
                    result = PhyType.G_Erp;

                    break;

                case Dot11PhyType.Ht:
                    result = PhyType.N_Ht;

                    break;

                case Dot11PhyType.Vht:
                    result = PhyType.Ac_Vht;

                    break;

                case Dot11PhyType.Ofdma:
                    result = PhyType.Ax_He;

                    break;

                default:
                    result = PhyType.Unknown;

                    break;
            }

            return result;
        }


        /// <summary>
        ///     Gets an instance of <see cref="SecurityType" /> enumeration from the specified arguments.
        /// </summary>
        /// <param name="algorithm">An instance of <see cref="Dot11AuthAlgorithm" /> enumeration.</param>
        /// <returns>An instance of <see cref="SecurityType" /> enumeration.</returns>
        private SecurityType GetSecurity(Dot11AuthAlgorithm algorithm)
        {
            SecurityType result;

            // Wpa3Sae and Owe both map to Wpa3Personal, and Wpa3 and Wpa3Ent both map to Wpa3Enterprise.
            // Algorithms not listed give Unknown.
            switch (algorithm)
            {
                case Dot11AuthAlgorithm.Open:
                    result = SecurityType.Open;

                    break;

                case Dot11AuthAlgorithm.SharedKey:
                    result = SecurityType.Wep;

                    break;

                case Dot11AuthAlgorithm.Wpa:
                    // Plain WPA and RSNA are treated as enterprise, and their PSK forms as
                    // personal. The same split applies to the WPA3 pairs further down.
                    result = SecurityType.WpaEnterprise;

                    break;

                case Dot11AuthAlgorithm.WpaPsk:
                    result = SecurityType.WpaPersonal;

                    break;

                case Dot11AuthAlgorithm.Rsna:
                    result = SecurityType.Wpa2Enterprise;

                    break;

                case Dot11AuthAlgorithm.RsnaPsk:
                    result = SecurityType.Wpa2Personal;

                    break;

                case Dot11AuthAlgorithm.Wpa3Sae:
                case Dot11AuthAlgorithm.Owe:
                    result = SecurityType.Wpa3Personal;

                    break;

                case Dot11AuthAlgorithm.Wpa3:
                case Dot11AuthAlgorithm.Wpa3Ent:
                    result = SecurityType.Wpa3Enterprise;

                    break;

                default:
                    result = SecurityType.Unknown;

                    break;
            }

            return result;
        }


        /// <inheritdoc />
        public IEnumerable<string> GetProfiles(AdapterDescription description)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException($"{nameof(WlanServiceProvider)}");
            }

            if (this.m_Handle == IntPtr.Zero)
            {
                this.Init();
            }

            WlanProfileInfo[] profileInfos;

            try
            {
                // The API's profile list for the adapter. Only the names are kept, in the API's
                // order, and an adapter with no profiles gives an empty list.
                profileInfos = Wlan.GetProfileList(m_Handle, description.Guid);
            }
            catch (Exception e)
            {
                var innerException = e as Win32Exception;

                if (innerException != null && innerException.NativeErrorCode == 1062)
                {
                    throw new WlanServiceException(
                        WlanServiceErrorType.ServiceDisabled,
                        "An error occurred while interacting with WLAN API.",
                        e);
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }

            var profiles = new List<string>(profileInfos.Length);

            foreach (var profileInfo in profileInfos)
            {
                profiles.Add(profileInfo.ProfileName);
            }

            return profiles;
        }


        /// <inheritdoc />
        public string GetProfile(AdapterDescription description, string profile)
        {
            // The null check comes before the disposal check, so a disposed instance called with a
            // null profile throws ParameterException rather than ObjectDisposedException.
            if (profile == null)
            {
                throw new ParameterException(nameof(profile), profile);
            }

            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException($"{nameof(WlanServiceProvider)}");
            }

            if (this.m_Handle == IntPtr.Zero)
            {
                this.Init();
            }

            try
            {
                // The API's return value for the named profile is passed straight back. Lookup
                // failures, such as an unknown name, surface as WlanServiceException through the
                // catch below.
                return Wlan.GetProfile(m_Handle, description.Guid, profile);
            }
            catch (Exception e)
            {
                var innerException = e as Win32Exception;

                if (innerException != null && innerException.NativeErrorCode == 1062)
                {
                    throw new WlanServiceException(
                        WlanServiceErrorType.ServiceDisabled,
                        "An error occurred while interacting with WLAN API.",
                        e);
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }
        }


        /// <inheritdoc />
        public void SetProfile(AdapterDescription description, string ssid, string password, SecurityType security, bool hidden)
        {
            // All three arguments are validated before the disposal check and the lazy Init, so
            // invalid input never opens a handle or touches the API.
            if (ssid == null)
            {
                throw new ParameterException(nameof(ssid), ssid);
            }

            // Passwords shorter than 8 characters are rejected. For example, "abc1234" (7
            // characters) fails and "abc12345" (8) passes, and no upper limit is checked here.
            if (password == null || password.Length < 8)
            {
                throw new ParameterException(nameof(password), password);
            }

            // Undefined enum values are rejected here. Defined values other than WpaPersonal and
            // Wpa2Personal are rejected by the switch below.
            if (!Enum.IsDefined(typeof(SecurityType), security))
            {
                throw new ParameterException(nameof(security), security);
            }

            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException($"{nameof(WlanServiceProvider)}");
            }

            if (this.m_Handle == IntPtr.Zero)
            {
                this.Init();
            }

            string filename;

            // Only WPA and WPA2 personal have templates. The hidden flag picks the non-broadcast
            // variant; for example, Wpa2Personal with hidden true loads
            // Wpa2PersonalNonBroadcastProfile.xml.
            switch (security)
            {
                case SecurityType.WpaPersonal:
                    filename = hidden ? "WpaPersonalNonBroadcastProfile.xml" : "WpaPersonalProfile.xml";
                    break;

                case SecurityType.Wpa2Personal:
                    filename = hidden ? "Wpa2PersonalNonBroadcastProfile.xml" : "Wpa2PersonalProfile.xml";
                    break;

                default:
                    throw new ParameterException(nameof(security), security);
            }

            // Templates are embedded resources named "LorlaTo.Infrastructure.WiFi.Xml." followed
            // by the file name chosen above. Both the stream and the reader are disposed when the
            // method leaves, including when it throws.
            using (var stream = Assembly.GetExecutingAssembly()
                .GetManifestResourceStream("LorlaTo.Infrastructure.WiFi.Xml." + filename))
            {
                using (var reader = new StreamReader(stream))
                {
                    var profileXml = reader.ReadToEnd();
                    // Each value is XML-escaped before substitution, so characters such as & or <
                    // in the SSID or password become entities rather than markup. The profile name
                    // and the SSID placeholders both receive the SSID, so the stored profile is
                    // named after its network.
                    profileXml = profileXml.Replace("_PROFILE_NAME_", SecurityElement.Escape(ssid));
                    profileXml = profileXml.Replace("_SSID_", SecurityElement.Escape(ssid));
                    profileXml = profileXml.Replace("_PASSWORD_", SecurityElement.Escape(password));

                    try
                    {
                        Wlan.SetProfile(m_Handle, description.Guid, profileXml, true);
                    }
                    catch (Exception e)
                    {
                        var innerException = e as Win32Exception;

                        if (innerException != null && innerException.NativeErrorCode == 1062)
                        {
                            throw new WlanServiceException(
                                WlanServiceErrorType.ServiceDisabled,
                                "An error occurred while interacting with WLAN API.",
                                e);
                        }

                        throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
                    }
                }
            }
        }


        /// <inheritdoc />
        public bool ConnectByProfile(AdapterDescription description, string profile)
        {
            // After validation and the lazy Init, ConnectByProfile first waits for a fresh scan on
            // the adapter, then requests the connection and waits for its outcome.
            if (profile == null)
            {
                throw new ParameterException(nameof(profile), profile);
            }

            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException($"{nameof(WlanServiceProvider)}");
            }

            if (this.m_Handle == IntPtr.Zero)
            {
                this.Init();
            }

            try
            {
                // Only exceptions from this scan wait affect the method. A true, false or null
                // outcome does not stop the connection attempt that follows.
                var action = new Action<IntPtr, Guid>(Wlan.Scan);
                var passed = (bool?)this.m_SyncBox.WaitForOperation(
                    $"{description.Guid} :: scan",
                    TimeSpan.FromSeconds(30),
                    action,
                    this.m_Handle,
                    description.Guid);
            }
            catch (Exception e)
            {
                var innerException = e as TargetInvocationException;

                if (innerException != null)
                {
                    var win32Exception = innerException.InnerException as Win32Exception;

                    if (win32Exception != null)
                    {
                        switch (win32Exception.NativeErrorCode)
                        {
                            case unchecked ((int)0x80342002L): // From WinError.h: ERROR_NDIS_DOT11_MEDIA_IN_USE area, not connected
                                throw new WlanServiceException(
                                    WlanServiceErrorType.AdapterDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 5: // From WTypes.h: E_ACCESSDENIED
                                throw new WlanServiceException(
                                    WlanServiceErrorType.GeolocationDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 1062: // From WinError.h: ERROR_SERVICE_NOT_ACTIVE
                                throw new WlanServiceException(
                                    WlanServiceErrorType.ServiceDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);
                        }
                    }
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }

            try
            {
                // The wait key is "{guid} :: {profile} :: connection". The callback pulses a key
                // built from the notification's ProfileName, true on ConnectionComplete and false
                // on ConnectionAttemptFail, so this wait is released only by a notification whose
                // profile name equals the argument.
                Action<IntPtr, Guid, string> action = Wlan.ConnectByProfile;
                var result = (bool?)this.m_SyncBox.WaitForOperation(
                    $"{description.Guid} :: {profile} :: connection",
                    TimeSpan.FromSeconds(30),
                    action,
                    this.m_Handle,
                    description.Guid,
                    profile);

                // A null outcome becomes false, so the caller gets true only when
                // ConnectionComplete pulsed this exact key.
                return result.GetValueOrDefault();
            }
            catch (Exception e)
            {
                var innerException = e as TargetInvocationException;

                if (innerException != null)
                {
                    var win32Exception = innerException.InnerException as Win32Exception;

                    if (win32Exception != null)
                    {
                        // Access denied has no case in this switch, so it ends in the generic
                        // WlanServiceException rather than GeolocationDisabled.
                        switch (win32Exception.NativeErrorCode)
                        {
                            case unchecked ((int)0x80342002L): // From WinError.h: ERROR_NDIS_DOT11_MEDIA_IN_USE area, not connected
                                throw new WlanServiceException(
                                    WlanServiceErrorType.AdapterDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 1062: // From WinError.h: ERROR_SERVICE_NOT_ACTIVE
                                throw new WlanServiceException(
                                    WlanServiceErrorType.ServiceDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);
                        }
                    }
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }
        }


        /// <inheritdoc />
        public bool ConnectBySsid(AdapterDescription description, string ssid)
        {
            // ConnectBySsid follows the same scan-then-connect sequence as ConnectByProfile, but
            // passes an SSID to the API.
            if (ssid == null)
            {
                throw new ParameterException(nameof(ssid), ssid);
            }

            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException($"{nameof(WlanServiceProvider)}");
            }

            if (this.m_Handle == IntPtr.Zero)
            {
                this.Init();
            }

            try
            {
                var action = new Action<IntPtr, Guid>(Wlan.Scan);
                var passed = (bool?)this.m_SyncBox.WaitForOperation(
                    $"{description.Guid} :: scan",
                    TimeSpan.FromSeconds(30),
                    action,
                    this.m_Handle,
                    description.Guid);
            }
            catch (Exception e)
            {
                var innerException = e as TargetInvocationException;

                if (innerException != null)
                {
                    var win32Exception = innerException.InnerException as Win32Exception;

                    if (win32Exception != null)
                    {
                        switch (win32Exception.NativeErrorCode)
                        {
                            case unchecked ((int)0x80342002L): // From WinError.h: ERROR_NDIS_DOT11_MEDIA_IN_USE area, not connected
                                throw new WlanServiceException(
                                    WlanServiceErrorType.AdapterDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 5: // From WTypes.h: E_ACCESSDENIED
                                throw new WlanServiceException(
                                    WlanServiceErrorType.GeolocationDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 1062: // From WinError.h: ERROR_SERVICE_NOT_ACTIVE
                                throw new WlanServiceException(
                                    WlanServiceErrorType.ServiceDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);
                        }
                    }
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }

            try
            {
                // The wait key uses the SSID, but notifications pulse using their ProfileName. The
                // wait is therefore released only when the profile used for the connection has a
                // name equal to the SSID, which is true of profiles created by SetProfile.
                Action<IntPtr, Guid, string> action = Wlan.ConnectBySsid;
                var result = (bool?)this.m_SyncBox.WaitForOperation(
                    $"{description.Guid} :: {ssid} :: connection",
                    TimeSpan.FromSeconds(30),
                    action,
                    this.m_Handle,
                    description.Guid,
                    ssid);

                // A null outcome becomes false, as in ConnectByProfile.
                return result.GetValueOrDefault();
            }
            catch (Exception e)
            {
                var innerException = e as TargetInvocationException;

                if (innerException != null)
                {
                    var win32Exception = innerException.InnerException as Win32Exception;

                    if (win32Exception != null)
                    {
                        switch (win32Exception.NativeErrorCode)
                        {
                            case unchecked ((int)0x80342002L): // From WinError.h: ERROR_NDIS_DOT11_MEDIA_IN_USE area, not connected
                                throw new WlanServiceException(
                                    WlanServiceErrorType.AdapterDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);

                            case 1062: // From WinError.h: ERROR_SERVICE_NOT_ACTIVE
                                throw new WlanServiceException(
                                    WlanServiceErrorType.ServiceDisabled,
                                    "An error occurred while interacting with WLAN API.",
                                    e);
                        }
                    }
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }
        }


        /// <inheritdoc />
        public bool Disconnect(AdapterDescription description)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException($"{nameof(WlanServiceProvider)}");
            }

            if (this.m_Handle == IntPtr.Zero)
            {
                this.Init();
            }

            WlanInterfaceState state;

            try
            {
                state = (WlanInterfaceState)Wlan.QueryInterface(
                    m_Handle,
                    description.Guid,
                    WlanInterfaceOpCode.InterfaceState);
            }
            catch (Exception e)
            {
                var innerException = e as Win32Exception;

                if (innerException != null && innerException.NativeErrorCode == 1062)
                {
                    throw new WlanServiceException(
                        WlanServiceErrorType.ServiceDisabled,
                        "An error occurred while interacting with WLAN API.",
                        e);
                }

                throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
            }

            // The API is called only when the state is Connected. Any other state, including
            // transitional ones, returns true at once without waiting.
            if (state.Equals(WlanInterfaceState.Connected))
            {
                try
                {
                    var action = new Action<IntPtr, Guid>(Wlan.Disconnect);
                    // Waits on "{guid} :: disconnection", which only the Disconnected notification
                    // pulses, and always with true. A false result can therefore only come from
                    // GetValueOrDefault on an outcome that is not a bool.
                    var result = (bool?)this.m_SyncBox.WaitForOperation(
                        $"{description.Guid} :: disconnection",
                        TimeSpan.FromSeconds(30),
                        action,
                        this.m_Handle,
                        description.Guid);

                    return result.GetValueOrDefault();
                }
                catch (Exception e)
                {
                    var innerException = e as TargetInvocationException;

                    if (innerException != null)
                    {
                        var win32Exception = innerException.InnerException as Win32Exception;

                        if (win32Exception != null)
                        {
                            switch (win32Exception.NativeErrorCode)
                            {
                                case unchecked ((int)0x80342002L): // From WinError.h: ERROR_NDIS_DOT11_MEDIA_IN_USE area, not connected
                                    throw new WlanServiceException(
                                        WlanServiceErrorType.AdapterDisabled,
                                        "An error occurred while interacting with WLAN API.",
                                        e);

                                case 1062: // From WinError.h: ERROR_SERVICE_NOT_ACTIVE
                                    throw new WlanServiceException(
                                        WlanServiceErrorType.ServiceDisabled,
                                        "An error occurred while interacting with WLAN API.",
                                        e);
                            }
                        }
                    }

                    throw new WlanServiceException("An error occurred while interacting with WLAN API.", e);
                }
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        ///     Initializes and raises an instance of <see cref="AdapterActivated" /> event.
        /// </summary>
        /// <param name="description">An instance of <see cref="AdapterDescription" /> class.</param>
        private void RaiseAdapterActivatedEvent(AdapterDescription description)
        {
            // Wraps the description in event arguments. It is called only from the
            // InterfaceArrival branch of the notification handler.
            var args = new AdapterDescriptionEventArgs(description);

            this.OnAdapterActivated(args);
        }


        /// <summary>
        ///     Raises an instance of <see cref="AdapterActivated" /> event.
        /// </summary>
        /// <param name="args">An instance of <see cref="AdapterDescriptionEventArgs" /> class.</param>
        private void OnAdapterActivated(AdapterDescriptionEventArgs args)
        {
            // ?. reads the event field once, so raising with no subscribers does nothing, and
            // handlers run on whichever thread delivered the notification.
            this.AdapterActivated?.Invoke(this, args);
        }


        /// <summary>
        ///     Initializes and raises an instance of <see cref="AdapterDeactivated" /> event.
        /// </summary>
        /// <param name="description">An instance of <see cref="AdapterDescription" /> class.</param>
        private void RaiseAdapterDeactivatedEvent(AdapterDescription description)
        {
            // Called only from the InterfaceRemoval branch, with the cached description for the
            // removed Guid.
            var args = new AdapterDescriptionEventArgs(description);

            this.OnAdapterDeactivated(args);
        }


        /// <summary>
        ///     Raises an instance of <see cref="AdapterDeactivated" /> event.
        /// </summary>
        /// <param name="args">An instance of <see cref="AdapterDescriptionEventArgs" /> class.</param>
        private void OnAdapterDeactivated(AdapterDescriptionEventArgs args)
        {
            this.AdapterDeactivated?.Invoke(this, args);
        }


        /// <summary>
        ///     Invoked whenever any sort of WLAN notification is received.
        /// </summary>
        /// <param name="guid">The guid of the interface.</param>
        /// <param name="source">The notification source.</param>
        /// <param name="code">The notification code.</param>
        /// <param name="data">The notification data passed.</param>
        private void WlanServiceProvider_WlanNotificationReceived(
            Guid guid,
            WlanNotificationSource source,
            uint code,
            object data)
        {
            // Every notification, handled or not, is logged at Debug level at the end.
            // Enum.GetName returns null for undefined values, which are labelled "…" instead.
            var sourceLabel = Enum.GetName(typeof(WlanNotificationSource), source) ?? "…";
            var sourceNumber = ((int)source).ToString();

            string codeLabel;

            switch (source)
            {
                case WlanNotificationSource.Acm:
                {
                    // The numeric code is reinterpreted according to its source. ACM codes drive
                    // the SyncBox pulses and the adapter events below.
                    var notificationCode = (WlanNotificationCodeAcm)code;
                    codeLabel = Enum.GetName(typeof(WlanNotificationCodeAcm), notificationCode) ?? "…";

                    switch (notificationCode)
                    {
                        // ConnectionStart and FilterListChange are recognised but only logged.
                        case WlanNotificationCodeAcm.ConnectionStart:
                            break;

                        case WlanNotificationCodeAcm.FilterListChange:
                            break;

                        case WlanNotificationCodeAcm.ScanComplete:
                            // Releases a GetScanResult, ConnectByProfile or ConnectBySsid wait for
                            // this adapter. The key text must match the one those methods build.
                            this.m_SyncBox.PulseForOperation($"{guid} :: scan", true);

                            break;

                        case WlanNotificationCodeAcm.ScanFail:
                            this.m_SyncBox.PulseForOperation($"{guid} :: scan", false);

                            break;

                        case WlanNotificationCodeAcm.ConnectionComplete:
                        {
                            // For connection notifications the payload is cast to
                            // WlanConnectionNotification, and its ProfileName completes the key
                            // that the connect methods wait on.
                            var arg = (WlanConnectionNotification)data;

                            this.m_SyncBox.PulseForOperation($"{guid} :: {arg.ProfileName} :: connection", true);

                            break;
                        }

                        case WlanNotificationCodeAcm.ConnectionAttemptFail:
                        {
                            var arg = (WlanConnectionNotification)data;

                            this.m_SyncBox.PulseForOperation($"{guid} :: {arg.ProfileName} :: connection", false);

                            break;
                        }

                        case WlanNotificationCodeAcm.InterfaceArrival:
                            // The cache is refreshed first so a newly arrived adapter has a
                            // description before the lookup. If enumeration failed and the Guid is
                            // still unknown, no event is raised.
                            this.UpdateAdapterDescriptions();

                            AdapterDescription arrivalDescription;
                            if (this.m_AdapterDescriptions.TryGetValue(
                                guid,
                                out arrivalDescription))
                            {
                                this.RaiseAdapterActivatedEvent(arrivalDescription);
                            }

                            break;

                        case WlanNotificationCodeAcm.InterfaceRemoval:
                            AdapterDescription removalDescription;
                            // Removal looks up the cached description without deleting it, so the
                            // same object is reused if the adapter returns. Unknown Guids raise no
                            // event.
                            if (this.m_AdapterDescriptions.TryGetValue(
                                guid,
                                out removalDescription))
                            {
                                this.RaiseAdapterDeactivatedEvent(removalDescription);
                            }

                            break;

                        case WlanNotificationCodeAcm.Disconnected:
                            // Any Disconnected notification for this adapter pulses the key,
                            // whatever caused the disconnection.
                            this.m_SyncBox.PulseForOperation($"{guid} :: disconnection", true);

                            break;
                    }

                    break;
                }

                case WlanNotificationSource.Msm:
                {
                    // MSM codes are only converted to a name for the log line. No wait or event
                    // depends on them.
                    var notificationCode = (WlanNotificationCodeMsm)code;
                    codeLabel = Enum.GetName(typeof(WlanNotificationCodeMsm), notificationCode) ?? "…";

                    break;
                }

                default:
                {
                    codeLabel = "…";

                    break;
                }
            }

            // The log line combines the source and code names with their numbers, so unnamed
            // values can still be identified from the numbers.
            this.m_Debug?.Log(ImportanceType.Debug, $"WLAN: {sourceLabel} ({sourceNumber}) :: {codeLabel} ({code})");
        }
    }
}
