/*
 * Runs periodic WLAN scans for one process-wide scanner on a background thread. Each
 * Discover.Clock tick runs Clock_Tick. While the worker is alive, it counts ticks and signals an
 * AutoResetEvent every TicksPerScan ticks. Worker_Run wakes on that signal and calls Scan. It then
 * raises ScanSuccess with the wrapped snapshots, or ScanInterrupted when every attempt failed.
 * Scan uses the first adapter the WlanServiceProvider reports and caches it until the provider
 * reports that adapter's removal. TryStart must run before any scan is signalled, and TryStop ends
 * the worker by interrupting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using BaseFramework.Diagnostics;

namespace LorlaTo.WLAN
{
    public class WlanScanner
    {
        /// <summary>
        /// Lock object that guards the one-time creation of s_Current in Current.
        /// </summary>
        private static readonly Object s_InitSyncRoot = new Object();
        private static WlanScanner s_Current;

        /// <summary>
        /// Both events are raised on the "Scanner" worker thread, not on the thread that called
        /// TryStart.
        /// </summary>
        public event ScanEventHandler ScanSuccess;
        public event EventHandler ScanInterrupted;

        public static WlanScanner Current
        {
            get
            {
                // Double-checked lazy creation. The outer null test skips the lock once the
                // instance exists. The inner test keeps two threads that both saw null from
                // building two scanners. If the constructor throws, the exception is logged,
                // s_Current stays null and null is returned, so the next access tries again.
                if (s_Current == null)
                {
                    try
                    {
                        Monitor.Enter(s_InitSyncRoot);
                        if (s_Current == null)
                        {
                            s_Current = new WlanScanner();
                        }
                    }
                    catch (Exception exception)
                    {
                        Program.Debugger.Log(ImportanceType.Warning, exception);
                    }
                    finally
                    {
                        Monitor.Exit(s_InitSyncRoot);
                    }
                }
                return s_Current;
            }
        }

        public WlanServiceProvider Provider
        {
            get { return m_WlanServiceProvider; }
        }
        public AdapterDescription AdapterDescription
        {
            get
            {
                // The first adapter found is cached. While none is cached, every read enumerates
                // the adapters again, so a failed or empty enumeration yields null now and is
                // retried on the next read. WlanServiceProvider_AdapterRemoved clears this cache
                // when that adapter goes away.
                if (m_AdapterDescription == null)
                {
                    List<AdapterDescription> adapters;
                    try
                    {
                        adapters = m_WlanServiceProvider.GetAdapterDescriptions();
                    }
                    catch (Exception exception)
                    {
                        Program.Debugger.Log(ImportanceType.Warning, exception, "Retrieving adapters failed.");
                        adapters = null;
                    }
                    if ((adapters != null) && (0 < adapters.Count))
                    {
                        m_AdapterDescription = adapters[0];
                    }
                }
                return m_AdapterDescription;
            }
        }
        public Boolean Ready
        {
            // Reads AdapterDescription twice, and the first read may enumerate adapters. False
            // when no adapter is known or when it reports NotReady.
            get { return (AdapterDescription != null) && (AdapterDescription.State != Zeroconf.WlanInterfaceState.NotReady); }
        }
        public Boolean Enabled
        {
            // Reads false right after TryStop, because TryStop drops the thread reference.
            get { return (m_Worker != null) && m_Worker.IsAlive; }
        }
        public Int32 TicksPerScan
        {
            get { return m_TicksPerScan; }
            // Clock_Tick picks up a new value on its next tick, which restarts the count instead
            // of signalling. The value is the modulo divisor there, so it has to be positive.
            set { m_TicksPerScan = value; }
        }

        private readonly WlanServiceProvider m_WlanServiceProvider;
        private AdapterDescription m_AdapterDescription;
        /// <summary>
        /// Auto-reset signal from Clock_Tick to the worker. Several Sets while a scan is running
        /// collapse into one pending wake-up.
        /// </summary>
        private readonly System.Threading.AutoResetEvent m_Tick;
        private System.Threading.Thread m_Worker;
        /// <summary>
        /// Ticks counted since TryStart or since the last change of TicksPerScan; a scan is
        /// signalled whenever this is a multiple of the current TicksPerScan.
        /// </summary>
        private Int32 m_Ticks;
        private Int32 m_TicksPerScan;
        /// <summary>
        /// TicksPerScan as seen on the previous tick, used to detect a change.
        /// </summary>
        private Int32 m_LastTicksPerScan;

        private WlanScanner()
        {
            m_WlanServiceProvider = new WlanServiceProvider();
            m_AdapterDescription = null;
            m_Tick = new System.Threading.AutoResetEvent(false);
            m_Worker = null;
            m_Ticks = 0;
            m_TicksPerScan = 5;
            m_LastTicksPerScan = m_TicksPerScan;

            // These subscriptions last as long as the singleton. Clock ticks arrive from
            // construction on, but Clock_Tick signals only while a worker is alive.
            m_WlanServiceProvider.AdapterRemoved += WlanServiceProvider_AdapterRemoved;
            Discover.Clock.Tick += Clock_Tick;
        }

        /// <summary>
        /// Makes at most three attempts and returns the first non-null result, or null if all fail.
        /// The adapter is re-read on each attempt, so one cleared by a removal is looked up again.
        /// After a thrown scan it waits delay milliseconds (3000 by default), also after the third
        /// attempt. When no adapter is found, the attempts run back to back without waiting.
        /// </summary>
        public List<Core.AccessPointSnapshot> Scan(int delay = 3000)
        {
            List<Core.AccessPointSnapshot> snapshots = null;

            int tries = 0;
            AdapterDescription adapter;
            do
            {
                tries++;
                adapter = AdapterDescription;
                if (adapter != null)
                {
                    try
                    {
                        Program.Debugger.Log(ImportanceType.Info, string.Format("Attempt {0} to scan using {1}.", tries, adapter.Description));
                        snapshots = adapter.Scan(App.Features.HiddenSsidDetection(false));
                        Program.Debugger.Log(ImportanceType.Info, "Scan completed.");
                    }
                    catch (Exception exception)
                    {
                        Program.Debugger.Log(ImportanceType.Warning, exception, "Scan failed.");
                        System.Threading.Thread.Sleep(delay);
                    }
                }
            } while ((snapshots == null) && (tries < 3));

            return snapshots;
        }
        /// <summary>
        /// Returns false without change while a worker is alive; a stopped or finished thread is
        /// replaced. m_Ticks is reset so the next clock tick (0 % n == 0) signals a scan at once.
        /// </summary>
        public Boolean TryStart()
        {
            if ((m_Worker != null) && m_Worker.IsAlive)
            {
                return false;
            }

            m_Worker = new System.Threading.Thread(Worker_Run);
            m_Worker.Name = "Scanner";
            m_Worker.IsBackground = true;
            m_Worker.Start();
            m_Ticks = 0;
            return true;
        }
        /// <summary>
        /// Interrupts the worker and drops the reference at once, so Enabled reads false and
        /// TryStart may create a new thread while the old one is still finishing a scan. Returns
        /// false if no worker was running.
        /// </summary>
        public Boolean TryStop()
        {
            if ((m_Worker != null) && m_Worker.IsAlive)
            {
                m_Worker.Interrupt();
                m_Worker = null;
                return true;
            }
            return false;
        }

        private void Worker_Run()
        {
            try
            {
                // WaitOne without a timeout only returns true. The loop therefore ends only when
                // TryStop's Interrupt raises ThreadInterruptedException at a blocking call, and
                // the catch below lets the thread end quietly.
                while (m_Tick.WaitOne())
                {
                    List<Core.AccessPointSnapshot> snapshots = Scan();
                    // Null means all three attempts in Scan failed.
                    if (snapshots != null)
                    {
                        var scanResult = new Core.WlanScanResult(snapshots);
                        ScanEventArgs args = new ScanEventArgs(scanResult);
                        OnScanSuccess(args);
                    }
                    else
                    {
                        OnScanInterrupted(EventArgs.Empty);
                    }
                }
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                // do nothing
            }
        }

        private void OnScanSuccess(ScanEventArgs args)
        {
            ScanSuccess?.Invoke(this, args);
        }
        private void OnScanInterrupted(EventArgs args)
        {
            ScanInterrupted?.Invoke(this, args);
        }

        private void WlanServiceProvider_AdapterRemoved(Object sender, GuidEventArgs args)
        {
            // Object.Equals compares the boxed Guids by value. With no adapter cached the right
            // side is null and nothing changes. Clearing the cache makes the next
            // AdapterDescription read enumerate again.
            if (Object.Equals(args.Guid, m_AdapterDescription?.Guid))
            {
                m_AdapterDescription = null;
            }
        }
        private void Clock_Tick(Object sender, EventArgs args)
        {
            // TicksPerScan is read once so both checks below use the same value. Example with 5:
            // after TryStart resets m_Ticks, ticks see 0,1,2,3,4,5… and signal at 0 and 5, so one
            // scan runs every five ticks. When the value changes, that tick only stores it and
            // resets the count, and the following tick signals.
            Int32 ticksPerScan = m_TicksPerScan;
            if ((m_Worker != null) && m_Worker.IsAlive)
            {
                if (ticksPerScan != m_LastTicksPerScan)
                {
                    m_LastTicksPerScan = ticksPerScan;
                    m_Ticks = 0;
                }
                else if ((m_Ticks++ % ticksPerScan) == 0)
                {
                    m_Tick.Set();
                }
            }
        }
    }
}
