/*
 * Contract for logging a plain or formatted message, an exception, or an exception with a message,
 * each tagged with an importance level.
 */
using System;

namespace LorlaTo.Core.Diagnostics
{
    interface ILogger
    {
        void Log(ImportanceType level, string message);
        void Log(ImportanceType level, string format, params object[] args);

        void Log(ImportanceType level, Exception exception);
        void Log(ImportanceType level, Exception exception, string message);
        void Log(ImportanceType level, Exception exception, string format, params object[] args);
    }
}
