using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Core.Diagnostics
{
    /// <summary>
    /// Sends error report using http protocol to server.
    /// </summary>
    /// <remarks><p>Status: Completed<br/>
    ///             Testing: Not covered by tests yet</p></remarks>
    public class Reporter : Notifying
    {
        private Uri m_Uri;
        private TimeSpan m_Timeout;

        /// <summary>
        /// Gets or sets uri address to send a report. If Uri object's set to null, no report will be sent.
        /// </summary>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public Uri Uri
        {
            get { return m_Uri; }
            set
            {
                // The event is raised only on a real change, so assigning the same Uri again is
                // silent.
                if (m_Uri != value)
                {
                    m_Uri = value;
                    RaisePropertyChangedEvent("Uri");
                }
            }
        }

        /// <summary>
        /// Gets or sets a timeout for sending report.
        /// </summary>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public TimeSpan Timeout
        {
            get { return m_Timeout; }
            set
            {
                // Zero and negative spans are rejected because the value is copied to
                // HttpClient.Timeout when posting.
                if (value <= TimeSpan.Zero)
                    throw new PropertyAssignmentException(value, "Timeout");

                if (m_Timeout != value)
                {
                    m_Timeout = value;
                    RaisePropertyChangedEvent("Timeout");
                }
            }
        }

        /// <summary>
        /// Constructs new instance of the reporter.
        /// </summary>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public Reporter()
        {
            m_Uri = null;
            // Default timeout is 45 seconds; the Uri stays null until set, so nothing is sent by
            // default.
            m_Timeout = TimeSpan.FromSeconds(45);
        }

        /// <summary>
        /// Sends report to server using http protocol.
        /// </summary>
        /// <param name="report">Report to send.</param>
        /// <exception cref="ParameterException">Argument is null.</exception>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public void Post(Report report)
        {
            if (report == null)
                throw new ParameterException("report", report);

            // Every failure, including timeout, escaping errors and network errors, is swallowed
            // here, so Post never throws except for a null report.
            try
            {
                // A null Uri turns Post into a no-op after the null check on report.
                if (m_Uri != null)
                {
                    var content = new StringContent(Encode(report), Encoding.UTF8, "application/x-www-form-urlencoded");
                    using (var client = new HttpClient())
                    {
                        client.Timeout = m_Timeout;
                        // Blocks the caller until the request finishes or the client timeout
                        // elapses; the response status is not checked, so a server error counts as
                        // success.
                        client.PostAsync(m_Uri, content).Wait();
                    }
                }
            }
            catch (Exception) { /* Failed to post report - not a big deal */ }
        }

        private string Encode(Report report)
        {
            // Dictionary enumeration order is not guaranteed, so the server must not depend on the
            // order of fields in the body.
            var data = new Dictionary<string, string>(10)
                           {
                               {"type", report.Description},
                               {"shell", report.Shell},
                               {"version", report.Version},
                               {"exception", report.Exception},
                               {"preferences", report.Preferences},
                               {"console", report.Log},
                               {"system", report.SystemInfo},
                               {"crashes", report.SystemEvents},
                               {"comment", report.UserComment},
                               {"email", report.UserEmail}
                           };

            var fields = new List<string>(data.Count);

            foreach (var pair in data)
            {
                // Null fields are left out of the form entirely instead of being sent as empty
                // values, so the server sees only the keys that were set.
                if (pair.Value != null)
                {
                    var source = pair.Value;
                    var encoded = string.Empty;

                    // Uri.EscapeDataString rejects very long input on .NET Framework, so the value
                    // is escaped in slices of 0x7ffe (32766) characters; a 70000-character value
                    // becomes three slices of 32766, 32766 and 4468.
                    while (source.Length > 0x7ffe)
                    {
                        // Slicing by UTF-16 units can split a surrogate pair across two slices, so
                        // escaping a slice that ends or starts mid-pair may throw, which the catch
                        // in Post then swallows.
                        encoded += Uri.EscapeDataString(source.Substring(0, 0x7ffe));
                        source = source.Substring(0x7ffe);
                    }

                    encoded += Uri.EscapeDataString(source);

                    // Keys are written unescaped; they are fixed literals above, so this is fine
                    // only while they stay free of reserved characters.
                    var encodedPair = pair.Key + "=" + encoded;
                    fields.Add(encodedPair);
                }
            }
            // With every field null the body is an empty string, and Post still sends it.
            return string.Join("&", fields);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public override string ToString() => (string)this.GetDebugName().And(m_Uri).And($"{m_Timeout.TotalSeconds} s");
    }
}
