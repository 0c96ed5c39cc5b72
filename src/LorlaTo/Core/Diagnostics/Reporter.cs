/*
 * Turns a Report into a form-urlencoded body and posts it synchronously to a configurable address
 * within a timeout. The constructor sets a default endpoint and a 45-second timeout. The setters
 * reject a null address and a timeout of zero or less.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Diagnostics
{
	public class Reporter
	{
		#region Fields
		private Uri m_Uri;
		private TimeSpan m_Timeout;
		#endregion Fields

		#region Properties
		public Uri Uri
		{
			get { return m_Uri; }
			set
			{
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(Uri));
				m_Uri = value;
			}
		}

		public TimeSpan Timeout
		{
			get { return m_Timeout; }
			set
			{
				if (value <= TimeSpan.Zero)
					throw new PropertyAssignmentException(value, nameof(Timeout));
				m_Timeout = value;
			}
		}
		#endregion Properties

		#region Construction
		public Reporter()
		{
			m_Uri = new Uri("https://feedback.example/uploads/feedback/submit.php?project=LorlaToWin&utm_nooverride=1");
			m_Timeout = TimeSpan.FromSeconds(45);
		}
		#endregion Construction

		#region Common members
		public void Post(Report report)
		{
			if (report == null)
				throw new ParameterException("report", report);

			string body = Encode(report);
			HttpContent content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");

			using (HttpClient client = new HttpClient())
			{
				client.Timeout = m_Timeout;
				// Blocks the caller until a response arrives or the timeout expires. Failures
				// surface as an AggregateException, and the response status is not inspected.
				client.PostAsync(m_Uri, content).Wait();
			}
		}
		#endregion Common members

		#region Auxiliary
		private string Encode(Report report)
		{
			// Maps report properties to form field names. For example, Log is sent as "console"
			// and SystemEvents as "crashes".
			Dictionary<string, string> properties = new Dictionary<string, string>(10)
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

			List<string> values = new List<string>(properties.Count);
			foreach (KeyValuePair<string, string> property in properties)
			{
				// Null sections are left out entirely, while empty strings are sent as "key=".
				if (property.Value == null)
					continue;

				string tail = property.Value;
				string head = string.Empty;
				// Long values are escaped in pieces of at most 32766 characters and then joined.
				// For example, 70000 characters are escaped as pieces of 32766, 32766 and 4468.
				while (tail.Length > 32766)
				{
					head += Uri.EscapeDataString(tail.Substring(0, 32766));
					tail = tail.Substring(32766);
				}
				head += Uri.EscapeDataString(tail);

				string pair = property.Key + "=" + head;
				values.Add(pair);
			}
			// Pairs are joined with "&" into one form body.
			string data = string.Join("&", values);
			return data;
		}
		#endregion Auxiliary
	}
}
