/*
 * Holds one diagnostic report. The private constructor is reached only through the two factory
 * methods: CreateCrashReport marks the report as an error and stores the flattened exception
 * chain, while CreateFeedbackReport marks it as a non-error with an empty exception text.
 * Description, shell, version and exception are fixed at creation. Preferences, log, system info,
 * events, comment and email start null and are filled in later through their setters.
 * Reporter.Encode reads every property to build the posted form.
 */
namespace LorlaTo.Core.Diagnostics
{
    using LorlaTo.Core.Exceptions;
    using System;
    using System.Deployment.Application;
    using System.Diagnostics;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Объект отчёта об ошибке
    /// </summary>
    public sealed class Report
    {
        /// <summary>
        /// Тип отчёта
        /// </summary>
        private readonly String m_Description;

        /// <summary>
        /// Оболочка
        /// </summary>
        private readonly String m_Shell;

        /// <summary>
        /// Версия
        /// </summary>
        private readonly String m_Version;

        /// <summary>
        /// Ошибка
        /// </summary>
        private readonly Boolean m_IsErrorOccurred;

        /// <summary>
        /// Параметры приложения
        /// </summary>
        private String m_Preferences;

        /// <summary>
        /// Исключение
        /// </summary>
        private readonly String m_Exception;

        /// <summary>
        /// Лог приложения
        /// </summary>
        private String m_Log;

        /// <summary>
        /// Информация об операционной системе
        /// </summary>
        private String m_SystemInfo;

        /// <summary>
        /// События ОС
        /// </summary>
        private String m_SystemEvents;

        /// <summary>
        /// Коментарий
        /// </summary>
        private String m_UserComment;

        /// <summary>
        /// Email
        /// </summary>
        private String m_UserEmail;

        /// <summary>
        /// Initializes a new instance of the <see cref="Report"/> class.
        /// </summary>
        /// <param name="description">
        /// The <see cref="Report"/> "description" value.
        /// </param>
        /// <param name="shell">
        /// The <see cref="Report"/> "shell" value.
        /// </param>
        /// <param name="version">
        /// The <see cref="Report"/> "version" value.
        /// </param>
        /// <param name="error">
        /// The value indicating is error occurred or not in <see cref="Report"/>.
        /// </param>
        /// <param name="exception">
        /// The <see cref="Report"/> "exception" value.
        /// </param>
        private Report(String description, String shell, String version, Boolean error, String exception = null)
        {
            // The three required strings are checked only for null, so an empty string passes. The
            // exception text is optional and may stay null.
            if (description == null)
            {
                throw new ParameterException("description", description);
            }

            if (shell == null)
            {
                throw new ParameterException("shell", shell);
            }

            if (version == null)
            {
                throw new ParameterException("version", version);
            }

            m_Description = description;
            m_Shell = shell;
            m_Version = version;
            m_IsErrorOccurred = error;
            m_Exception = exception;

            // Every optional part starts null. Reporter.Encode leaves out any null part, so an
            // unset part is simply absent from the post.
            m_Preferences = null;
            m_Log = null;
            m_SystemInfo = null;
            m_SystemEvents = null;
            m_UserComment = null;
            m_UserEmail = null;
        }

        #region - Properties -

        public String Description
        {
            get
            {
                return m_Description;
            }
        }

        public String Shell
        {
            get
            {
                return m_Shell;
            }
        }

        public String Version
        {
            get
            {
                return m_Version;
            }
        }

        public Boolean IsErrorOccurred
        {
            get
            {
                return m_IsErrorOccurred;
            }
        }

        /// <summary>
        /// For a crash report this is the multi-line text from GetDataForException. For feedback it
        /// is an empty string, not null, so the post still carries "exception=" with an empty
        /// value.
        /// </summary>
        public String Exception
        {
            get
            {
                return m_Exception;
            }
        }

        /// <summary>
        /// None of the setters validate their input. Assigning null drops that part from the
        /// encoded post, and any other string, including an empty one, is sent.
        /// </summary>
        public String Preferences
        {
            get
            {
                return m_Preferences;
            }
            set
            {
                m_Preferences = value;
            }
        }

        public String Log
        {
            get
            {
                return m_Log;
            }
            set
            {
                m_Log = value;
            }
        }

        public String SystemInfo
        {
            get
            {
                return m_SystemInfo;
            }
            set
            {
                m_SystemInfo = value;
            }
        }

        public String SystemEvents
        {
            get
            {
                return m_SystemEvents;
            }
            set
            {
                m_SystemEvents = value;
            }
        }

        public String UserComment
        {
            get
            {
                return m_UserComment;
            }
            set
            {
                m_UserComment = value;
            }
        }

        public String UserEmail
        {
            get
            {
                return m_UserEmail;
            }
            set
            {
                m_UserEmail = value;
            }
        }

        #endregion

        public override String ToString()
        {
            return "Report: " + m_Description + " :: " + m_Version;
        }

        /// <summary>
        /// A null exception is rejected before the version lookup, so no deployment or assembly
        /// query runs for invalid input.
        /// </summary>
        public static Report CreateCrashReport(Exception exception)
        {
            if (exception == null)
            {
                throw new ParameterException("exception", exception);
            }

            // The error flag is true here and false in CreateFeedbackReport. Both factories use
            // the same fixed shell label.
            return new Report("crash", "LorlaTo (win)", GetDataForApplicationVersion(), true, GetDataForException(exception));
        }

        public static Report CreateFeedbackReport()
        {
            // string.Empty rather than null keeps the exception key present, but blank, in
            // feedback posts.
            return new Report("feedback", "LorlaTo (win)", GetDataForApplicationVersion(), false, string.Empty);
        }

        /// <summary>
        /// Picks the version from the ClickOnce deployment when the application runs
        /// network-deployed, and otherwise from the entry assembly's name.
        /// </summary>
        private static String GetDataForApplicationVersion()
        {
            Version version;

            // When network-deployed, the deployment version can differ from the assembly version,
            // and this branch reports the deployment version.
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                version = ApplicationDeployment.CurrentDeployment.CurrentVersion;
            }
            else
            {
                version = Assembly.GetEntryAssembly().GetName().Version;
            }

            return version.ToString(4);
        }

        /// <summary>
        /// Walks from the outermost exception inward through InnerException. Each exception writes
        /// a "[TypeName]: message" line, then its stack trace, then a blank line. For example, an
        /// InvalidOperationException wrapping an IOException yields two blocks, with the
        /// InvalidOperationException block first.
        /// </summary>
        private static String GetDataForException(Exception exception)
        {
            StringBuilder stringBuilder = new StringBuilder();

            for (Exception current = exception; current != null; current = current.InnerException)
            {
                Type type = current.GetType();

                stringBuilder.Append("[");
                stringBuilder.Append(type.Name);
                stringBuilder.Append("]: ");

                stringBuilder.AppendLine(current.Message);
                // An exception that was never thrown has a null StackTrace. AppendLine then writes
                // only a line break, so the block keeps its shape.
                stringBuilder.AppendLine(current.StackTrace);
                stringBuilder.AppendLine();
            }

            return stringBuilder.ToString();
        }
    }
}
