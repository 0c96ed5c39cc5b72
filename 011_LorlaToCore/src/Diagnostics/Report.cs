using System;
using System.Text;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Diagnostics
{
    /// <summary> Represents the report that comes from crashed application. </summary>
    public sealed class Report
    {
        #region Private Members

        /// <remarks> Cannot be <see langword="null"/>. If specified - cannot be empty string. </remarks>
        private readonly string m_Description;
        /// <remarks> Cannot be <see langword="null"/>. If specified - cannot be empty string. </remarks>
        private readonly string m_Shell;
        /// <remarks> Cannot be <see langword="null"/>. If specified - cannot be empty string. </remarks>
        private readonly string m_Version;

        /// <summary>
        /// Set only by the factory methods: true for crash reports, false for feedback reports.
        /// </summary>
        private readonly bool m_IsErrorOccurred;
        /// <remarks> Can be <see langword="null"/>. </remarks>
        private readonly string m_Exception;

        /// <remarks> Can be <see langword="null"/>. </remarks>
        private string m_Preferences;
        /// <remarks> Can be <see langword="null"/>. </remarks>
        private string m_Log;
        /// <remarks> Can be <see langword="null"/>. </remarks>
        private string m_SystemInfo;
        /// <remarks> Can be <see langword="null"/>. </remarks>
        private string m_SystemEvents;
        /// <remarks> Can be <see langword="null"/>. </remarks>
        private string m_UserComment;
        /// <remarks> Can be <see langword="null"/>. </remarks>
        private string m_UserEmail;

        #endregion

        #region Properties

        /// <summary> Gets the reason. </summary>
        /// <value> Reason. </value>
        public string Description { get { return m_Description; } }
        /// <summary> Gets the shell. </summary>
        /// <value> The shell. </value>
        public string Shell { get { return m_Shell; } }
        /// <summary> Gets the version. </summary>
        /// <value> The version. </value>
        public string Version { get { return m_Version; } }

        /// <summary> Gets the value indicating exception thrown during an error. </summary>
        /// <value> True if exception thrown, otherwise false. </value>
        public bool IsErrorOccurred { get { return m_IsErrorOccurred; } }
        /// <summary> Gets the exception thrown during an error, returns null if no exception presented. </summary>
        /// <value> The exception. </value>
        public string Exception { get { return m_Exception; } }

        /// <remarks> Default value: <see langword="null"/>. </remarks>
        public string Preferences { get { return m_Preferences; } set { m_Preferences = value; } }
        /// <remarks> Default value: <see langword="null"/>. </remarks>
        public string Log { get { return m_Log; } set { m_Log = value; } }
        /// <remarks> Default value: <see langword="null"/>. </remarks>
        public string SystemInfo { get { return m_SystemInfo; } set { m_SystemInfo = value; } }
        /// <remarks> Default value: <see langword="null"/>. </remarks>
        public string SystemEvents { get { return m_SystemEvents; } set { m_SystemEvents = value; } }
        /// <remarks> Default value: <see langword="null"/>. </remarks>
        public string UserComment { get { return m_UserComment; } set { m_UserComment = value; } }
        /// <remarks> Default value: <see langword="null"/>. </remarks>
        public string UserEmail { get { return m_UserEmail; } set { m_UserEmail = value; } }

        #endregion

        #region Constructors/Destructor

        /// <summary> Initializes a new instance of the <see cref="Report"/> class. </summary>
        /// <param name="description"> Reason. </param>
        /// <param name="shell"> The shell. </param>
        /// <param name="version"> The version. </param>
        /// <param name="error"> true if error occurred, false otherwise. </param>
        /// <param name="exception"> The exception, null if no error occurred. </param>
        /// <exception cref="ParameterException"> 
        /// Thrown when one or more required arguments are null. 
        /// </exception>
        /// <exception cref="ParameterException"> 
        /// Thrown when one or more arguments have unsupported or illegal values.
        /// </exception>
        private Report(string description, string shell, string version, bool error, string exception = null)
        {
            // Empty strings pass these checks; only null is rejected, so the three identity fields
            // are never null after construction.
            if (description == null)
            { throw new ParameterException("description", description); }
            if (shell == null)
            { throw new ParameterException("shell", shell); }
            if (version == null)
            { throw new ParameterException("version", version); }

            m_Description    = description;
            m_Shell          = shell;
            m_Version        = version;
            m_IsErrorOccurred = error;
            m_Exception      = exception;

            // The optional sections start out null, and Reporter leaves null fields out of the
            // posted form entirely.
            m_Preferences    = null;
            m_Log            = null;
            m_SystemInfo     = null;
            m_SystemEvents   = null;
            m_UserComment    = null;
            m_UserEmail      = null;
        }

        #endregion

        #region Methods

        /// <summary> Returns the <see cref="System.String"/> that represents this instance. </summary>
        /// <returns> <see cref="System.String"/> that represents this instance. </returns>
        public override string ToString()
        {
            // Used in logs and the debugger; it shows only the type and version, never the
            // exception text or user data.
            return string.Format("Report: {0} :: {1}", m_Description, m_Version);
        }

        #endregion

        #region Un-Public Static Methods

        /// <summary>
        /// Creates object that stores information about the crash to be reported.
        /// </summary>
        public static Report CreateCrashReport(Version version, Exception exception)
        {
            if (version == null)
                throw new ParameterException("version", version);
            if (exception == null)
                throw new ParameterException("exception", exception);

            // The shell label is fixed here, so every report from this build identifies itself
            // with the same shell string.
            return new Report("crash", "LorlaTo 3 (win)", GetDataForApplicationVersion(version),
                              true, GetDataForException(exception));
        }

        /// <summary>
        /// Creates object that stores user feedback report.
        /// </summary>
        public static Report CreateFeedbackReport(Version version)
        {
            if (version == null)
                throw new ParameterException("version", version);

            // Feedback passes an empty string rather than null for the exception, so the posted
            // form still carries an empty "exception=" field.
            return new Report("feedback", "LorlaTo 3 (win)", GetDataForApplicationVersion(version),
                              false, string.Empty);
        }

        /// <summary>
        /// Converts <see cref="Version"/> value to format supported by the server.
        /// </summary>
        private static string GetDataForApplicationVersion(Version version)
        {
            return version.ToString(4);
        }

        /// <summary>
        /// Converts <see cref="Exception"/> to format supported by the server.
        /// </summary>
        private static string GetDataForException(Exception exception)
        {
            var builder = new StringBuilder();

            // Walks from the outermost exception inward, so the root cause comes last in the text.
            for (Exception item = exception; item != null; item = item.InnerException)
            {
                // Each entry is "[TypeName]: message", then the stack trace and a blank line;
                // StackTrace is null for an exception that was never thrown, which leaves an empty
                // line.
                builder.Append("[").Append(item.GetType().Name).Append("]: ").AppendLine(item.Message)
                       .AppendLine(item.StackTrace).AppendLine();
            }

            return builder.ToString();
        }

        #endregion
    }
}
