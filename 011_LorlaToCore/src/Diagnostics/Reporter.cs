using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;

namespace LorlaTo.Core.Diagnostics
{
    /// <summary> The component for sending reports. </summary>
    public class Reporter : Notifying
    {
        #region Private Members

        /// <summary>
        /// While this is null, Post does nothing, so reporting is switched off by leaving the
        /// address unset.
        /// </summary>
        private Uri m_Uri; // Can be null, means disabled
        private TimeSpan m_Timeout;

        #endregion

        #region Properties

        /// <summary> Gets the URI. </summary>
        /// <value> The URI. </value>
        public Uri Uri { get { return m_Uri;} set
        {
            if (m_Uri != value)
            {
                m_Uri = value;
                RaisePropertyChangedEvent("Uri");
            }
        } }
        /// <summary> Gets the timeout. </summary>
        /// <value> The timeout. </value>
        /// <exception cref="PropertyAssignmentException"> Thrown when an AssignedValue property assignment error condition occurs. </exception>
        public TimeSpan Timeout { get { return m_Timeout;} set
        {
            // Zero and negative values are rejected before the change check, so an invalid
            // assignment never raises PropertyChanged.
            if (value <= TimeSpan.Zero)
                throw new PropertyAssignmentException(value, "Timeout");

            if (m_Timeout != value)
            {
                m_Timeout = value;
                RaisePropertyChangedEvent("Timeout");
            }
        } }

        #endregion

        #region Constructors/Destructor

        /// <summary> Initializes a new instance of the <see cref="Reporter"/> class. </summary>
        public Reporter()
            : base()
        {
            m_Uri     = null;
            // 45 seconds is the default limit for the whole request, applied to each HttpClient
            // that Post creates.
            m_Timeout = TimeSpan.FromSeconds(45);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Blocks the caller until the post finishes or times out. Any failure, including a timeout
        /// or an unreachable server, is swallowed, so reporting never throws except on a null
        /// report.
        /// </summary>
        public void Post(Report report)
        {
            if (report == null)
                throw new ParameterException("report", report);

            try
            {
                if (m_Uri != null)
                {
                    var content = new System.Net.Http.StringContent(Encode(report), Encoding.UTF8,
                                                                     "application/x-www-form-urlencoded");

                    // A new client is created and disposed on every call, so a Timeout change
                    // takes effect on the next post.
                    using (var client = new System.Net.Http.HttpClient())
                    {
                        client.Timeout = m_Timeout;
                        client.PostAsync(m_Uri, content).Wait();
                    }
                }
            }
            catch (Exception)
            {}
        }

        private string Encode(Report report)
        {
            // The keys are the form field names the server expects; some differ from the property
            // names, for example Log is sent as "console".
            var simple = new Dictionary<string, string>(10)
            {
                { "type", report.Description },
                { "shell", report.Shell }, 
                { "version", report.Version },
                { "exception", report.Exception },
                { "preferences", report.Preferences },
                { "console", report.Log },
                { "system", report.SystemInfo },
                { "crashes", report.SystemEvents },
                { "comment", report.UserComment },
                { "email", report.UserEmail }
            };

            var fields = new List<string>(simple.Count);
            foreach (var pair in simple)
            {
                // Null sections are skipped so the server can tell a missing section from an empty
                // one.
                if(pair.Value == null)
                    continue;

                // since each property could accept up to 32766 characters we
                // need to escape it in limited in size chunks and sent out
                const int escapeCount = 32766;
                string value = pair.Value, escaped = string.Empty;
                // Splits the value into pieces of at most 32766 characters and escapes each one,
                // then joins the results. For example, a 70000-character log is escaped as 32766 +
                // 32766 + 4468.
                while (escapeCount < value.Length)
                {
                    escaped += Uri.EscapeDataString(value.Substring(0, escapeCount));
                    value = value.Substring(escapeCount);
                }
                escaped += Uri.EscapeDataString(value);

                // Keys are sent without escaping, so they must stay URL-safe literals.
                string item = pair.Key + "=" + escaped;
                fields.Add(item);
            }

            return string.Join("&", fields);
        }

        /// <summary> Returns the <see cref="System.String"/> that represents this instance. </summary>
        /// <returns> <see cref="System.String"/> that represents this instance. </returns>
        public override string ToString()
        {
            return string.Format("{0}: {1} :: {2} s", nameof(Reporter), m_Uri, m_Timeout.TotalSeconds);
        }

        #endregion
    }
}
