namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represents a report of error. Contains all the necessary data to send a creash report and a feedback.
    /// </summary>
    public interface IErrorReport
    {
        /// <summary>
        /// Gets report type.
        /// </summary>
        ErrorReportType Type { get; } // crash / feedback

        /// <summary>
        /// Gets or sets an error report.
        /// </summary>
        string Error { get; set; } // crash error / feedback title

        /// <summary>
        /// Gets or sets a description of the error.
        /// </summary>
        string Description { get; set; } // crash description / feedback text

        /// <summary>
        /// Gets or sets a version of the application in which the error occurred.
        /// </summary>
        string Version { get; set; } // version number

        /// <summary>
        /// Gets or sets a user preferences.
        /// </summary>
        string Preferences { get; set; } // crash free text section with user name, email address and so on

        /// <summary>
        /// Gets or sets a error stack.
        /// </summary>
        string Shell { get; set; }

        /// <summary>
        /// Gets or sets a log file.
        /// </summary>
        string Log { get; set; }

        /// <summary>
        /// Gets or sets a system information.
        /// </summary>
        string SystemInfo { get; set; }

        /// <summary>
        /// Gets or sets a system events.
        /// </summary>
        string SystemEvents { get; set; } // crash - lats 24 hours crash related system log events (unexpected shutdown / application crash)

        /// <summary>
        /// Gets or sets an e-mail address of application user.
        /// </summary>
        string Email { get; set; } // feedback only
    }
}
