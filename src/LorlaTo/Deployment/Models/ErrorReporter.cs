using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represents the <see langword="class"/> that provide error reporting as feedback functionality.
    /// </summary>
    public sealed class ErrorReporter : IErrorReporter
    {
        /// <summary>
        /// KeysLocker guards ReportKeys and is also held for the whole of each send, so only one
        /// POST from this instance is in flight at a time.
        /// </summary>
        private readonly Object KeysLocker;
        /// <summary>
        /// Holds the lowercase hex SHA-1 of the Error text of each crash report sent successfully.
        /// The list lives as long as the instance, so duplicates are filtered per session only.
        /// </summary>
        private readonly List<String> ReportKeys;
        private readonly TimeSpan DefaultTimeout;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorReporter"/> <see langword="class"/>.
        /// </summary>
        public ErrorReporter()
        {
            KeysLocker = new Object();
            ReportKeys = new List<String>();
            // Used by the overload that takes no timeout; it becomes HttpClient.Timeout for the
            // POST.
            DefaultTimeout = TimeSpan.FromSeconds(30);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Creates an error report object based on the specified report type.
        /// </summary>
        /// <param name="type">
        /// The <see cref="ErrorReportType"/> value that represents the new report type.
        /// </param>
        /// <returns>
        /// An <see cref="IErrorReport"/> object initialized with the specified report type.
        /// </returns>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">
        /// The <see langword="parameter"/> named <paramref name="type"/> is out of the <see langword="enum"/> value set.
        /// </exception>
        public IErrorReport CreateReport(ErrorReportType type)
        {
            if (!Enum.IsDefined(typeof(ErrorReportType), type)) { throw new System.ComponentModel.InvalidEnumArgumentException("type", (int)type, typeof(ErrorReportType)); }

            return new ErrorReport(type);
        }

        /// <summary>
        /// Checks whether the specified error report is already reported or not.
        /// </summary>
        /// <remarks>
        /// This method aims to filter repeated error reports.
        /// </remarks>
        /// <param name="report">
        /// An <see cref="IErrorReport"/> object containing information for a report.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the specified report is already been reported, otherwise <see langword="false"/>
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The <see langword="parameter"/> named <paramref name="report"/> cannot be <see langword="null"/>.
        /// </exception>
        public Boolean IsAlreadyReported(IErrorReport report)
        {
            if (report == null) { throw new ArgumentNullException(nameof(report), "The value of the parameter is null."); }

            // Only crash reports are checked for duplicates. Feedback reports always count as not
            // yet reported.
            if (report.Type != ErrorReportType.Crash) { return false; }

            // Monitor locks are reentrant, so this also works when Report calls it while already
            // holding KeysLocker.
            lock (KeysLocker)
            {
                var reportKey = GenerateHashCodeFor(report.Error);
                return ReportKeys.Contains(reportKey);
            }
        }

        /// <summary>
        /// Reports an error report to the specified uri.
        /// </summary>
        /// <param name="uri">
        /// The destination <see cref="Uri"/>.
        /// </param>
        /// <param name="report">
        /// An <see cref="IErrorReport"/> object containing information for a report.
        /// </param>
        /// <returns>
        /// A <see cref="Task{TResult}"/> object representing the report test. The value of its <see cref="Task{TResult}.Result"/> property
        /// is <see langword="true"/> if the report is successfully sent, otherwise <see langword="false"/>. The retrieving value should not
        /// be only rely on.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// The <see langword="parameter"/> named <paramref name="uri"/> cannot be <see langword="null"/>.
        /// </para>
        /// <para>
        /// The <see langword="parameter"/> named <paramref name="report"/> cannot be <see langword="null"/>.
        /// </para>
        /// </exception>
        public Task<Boolean> ReportAsync(Uri uri, IErrorReport report)
        {
            if (uri == null) { throw new ArgumentNullException(nameof(uri), "The value of the parameter is null."); }
            if (report == null) { throw new ArgumentNullException(nameof(report), "The value of the parameter is null."); }

            var param = new ReportParams();
            {
                param.Uri = uri;
                param.Report = report;
                param.Timeout = DefaultTimeout;
            }
            // The task is started at once on the thread pool, so the blocking POST never runs on
            // the caller's thread. ReportTaskFunc turns every exception into false, so the task
            // never faults.
            var task = new Task<Boolean>(ReportTaskFunc, param);
            {
                task.Start();
            }
            return task;
        }

        /// <summary>
        /// Reports an error report to the specified uri with a <see cref="Task"/> timeout.
        /// </summary>
        /// <param name="uri">
        /// The destination <see cref="Uri"/>.
        /// </param>
        /// <param name="report">
        /// An <see cref="IErrorReport"/> object containing information for a report.
        /// </param>
        /// <param name="timeout">
        /// Specifies the timeout for the <see cref="Task"/>.
        /// </param>
        /// <returns>
        /// A <see cref="Task{TResult}"/> object representing the report test. The value of its <see cref="Task{TResult}.Result"/> property
        /// is <see langword="true"/> if the report is successfully sent, otherwise <see langword="false"/>. The retrieving value should not
        /// be only rely on.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// The <see langword="parameter"/> named <paramref name="uri"/> cannot be <see langword="null"/>.
        /// </para>
        /// <para>
        /// The <see langword="parameter"/> named <paramref name="report"/> cannot be <see langword="null"/>.
        /// </para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para>
        /// The <see langword="parameter"/> named <paramref name="timeout"/> is less than or equal to <see cref="TimeSpan.Zero"/>.
        /// </para>
        /// </exception>
        public Task<Boolean> ReportAsync(Uri uri, IErrorReport report, TimeSpan timeout)
        {
            if (uri == null) { throw new ArgumentNullException(nameof(uri), "The value of the parameter is null."); }
            if (report == null) { throw new ArgumentNullException(nameof(report), "The value of the parameter is null."); }
            if (timeout <= TimeSpan.Zero) { throw new ArgumentOutOfRangeException(nameof(timeout), timeout, "The value of the parameter is out of range."); }

            var param = new ReportParams();
            {
                param.Uri = uri;
                param.Report = report;
                param.Timeout = timeout;
            }
            var task = new Task<Boolean>(ReportTaskFunc, param);
            {
                task.Start();
            }
            return task;
        }
        #endregion


        #region Private methods
        /// <summary>
        /// The struct is boxed when passed as the task state, and unboxed in ReportTaskFunc.
        /// </summary>
        private struct ReportParams
        {
            public Uri Uri { get; set; }
            public IErrorReport Report { get; set; }
            public TimeSpan Timeout { get; set; }
        }

        private Boolean ReportTaskFunc(Object state)
        {
            try
            {
                // Any exception from here on, including one thrown while building the form
                // content, becomes a false result.
                var parameters = (ReportParams)state;
                return Report(parameters.Uri, parameters.Report, parameters.Timeout);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private Boolean Report(Uri uri, IErrorReport report, TimeSpan timeout)
        {
            lock (KeysLocker)
            {
                // The check and the later UpdateReportList run under the same lock, so two
                // concurrent sends of the same crash cannot both post. A duplicate returns true,
                // so the caller treats it as delivered.
                if (IsAlreadyReported(report)) { return true; /* send only one report per session */}

                try
                {
                    var content = new FormUrlEncodedContent(GetValuesFor(report));
                    using (var client = new HttpClient())
                    {
                        client.Timeout = timeout;
                        // The POST blocks while the lock is held. A timeout or network failure
                        // surfaces as an AggregateException. Any completed HTTP response counts as
                        // sent, because the status code is not checked.
                        client.PostAsync(uri, content).Wait();
                    }

                    // The key is recorded only after the POST completes, so a failed send can be
                    // tried again.
                    UpdateReportList(report);
                    return true;
                }
                catch (AggregateException)
                {
                    return false;
                }
            }
        }

        private void UpdateReportList(IErrorReport report)
        {
            if (report.Type != ErrorReportType.Crash) { return; }

            var reportKey = GenerateHashCodeFor(report.Error);
            ReportKeys.Add(reportKey);
        }

        /// <summary>
        /// SHA-1 yields 20 bytes, and "x2" turns each byte into two lowercase hex digits. The key
        /// is therefore always 40 characters long, for example "0a1b…".
        /// </summary>
        private String GenerateHashCodeFor(String input)
        {
            Byte[] hash;
            using (var sha = SHA1.Create())
            {
                hash = Encoding.UTF8.GetBytes(input);
                hash = sha.ComputeHash(hash);
            }

            var builder = new StringBuilder();
            foreach (var b in hash)
            {
                builder.Append(b.ToString("x2"));
            }

            return builder.ToString();

        }

        private IEnumerable<KeyValuePair<String, String>> GetValuesFor(IErrorReport report)
        {
            var type = GetValueFor(report.Type);

            // The keys are the form field names the feedback endpoint receives; renaming one
            // changes what the server gets. There are ten entries, hence the capacity of 10.
            return new Dictionary<String, String>(capacity: 10)
            {
                    {"type", type},
                    {"exception", report.Error},
                    {"comment", report.Description},
                    {"version", report.Version},
                    {"preferences", report.Preferences},
                    {"shell", report.Shell },
                    {"console", report.Log },
                    {"system", report.SystemInfo },
                    {"crashes", report.SystemEvents },
                    {"email", report.Email }
            };
        }

        private String GetValueFor(ErrorReportType type)
        {
            switch (type)
            {
                // The default branch shares the crash case, so any type without its own case is
                // sent as "crash".
                default:
                case ErrorReportType.Crash:
                    return "crash";
                case ErrorReportType.Feedback:
                    return "feedback";
            }
        }
        #endregion

    }
}
