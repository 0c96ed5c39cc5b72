/*
 * Times one named operation at a time with a Stopwatch and reports it through an optional IDebug.
 * Start, Restart, Stop and Dispose all go through Do under one lock. Any running measurement is
 * ended, its elapsed time logged and returned, before a new one starts or the stopwatch is reset.
 * After Dispose, Start, Restart, Stop and setting Level throw ObjectDisposedException.
 */
using System;
using System.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Extensions;

namespace BaseFramework.Diagnostics;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public sealed class Profiler : IDisposable
{
    private bool m_IsDisposed;
    private readonly Stopwatch m_Stopwatch;
    /// <summary>
    /// Guards the stopwatch and m_Name so concurrent Start or Stop calls do not mix two
    /// measurements.
    /// </summary>
    private readonly object m_SyncRoot;
    /// <summary>
    /// When null, no messages are logged, but the elapsed times are still measured and returned.
    /// </summary>
    private readonly IDebug? m_Debug;
    private ImportanceType m_Level;
    /// <summary>
    /// Holds the name of the running measurement; null is shown as "no-name" in messages.
    /// </summary>
    private string? m_Name;

    /// <exception cref="PropertyAssignmentException">
    /// value equals an undefined <see cref="ImportanceType" />.
    /// </exception>
    /// <exception cref="ObjectDisposedException">
    /// This <see cref="Profiler" /> was disposed.
    /// </exception>
    public ImportanceType Level
    {
        get => m_Level;
        set
        {
            if ( !value.IsDefined() )
                throw new PropertyAssignmentException(value, nameof(Level));

            if (m_IsDisposed)
                throw new ObjectDisposedException(nameof(Profiler));

            m_Level = value;
        }
    }

    /// <exception cref="ParameterException">
    /// level equals an undefined <see cref="ImportanceType" />.
    /// </exception>
    public Profiler(IDebug? debug = null, ImportanceType level = ImportanceType.Verbose)
    {
        if (!level.IsDefined())
            throw new ParameterException(nameof(level), level);

        m_IsDisposed = false;
        m_Stopwatch = new Stopwatch();
        m_SyncRoot = new object();
        m_Debug = debug;
        m_Level = level;
        m_Name = null;
    }

    public void Dispose()
    {
        if (!m_IsDisposed)
        {
            // Disposing ends a running measurement and logs its elapsed time, just as Stop does.
            Do(false, null);
            m_IsDisposed = true;
        }
    }

    /// <exception cref="ObjectDisposedException">
    /// This <see cref="Profiler" /> was disposed.
    /// </exception>
    public void Start(string? name = null)
    {
        if (m_IsDisposed)
            throw new ObjectDisposedException(nameof(Profiler));

        // Start drops the elapsed time of any measurement it ends, while Restart returns it.
        Do(true, name);
    }

    public TimeSpan Restart(string? name = null)
    {
        if (m_IsDisposed)
            throw new ObjectDisposedException(nameof(Profiler));

        return Do(true, name);
    }

    public TimeSpan Stop()
    {
        if (m_IsDisposed)
            throw new ObjectDisposedException(nameof(Profiler));

        return Do(false, null);
    }

    /// <summary>
    /// Returns the elapsed time of the measurement that was running, or TimeSpan.Zero if none was
    /// running. For example, Start("a") and then Restart("b") 50 ms later returns about 50 ms. It
    /// logs the stop of "a" and then the start of "b".
    /// </summary>
    private TimeSpan Do(bool start, string? name)
    {
        TimeSpan o;

        lock ( m_SyncRoot )
        {
            if ( m_Stopwatch.IsRunning )
            {
                o = m_Stopwatch.Elapsed;
                m_Debug?.Log(m_Level, $"{nameof(Profiler)}: The measurement for the \"{m_Name ?? "no-name"}\" operation will be stopped. Elapsed time: {o.TotalMilliseconds} ms.");
            }
            else
                o = TimeSpan.Zero;

            if ( start )
            {
                m_Name = name;
                m_Debug?.Log(m_Level, $"{nameof(Profiler)}: The measurement for the \"{m_Name ?? "no-name"}\" operation will be started.");
                // Restarts after the start message is logged, so the time spent logging is not
                // counted in the new measurement.
                m_Stopwatch.Restart();
            }
            else
                m_Stopwatch.Reset();
        }

        return o;
    }

    private string GetDebuggerDisplay()
    {
        return this.GetDebugName()
            .AndNamed(nameof(Level), m_Level);
    }
}
