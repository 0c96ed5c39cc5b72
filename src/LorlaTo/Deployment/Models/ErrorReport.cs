using System;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represents the <see langword="class"/> that holds information about an error report.
    /// </summary>
    public class ErrorReport : IErrorReport
    {
        /// <summary>
        /// Gets the report type.
        /// </summary>
        public ErrorReportType Type { get; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public String Error
        {
            get { return _Error; }
            set
            {
                // Every setter rejects null, so each field always holds at least String.Empty and
                // is posted as an empty form value instead of being left out.
                if (value == null) { throw new ArgumentNullException(nameof(value), "The value of the parameter is null."); }
                _Error = value;
            }
        }
        /// <summary>
        /// Fields start empty so that a report with only some fields set can still be posted
        /// without null checks.
        /// </summary>
        private String _Error = String.Empty;

        /// <summary>
        /// Gets or sets the user description.
        /// </summary>
        public String Description
        {
            get { return _Description; }
            set
            {
                if (value == null) { throw new ArgumentNullException(nameof(value), "The value of the parameter is null."); }
                _Description = value;
            }
        }
        private String _Description = String.Empty;

        /// <summary>
        /// Gets or sets the deployer version.
        /// </summary>
        public String Version
        {
            get { return _Version; }
            set
            {
                if (value == null) { throw new ArgumentNullException(nameof(value), "The value of the parameter is null."); }
                _Version = value;
            }
        }
        private String _Version = String.Empty;

        /// <summary>
        /// Gets or sets the preferences at the time.
        /// </summary>
        public String Preferences
        {
            get { return _Preferences; }
            set
            {
                if (value == null) { throw new ArgumentNullException(nameof(value), "The value of the parameter is null."); }
                _Preferences = value;
            }
        }
        private String _Preferences = String.Empty;

        /// <summary>
        /// Gets or sets the shell name.
        /// </summary>
        public String Shell
        {
            get { return _Shell; }
            set
            {
                if (value == null) { throw new ArgumentNullException(nameof(value), "The value of the parameter is null."); }
                _Shell = value;
            }
        }
        private String _Shell = String.Empty;

        /// <summary>
        /// Gets or sets the console log.
        /// </summary>
        public String Log
        {
            get { return _Log; }
            set
            {
                if (value == null) { throw new ArgumentNullException(nameof(value), "The value of the parameter is null."); }
                _Log = value;
            }
        }
        private String _Log = String.Empty;

        /// <summary>
        /// Gets or sets the operating system information.
        /// </summary>
        public String SystemInfo
        {
            get { return _SystemInfo; }
            set
            {
                if (value == null) { throw new ArgumentNullException(nameof(value), "The value of the parameter is null."); }
                _SystemInfo = value;
            }
        }
        private String _SystemInfo = String.Empty;

        /// <summary>
        /// Gets or sets the operating system event logs.
        /// </summary>
        public String SystemEvents
        {
            get { return _SystemEvents; }
            set
            {
                if (value == null) { throw new ArgumentNullException(nameof(value), "The value of the parameter is null."); }
                _SystemEvents = value;
            }
        }
        private String _SystemEvents = String.Empty;

        /// <summary>
        /// Gets or sets the email of the user.
        /// </summary>
        public String Email
        {
            get { return _Email; }
            set
            {
                if (value == null) { throw new ArgumentNullException(nameof(value), "The value of the parameter is null."); }
                _Email = value;
            }
        }
        private String _Email = String.Empty;


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorReport"/> <see langword="class"/>.
        /// </summary>
        /// <param name="type">
        /// The <see cref="ErrorReportType"/> value that represents the report's type.
        /// </param>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">
        /// The <see langword="parameter"/> named <paramref name="type"/> is out of the <see langword="enum"/> value set.
        /// </exception>
        public ErrorReport(ErrorReportType type)
        {
            // The type is fixed at construction. It decides whether the reporter removes
            // duplicates, and which "type" value is sent.
            if (!Enum.IsDefined(typeof(ErrorReportType), type)) { throw new System.ComponentModel.InvalidEnumArgumentException("type", (int)type, typeof(ErrorReportType)); }

            Type = type;
        }

        #endregion
    }
}
