/*
 * Sends a Report to a configured address as an HTTP POST with a URL-encoded form body, blocking
 * until the request finishes or times out. Post does nothing while Uri is null. Timeout starts at
 * 45 seconds and must stay positive. Encode maps report properties to form keys, skips null values
 * and escapes long values in chunks.
 */
namespace LorlaTo.Core.Diagnostics
{
    using LorlaTo.Core.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text;

    public class Reporter
    {
        private Uri m_Uri;

        private TimeSpan m_Timeout;

        public Uri Uri
        {
            get
            {
                return m_Uri;
            }
            set
            {
                m_Uri = value;
            }
        }

        public TimeSpan Timeout
        {
            get
            {
                return m_Timeout;
            }
            set
            {
                #region - Parameters -

                // Zero is rejected as well as negative spans, so the HttpClient always gets a
                // positive timeout.
                if (value <= TimeSpan.Zero)
                {
                    throw new PropertyAssignmentException(value, nameof(Timeout));
                }

                #endregion

                m_Timeout = value;
            }
        }

        public Reporter()
        {
            m_Uri = null;
            m_Timeout = TimeSpan.FromSeconds(45);
        }

        public void Post(Report report)
        {
            #region - Parameters -

            // The report is checked before the address, so a null report throws even when no Uri
            // is set.
            if (report == null)
            {
                throw new ParameterException(nameof(report), report);
            }

            #endregion

            if (m_Uri == null)
            {
                return;
            }

            HttpContent content = new StringContent(content: Encode(report), encoding: Encoding.UTF8, mediaType: "application/x-www-form-urlencoded");
            using (HttpClient client = new HttpClient())
            {
                client.Timeout = m_Timeout;

                // Wait blocks the caller and raises failures and timeouts wrapped in an
                // AggregateException. A non-success HTTP status returns normally.
                client.PostAsync(m_Uri, content).Wait();
            }
        }

        private String Encode(Report report)
        {
            // Some form keys differ from the property names: Description is sent as "type", Log as
            // "console", and SystemEvents as "crashes".
            Dictionary<String, String> values = new Dictionary<String, String>(10)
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

            List<String> result = new List<String>(values.Count);

            foreach (KeyValuePair<String, String> current in values)
            {
                if (current.Value == null)
                {
                    continue;
                }

                String value = current.Value;
                String text = String.Empty;
                // Uri.EscapeDataString on .NET Framework rejects strings longer than 32766
                // characters, so longer values are escaped piece by piece. For example, 70000
                // characters become chunks of 32766, 32766 and 4468.
                while (value.Length > 32766)
                {
                    text += Uri.EscapeDataString(value.Substring(0, 32766));
                    value = value.Substring(32766);
                }

                text += Uri.EscapeDataString(value);

                // Keys are fixed ASCII words and are joined unescaped.
                String item = current.Key + "=" + text;
                result.Add(item);
            }

            return String.Join("&", result);
        }
    }
}
