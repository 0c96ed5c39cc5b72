/*
 * Contract for a logger with a current Level, taking a message, format and arguments, an
 * exception, or both.
 */
using System;

namespace BaseFramework.Diagnostics
{
	public interface IDebug
	{
		ImportanceType Level { get; }

		void Log(ImportanceType level, string message);
		void Log(ImportanceType level, string format, params object[] args);
		void Log(ImportanceType level, Exception exception);
		void Log(ImportanceType level, Exception exception, string message);
		void Log(ImportanceType level, Exception exception, string format, params object[] args);
	}
}
