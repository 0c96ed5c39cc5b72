/*
 * Describes one diagnostic report, either a crash or user feedback. Only the two factory methods
 * can create one. Both factories set a fixed description and shell string and format the version
 * to four parts. The crash factory also flattens the whole exception chain into text. Description,
 * shell, version, error flag and exception text are fixed at creation. Preferences, log, system
 * data and user fields start null and are filled in afterwards through their setters.
 */
using System;
using System.Text;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Diagnostics
{
    public sealed class Report
    {
        private readonly string m_Description;
        private readonly string m_Shell;
        private readonly string m_Version;
        private readonly bool m_IsErrorOccurred;
        private readonly string m_Exception;
        /// <summary>
        /// These six fields are mutable and start null; the caller attaches them after the factory
        /// returns.
        /// </summary>
        private string m_Preferences;
        private string m_Log;
        private string m_SystemInfo;
        private string m_SystemEvents;
        private string m_UserComment;
        private string m_UserEmail;

        public string Description => m_Description;

        public string Shell => m_Shell;

        public string Version => m_Version;

        public bool IsErrorOccurred => m_IsErrorOccurred;

        public string Exception => m_Exception;

        public string Preferences { get => m_Preferences; set => m_Preferences = value; }

        public string Log { get => m_Log; set => m_Log = value; }

        public string SystemInfo { get => m_SystemInfo; set => m_SystemInfo = value; }

        public string SystemEvents { get => m_SystemEvents; set => m_SystemEvents = value; }

        public string UserComment { get => m_UserComment; set => m_UserComment = value; }

        public string UserEmail { get => m_UserEmail; set => m_UserEmail = value; }

        /// <summary>
        /// Rejects null description, shell or version. The exception text may be null, though the
        /// factories always pass either a formatted chain or an empty string.
        /// </summary>
        private Report(string description, string shell, string version, bool error, string exception = null)
        {
            if (description == null)
                throw new ParameterException(nameof(description), description);

            if (shell == null)
                throw new ParameterException(nameof(shell), shell);

            if (version == null)
                throw new ParameterException(nameof(version), version);

            m_Description = description;
            m_Shell = shell;
            m_Version = version;
            m_IsErrorOccurred = error;
            m_Exception = exception;
            m_Preferences = null;
            m_Log = null;
            m_SystemInfo = null;
            m_SystemEvents = null;
            m_UserComment = null;
            m_UserEmail = null;
        }

        public override string ToString()
            => this.GetDebugName().And(m_Description).And(m_Version);

        public static Report CreateCrashReport(Version version, Exception exception)
        {
            if (version == null)
                throw new ParameterException(nameof(version), version);

            if (exception == null)
                throw new ParameterException(nameof(exception), exception);

            const string name = "crash";
            const string shell = "LorlaTo 3 (win)";
            string versionString = GetDataForApplicationVersion(version);
            string exceptionString = GetDataForException(exception);
            // The error flag is true only on this crash path.
            return new Report(name, shell, versionString, true, exceptionString);
        }

        public static Report CreateFeedbackReport(Version version)
        {
            if (version == null)
                throw new ParameterException(nameof(version), version);

            const string name = "feedback";
            const string shell = "LorlaTo 3 (win)";
            string versionString = GetDataForApplicationVersion(version);
            // Feedback reports carry an empty exception string rather than null, and their error
            // flag is false.
            return new Report(name, shell, versionString, false, string.Empty);
        }

        private static string GetDataForApplicationVersion(Version version)
        {
            return version.ToString(4);
        }

        private static string GetDataForException(Exception exception)
        {
            var builder = new StringBuilder();
            // Walks from the outermost exception down through each InnerException. Each one
            // becomes a block: "[TypeName]: message", then the stack trace, then a blank line. An
            // exception that was never thrown has a null stack trace, which adds only an empty
            // line.
            for (Exception currentException = exception; currentException != null; currentException = currentException.InnerException)
            {
                builder.Append("[").Append(currentException.GetType().Name).Append("]: ").AppendLine(currentException.Message)
                       .AppendLine(currentException.StackTrace).AppendLine();
            }
            return builder.ToString();
        }

    }
}
