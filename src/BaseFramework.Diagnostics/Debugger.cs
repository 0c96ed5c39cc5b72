using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Extensions;
using BaseFramework.Threads;

namespace BaseFramework.Diagnostics;

/// <summary>
/// Filters records by level and hands them to its listeners on a background queue, so Log returns
/// before any listener runs.
/// </summary>
[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public sealed class Debugger : IDebug, IDisposable
{
    private bool m_IsDisposed;
    private readonly AsyncCommandsQueue m_Cmds;
    private readonly List<IDebugListener> m_Listeners;
    private ImportanceType m_Level;

    /// <exception cref="PropertyAssignmentException">
    /// value equals an undefined <see cref="ImportanceType" />.
    /// </exception>
    /// <exception cref="ObjectDisposedException">
    /// This <see cref="Debugger" /> was disposed.
    /// </exception>
    public ImportanceType Level
    {
        get => m_Level;
        set
        {
            if (!value.IsDefined())
                throw new PropertyAssignmentException(value, nameof(Level));

            // Validation comes before the disposed check, so an undefined value reports the value
            // even on a disposed instance.
            if (m_IsDisposed)
                throw new ObjectDisposedException(nameof(Debugger));

            m_Level = value;
        }
    }

    /// <exception cref="ParameterException">
    /// level equals an undefined <see cref="ImportanceType" />.-or-
    /// listeners is null.-or-
    /// One item of listeners is null.
    /// </exception>
    public Debugger(ImportanceType level, params IDebugListener[]? listeners)
    {
        if (!level.IsDefined())
            throw new ParameterException(nameof(level), level);

        // Listeners are copied once here; the list never changes afterwards.
        if (listeners == null || listeners.Any(o => o == null))
            throw new ParameterException(nameof(listeners), listeners);

        m_IsDisposed = false;
        m_Cmds = new AsyncCommandsQueue(nameof(Debugger));
        m_Listeners = new List<IDebugListener>(listeners);
        m_Level = level;
    }

    /// <summary>
    /// Drains the queue before disposing listeners, so records already logged are still written to
    /// them.
    /// </summary>
    public void Dispose()
    {
        if (!m_IsDisposed)
        {
            m_Cmds.Wait();
            m_Cmds.Dispose();
            foreach (var listener in m_Listeners)
                (listener as IDisposable)?.Dispose();
            m_IsDisposed = true;
        }
    }

    /// <exception cref="ObjectDisposedException">
    /// This <see cref="Debugger" /> was disposed.
    /// </exception>
    public void Wait()
    {
        if (m_IsDisposed)
            throw new ObjectDisposedException(nameof(Debugger));

        m_Cmds.Wait();
    }

    /// <summary>
    /// Logs the specified message with the given level.
    /// </summary>
    /// <param name="level">The level of the message.</param>
    /// <param name="message">The message.</param>
    /// <exception cref="ParameterException">
    /// message or level equals an undefined <see cref="ImportanceType" />.
    /// </exception>
    /// <exception cref="ObjectDisposedException">
    /// This <see cref="Debugger" /> was disposed.
    /// </exception>
    public void Log(ImportanceType level, string message)
    {
        if (!level.IsDefined())
            throw new ParameterException(nameof(level), level);

        if (message == null)
            throw new ParameterException(nameof(message), message);

        if (m_IsDisposed)
            throw new ObjectDisposedException(nameof(Debugger));

        // Only levels at or below the configured level pass; larger values count as less
        // important.
        if (level <= m_Level)
        {
            // The timestamp is UTC and taken at the call, not when the listener runs.
            var record = new LogRecord(DateTime.UtcNow, level, message);
            m_Cmds.Enqueue((Action<LogRecord>) Write, record);
        }
    }

    /// <summary>
    /// Logs the specified message with the given level.
    /// </summary>
    /// <param name="level">The level of the message.</param>
    /// <param name="format">A composite format string.</param>
    /// <param name="args">An array of objects to format.</param>
    /// <exception cref="ParameterException">
    /// format or args or level equals an undefined <see cref="ImportanceType" />.
    /// </exception>
    /// <exception cref="ObjectDisposedException">
    /// This <see cref="Debugger" /> was disposed.
    /// </exception>
    public void Log(ImportanceType level, string format, params object[] args)
    {
        if (!level.IsDefined())
            throw new ParameterException(nameof(level), level);

        if (format == null)
            throw new ParameterException(nameof(format), format);

        if (args == null)
            throw new ParameterException(nameof(args), args);

        if (m_IsDisposed)
            throw new ObjectDisposedException(nameof(Debugger));

        if (level <= m_Level)
        {
            // Formatting runs on the caller's thread, so a bad format string throws here and only
            // for records that pass the filter.
            var message = string.Format(format, args);
            var record = new LogRecord(DateTime.UtcNow, level, message);
            m_Cmds.Enqueue((Action<LogRecord>) Write, record);
        }
    }

    /// <summary>
    /// Logs the specified exception with the given level.
    /// </summary>
    /// <param name="level">The level of the exception.</param>
    /// <param name="exception">The exception.</param>
    /// <exception cref="ParameterException">
    /// exception or level equals an undefined <see cref="ImportanceType" />.
    /// </exception>
    /// <exception cref="ObjectDisposedException">
    /// This <see cref="Debugger" /> was disposed.
    /// </exception>
    public void Log(ImportanceType level, Exception exception)
    {
        if (!level.IsDefined())
            throw new ParameterException(nameof(level), level);

        if (exception == null)
            throw new ParameterException(nameof(exception), exception);

        if (m_IsDisposed)
            throw new ObjectDisposedException(nameof(Debugger));

        if (level <= m_Level)
        {
            // An exception logged without a message keeps an empty message, since LogRecord
            // rejects null.
            var record = new LogRecord(DateTime.UtcNow, level, string.Empty, exception);
            m_Cmds.Enqueue((Action<LogRecord>) Write, record);
        }
    }

    /// <summary>
    /// Logs the specified exception with the given level.
    /// </summary>
    /// <param name="level">The level of the exception.</param>
    /// <param name="exception">The exception.</param>
    /// <param name="message">The message.</param>
    /// <exception cref="ParameterException">
    /// exception or message or level equals an undefined <see cref="ImportanceType" />.
    /// </exception>
    /// <exception cref="ObjectDisposedException">
    /// This <see cref="Debugger" /> was disposed.
    /// </exception>
    public void Log(ImportanceType level, Exception exception, string message)
    {
        if (!level.IsDefined())
            throw new ParameterException(nameof(level), level);

        if (exception == null)
            throw new ParameterException(nameof(exception), exception);

        if (message == null)
            throw new ParameterException(nameof(message), message);

        if (m_IsDisposed)
            throw new ObjectDisposedException(nameof(Debugger));

        if (level <= m_Level)
        {
            var record = new LogRecord(DateTime.UtcNow, level, message, exception);
            m_Cmds.Enqueue((Action<LogRecord>) Write, record);
        }
    }

    /// <summary>
    /// Logs the specified exception with the given level.
    /// </summary>
    /// <param name="level">The level of the exception.</param>
    /// <param name="exception">The exception.</param>
    /// <param name="format">A composite format string.</param>
    /// <param name="args">An array of objects to format.</param>
    /// <exception cref="ParameterException">
    /// exception or format or args or level equals an undefined <see cref="ImportanceType" />.
    /// </exception>
    /// <exception cref="ObjectDisposedException">
    /// This <see cref="Debugger" /> was disposed.
    /// </exception>
    public void Log(ImportanceType level, Exception exception, string format, params object[] args)
    {
        if (!level.IsDefined())
            throw new ParameterException(nameof(level), level);

        if (exception == null)
            throw new ParameterException(nameof(exception), exception);

        if (format == null)
            throw new ParameterException(nameof(format), format);

        if (args == null)
            throw new ParameterException(nameof(args), args);

        if (m_IsDisposed)
            throw new ObjectDisposedException(nameof(Debugger));

        if (level <= m_Level)
        {
            var message = string.Format(format, args);
            var record = new LogRecord(DateTime.UtcNow, level, message, exception);
            m_Cmds.Enqueue((Action<LogRecord>) Write, record);
        }
    }

    /// <summary>
    /// Runs on the queue's thread. A failing listener is reported to debug output and does not stop
    /// the others.
    /// </summary>
    private void Write(LogRecord record)
    {
        foreach (var listener in m_Listeners)
        {
            try
            {
                listener.Write(record);
            }
            catch (Exception exception)
            {
                exception.WriteToDebug();
            }
        }
    }

    private string GetDebuggerDisplay()
    {
        return this.GetDebugName()
            .AndNamed(nameof(Level), m_Level);
    }
}
