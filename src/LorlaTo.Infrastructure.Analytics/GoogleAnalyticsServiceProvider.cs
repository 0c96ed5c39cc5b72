/*
 * Queues named analytics events and sends them in batches through the native SoftMeter library as
 * GA4 event JSON. The constructor checks its arguments, loads the native library and attaches a
 * ten-second timer handler. The first LogEvent call starts both the library and the timer. Each
 * event is handed to Push through m_QueueThread, which collects events in m_Events and serializes
 * one Body once 25 are held, or when the timer or Dispose forces a flush. Dispose stops the timer,
 * queues a last forced flush and waits for it before it stops and unloads the native library.
 */
using BaseFramework.Core;
using BaseFramework.Diagnostics;
using BaseFramework.Core.Exceptions;
using Newtonsoft.Json;
using LorlaTo.Base.Misc;
using LorlaTo.Base.Services;
using LorlaTo.Infrastructure.Analytics.Payload;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;

namespace LorlaTo.Infrastructure.Analytics
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class GoogleAnalyticsServiceProvider : IAnalyticalServiceProvider, IDisposable
    {
        /// <summary>
        /// Set once disposal has run: LogEvent then throws ObjectDisposedException and
        /// Timer_Elapsed stops queuing flushes.
        /// </summary>
        private bool m_IsDisposed;
        private string m_MeasurementId;
        private string m_ApiSecret;
        private string m_ClientId;
        private string m_SubcriptionId;
        private string m_SubscriptionType;
        private string m_AppName;
        private string m_AppVersion;
        private string m_AppLicense;
        private string m_AppEdition;
        private bool m_IsDebugModeEnabled;
        /// <summary>
        /// Becomes true on the first LogEvent through Start; Dispose stops the timer and the native
        /// library only when it is set.
        /// </summary>
        private bool m_IsStarted;
        private int m_Timestamp;
        private QueueThread m_QueueThread;
        /// <summary>
        /// Pending events, filled and drained only by Push, which the shown code only ever calls
        /// through m_QueueThread.
        /// </summary>
        private Queue<Event> m_Events;
        /// <summary>
        /// Interval of 10000 ms (10 s); it runs only after Start, and each tick forces a flush of
        /// whatever is held.
        /// </summary>
        private Timer m_Timer;
        private IDebug m_Debug;

        /// <summary>
        /// Every argument except the subscription pair, the debug flag and debug must be non-null;
        /// empty strings pass this check.
        /// </summary>
        public GoogleAnalyticsServiceProvider(string measurementId, string apiSecret, string clientId, string subcriptionId, string subscriptionType, string appName, string appVersion, string appLicense, string appEdition, bool isDebugModeEnabled, IDebug debug = default(IDebug))
        {
            if (measurementId == null)
            {
                throw new ParameterException(nameof(measurementId), measurementId);
            }

            if (apiSecret == null)
            {
                throw new ParameterException(nameof(apiSecret), apiSecret);
            }

            if (clientId == null)
            {
                throw new ParameterException(nameof(clientId), clientId);
            }

            if (appName == null)
            {
                throw new ParameterException(nameof(appName), appName);
            }

            if (appVersion == null)
            {
                throw new ParameterException(nameof(appVersion), appVersion);
            }

            if (appLicense == null)
            {
                throw new ParameterException(nameof(appLicense), appLicense);
            }
            
            if (appEdition == null)
            {
                throw new ParameterException(nameof(appEdition), appEdition);
            }

            m_IsDisposed = false;
            m_MeasurementId = measurementId;
            m_ApiSecret = apiSecret;
            m_ClientId = clientId;
            m_SubcriptionId = subcriptionId;
            m_SubscriptionType = subscriptionType;
            m_AppName = appName;
            m_AppVersion = appVersion;
            m_AppLicense = appLicense;
            m_AppEdition = appEdition;
            m_IsDebugModeEnabled = isDebugModeEnabled;
            m_IsStarted = false;
            m_Timestamp = 0;
            m_QueueThread = new QueueThread("GoogleAnalyticsServiceProvider");
            m_Events = new Queue<Event>();
            m_Timer = new Timer(10000);
            m_Debug = debug;

            // The native library is loaded before the version query below, which is the first call
            // into it; a load failure is rethrown wrapped in RuntimeException.
            try
            {
                InteropLoader.Load(Methods.DLL);
            }
            catch (Exception e)
            {
                throw new RuntimeException(e);
            }

            if (m_Debug != null)
            {
                m_Debug.Log(ImportanceType.Fatal, $"SoftMeter library version: {Marshal.PtrToStringAnsi(Methods.GetVersion())}");
            }

            // The handler is attached here, but the timer stays stopped until Start runs.
            m_Timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// The form CompositionRoot registers: the settings come as one <see cref="ApiParams"/>.
        /// </summary>
        public GoogleAnalyticsServiceProvider(ApiParams apiParams, bool isDebugModeEnabled, IDebug debug = default(IDebug))
            : this(apiParams.MeasurementId, apiParams.ApiSecret, apiParams.ClientId, apiParams.SubcriptionId, apiParams.SubscriptionType, apiParams.AppName, apiParams.AppVersion, apiParams.AppLicense, apiParams.AppEdition, isDebugModeEnabled, debug)
        { }

        /// <summary>
        /// On the finalizer path the managed objects are left alone; only the native stop and
        /// unload run.
        /// </summary>
        ~GoogleAnalyticsServiceProvider()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (!m_IsDisposed)
            {
                if (disposing)
                {
                    if (m_IsStarted)
                    {
                        m_Timer.Stop();
                    }

                    // The timer is stopped and disposed first so that no further flush gets
                    // queued. A forced Push with no event then sends what is left, and Wait holds
                    // disposal until that flush has run, before the queue thread is disposed.
                    m_Timer.Dispose();
                    m_QueueThread.Enqueue(new Action<Event, bool>(Push), null, true);
                    m_QueueThread.Wait();
                    m_QueueThread.Dispose();

                    m_ApiSecret = null;
                    m_MeasurementId = null;
                    m_ClientId = null;
                    m_SubcriptionId = null;
                    m_SubscriptionType = null;
                    m_AppName = null;
                    m_AppVersion = null;
                    m_AppLicense = null;
                    m_AppEdition = null;
                    m_IsDebugModeEnabled = false;
                    m_Timestamp = 0;
                    m_QueueThread = null;
                    m_Events = null;
                    m_Timer = null;
                    m_Debug = null;
                }

                // Runs on both the Dispose and the finalizer path, but only if Start reached the
                // library; Unload pairs with the Load in the constructor.
                if (m_IsStarted)
                {
                    Methods.Stop();
                }
                InteropLoader.Unload(Methods.DLL);
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Starts the library lazily, and later calls do nothing. The log file is enabled first so
        /// its name can be logged, the options are set before Methods.Start, and the subscription
        /// options are set only when both values are non-null.
        /// </summary>
        private void Start()
        {
            if (!m_IsStarted)
            {
                Methods.EnableLogFile("LorlaTo", "");
                if (m_Debug != null)
                {
                    m_Debug.Log(ImportanceType.Info, $"SoftMeter log filename: {Marshal.PtrToStringAnsi(Methods.GetLogFileName())}");
                }
                if (m_SubcriptionId != null && m_SubscriptionType != null)
                {
                    Methods.SetOptions($"subscriptionID={m_SubcriptionId}");
                    Methods.SetOptions($"subscriptionType={m_SubscriptionType}");
                }
                Methods.SetOptions($"ApiSecret={m_ApiSecret}");
                // The measurement id is passed as the property ID, and consent is always passed as
                // true.
                Methods.Start(m_AppName, m_AppVersion, m_AppLicense, m_AppEdition, m_MeasurementId, true);
                m_Timer.Start();
                m_IsStarted = true;
            }
        }

        /// <summary>
        /// Validates the arguments, starts the library if needed, then adds GA4 fields to the
        /// caller's dictionary and queues the event; nothing is sent from this thread.
        /// </summary>
        public void LogEvent(string name, Dictionary<string, object> parameters)
        {
            if (name == null)
            {
                throw new ParameterException(nameof(name), name);
            }

            if (parameters == null)
            {
                throw new ParameterException(nameof(parameters), parameters);
            }

            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(GoogleAnalyticsServiceProvider));
            }

            Start();

            m_Timestamp = GetUnixTimestamp(DateTime.UtcNow);

            // Dictionary.Add throws ArgumentException if the key is already present. A dictionary
            // that already holds engagement_time_msec, or debug_mode in debug mode, is therefore
            // rejected, including one passed to LogEvent before.
            parameters.Add("engagement_time_msec", 1);
            if (m_IsDebugModeEnabled)
            {
                parameters.Add("debug_mode", true);
            }
            Event e = new Event(name, parameters);
            m_QueueThread.Enqueue(new Action<Event, bool>(Push), e, false);

            if (m_IsDebugModeEnabled)
            {
                if (m_Debug != null)
                {
                    m_Debug.Log(ImportanceType.Info, $"Analytic Event: {name}");
                }
            }
        }

        /// <summary>
        /// Whole seconds since the Unix epoch, truncated to int; a time one day and 30 seconds past
        /// the epoch gives 86400 + 30 = 86430.
        /// </summary>
        private static int GetUnixTimestamp(DateTime time)
        {
            return (int)time.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// Adds element when one is given, then flushes every held event when forced or when the
        /// count reaches exactly 25; a forced call with nothing held sends nothing.
        /// </summary>
        private void Push(Event element, bool forced)
        {
            if (element != null)
            {
                m_Events.Enqueue(element);
            }

            if (forced ||
                m_Events.Count == 25)
            {
                if (m_Events.Count != 0)
                {
                    Event[] events = new Event[m_Events.Count];
                    while (m_Events.Count != 0)
                    {
                        // events.Length - m_Events.Count fills the array from the start as the
                        // queue shrinks: with 3 held, the dequeues land at 3-3=0, 3-2=1 and 3-1=2,
                        // which keeps arrival order.
                        events[events.Length - m_Events.Count] = m_Events.Dequeue();
                    }
                    // The whole batch goes out as one Body carrying the client id, serialized with
                    // indentation.
                    Methods.SendGA4Event(JsonConvert.SerializeObject(new Body(m_ClientId, events), Formatting.Indented));
                }
            }
        }

        private string GetDebuggerDisplay()
        {
            return string.Concat("GoogleAnalyticsServiceProvider", ": ", (m_IsDisposed == true) ? "Disposed" : $"MeasurementId = {m_MeasurementId} :: ClientId = {m_ClientId}");
        }

        /// <summary>
        /// Runs on the timer's callback and only queues a forced flush, so the flush itself runs
        /// through m_QueueThread like every other Push.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs args)
        {
            if (!m_IsDisposed)
            {
                m_QueueThread.Enqueue(new Action<Event, bool>(Push), null, true);
            }
        }
    }
}
