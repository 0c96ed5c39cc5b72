/*
 * Declares a logging sink that takes an ImportanceType level, running from Fatal to Debug, with
 * text, format arguments, an exception, or both.
 */
using System;

namespace LorlaTo.Core
{
	public interface IDebug
	{
		void Log(ImportanceType level, string message);

		void Log(ImportanceType level, string format, params object[] args);

		void Log(ImportanceType level, Exception exception);

		void Log(ImportanceType level, Exception exception, string message);

		void Log(ImportanceType level, Exception exception, string format, params object[] args);
	}

	public enum ImportanceType
	{
		Fatal,
		Error,
		Warning,
		Info,
		Verbose,
		Debug
	}
}
