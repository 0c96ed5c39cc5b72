/*
 * Holds one immutable log entry: time, importance, message and an optional exception. ToString
 * turns it into the text that DebugRepositoryListener writes. Ordering uses the time alone, but
 * equality compares all four fields. So two records at the same instant compare as 0 yet can still
 * be unequal.
 */
using System;
using System.Diagnostics;
using System.Text;
using BaseFramework.Exceptions;
using BaseFramework.Extensions;

namespace BaseFramework.Diagnostics;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public readonly struct LogRecord : IEquatable<LogRecord>, IComparable, IComparable<LogRecord>
{
    private readonly DateTime m_Time;
    private readonly ImportanceType m_Importance;
    private readonly string m_Message;
    private readonly Exception? m_Exception;

    public DateTime Time
        => m_Time;

    public ImportanceType Importance
        => m_Importance;

    public string Message
        => m_Message;

    public Exception? Exception
        => m_Exception;

    /// <summary>
    /// The message must not be null, though it may be empty. The time is stored exactly as given.
    /// </summary>
    public LogRecord(DateTime time, ImportanceType level, string message, Exception? exception = null)
    {
        if ( !level.IsDefined() )
            throw new ParameterException(nameof(level), level);

        if ( message == null )
            throw new ParameterException(nameof(message), message);

        m_Time = time;
        m_Importance = level;
        m_Message = message;
        m_Exception = exception;
    }

    /// <summary>
    /// Null or any non-LogRecord argument throws ParameterException instead of returning a value.
    /// </summary>
    public int CompareTo(object? instance)
        => CompareTo(instance is LogRecord record ? record : throw new ParameterException(nameof(instance), instance));

    /// <summary>
    /// Only the time is compared, and the &lt;, &gt;, &lt;= and &gt;= operators below follow this.
    /// </summary>
    public int CompareTo(LogRecord instance)
        => m_Time.CompareTo(instance.m_Time);

    public override bool Equals(object? instance)
        => instance is LogRecord record && Equals(record);

    /// <summary>
    /// The static object.Equals is used, so exceptions match only if Exception.Equals says so,
    /// which by default means the same instance.
    /// </summary>
    public bool Equals(LogRecord instance)
        => Equals(m_Time, instance.m_Time) && Equals(m_Importance, instance.m_Importance)
                                           && Equals(m_Message, instance.m_Message)
                                           && Equals(m_Exception, instance.m_Exception);

    public override int GetHashCode()
        => Hashing.Calc(m_Time, m_Importance, m_Message, m_Exception);

    public override string ToString()
    {
        var o = new StringBuilder();

        // Writes the day first and the hour in 24-hour form, with no time-zone marker.
        o.Append(m_Time.ToString("dd.MM.yyyy HH:mm:ss"));
        o.Append(" (");
        // Only the first letter of the importance name is written, so ImportanceType.Verbose
        // appears as "(V)".
        o.Append(m_Importance.ToString()[0]);
        o.Append(") > ");
        // The message line always ends with a newline, so formatted exception text starts on its
        // own line.
        o.AppendLine(m_Message);

        if ( m_Exception != null )
            o.Append(m_Exception.Format());

        return o.ToString();
    }

    private string GetDebuggerDisplay()
    {
        return this.GetDebugName()
            .And(m_Time.ToString("dd.MM.yyyy HH:mm:ss"))
            .And(m_Importance)
            .And(m_Message.Length <= 80 ? m_Message : $"{m_Message.Substring(0, 79)}…")
            .And(m_Exception?.GetType().Name ?? string.Empty, m_Exception != null);
    }

    public static bool operator <(LogRecord origin, LogRecord target)
        => origin.CompareTo(target) < 0;
    public static bool operator >(LogRecord origin, LogRecord target)
        => origin.CompareTo(target) > 0;
    public static bool operator <=(LogRecord origin, LogRecord target)
        => origin.CompareTo(target) <= 0;
    public static bool operator >=(LogRecord origin, LogRecord target)
        => origin.CompareTo(target) >= 0;
    public static bool operator ==(LogRecord origin, LogRecord target)
        => origin.Equals(target);
    public static bool operator !=(LogRecord origin, LogRecord target)
        => !(origin == target);
}
