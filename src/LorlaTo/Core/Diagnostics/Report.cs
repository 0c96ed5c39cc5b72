/*
 * Holds the data for a crash or feedback submission. Five header values are fixed at creation, and
 * six optional text sections can be set afterwards. Instances come only from the two factory
 * methods. Both take the version from the ClickOnce deployment when network deployed, otherwise
 * from the entry assembly. A crash report also embeds the whole inner exception chain as text.
 * Reporter reads every property to build the posted form.
 */
using System;
using System.Deployment.Application;
using System.Reflection;
using System.Text;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Diagnostics
{
	public sealed class Report
	{
		#region Fields
		private readonly string m_Description;
		private readonly string m_Shell;
		private readonly string m_Version;
		private readonly bool m_IsErrorOccurred;
		private readonly string m_Exception;
		/// <summary>
		/// These six sections start as null. Any left null is omitted by Reporter's encoding.
		/// </summary>
		private string m_Preferences;
		private string m_Log;
		private string m_SystemInfo;
		private string m_SystemEvents;
		private string m_UserComment;
		private string m_UserEmail;
		#endregion Fields

		#region Properties
		public string Description => m_Description;

		public string Shell => m_Shell;

		public string Version => m_Version;

		public bool IsErrorOccurred => m_IsErrorOccurred;

		public string Exception => m_Exception;

		public string Preferences
		{
			get { return m_Preferences; }
			set { m_Preferences = value; }
		}

		public string Log
		{
			get { return m_Log; }
			set { m_Log = value; }
		}

		public string SystemInfo
		{
			get { return m_SystemInfo; }
			set { m_SystemInfo = value; }
		}

		public string SystemEvents
		{
			get { return m_SystemEvents; }
			set { m_SystemEvents = value; }
		}

		public string UserComment
		{
			get { return m_UserComment; }
			set { m_UserComment = value; }
		}

		public string UserEmail
		{
			get { return m_UserEmail; }
			set { m_UserEmail = value; }
		}
		#endregion Properties

		#region Construction
		/// <summary>
		/// Private, so both factory methods are the only entry points. Only exception may be null.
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
		#endregion Construction

		#region Object
		public override string ToString()
		{
			return "Report: " + m_Description + " :: " + m_Version;
		}
		#endregion Object

		#region Public methods
		public static Report CreateCrashReport(Exception exception)
		{
			if (exception == null)
				throw new ParameterException(nameof(exception), exception);

			// Both factories use the same fixed shell label.
			string shell = "LorlaTo (win)";
			string version = GetDataForApplicationVersion();
			string data = GetDataForException(exception);
			Report report = new Report("crash", shell, version, true, data);
			return report;
		        }

		public static Report CreateFeedbackReport()
		{
			string shell = "LorlaTo (win)";
			string version = GetDataForApplicationVersion();
			// Empty rather than null, so a feedback post still carries an "exception=" field with
			// no value.
			Report report = new Report("feedback", shell, version, false, string.Empty);
			return report;
		        }

		private static string GetDataForApplicationVersion()
		{
			Version version;
            // Under ClickOnce, the deployment's version is reported instead of the assembly
            // version.
            if (ApplicationDeployment.IsNetworkDeployed)
                version = ApplicationDeployment.CurrentDeployment.CurrentVersion;
            else
                version = Assembly.GetEntryAssembly().GetName().Version;
			return version.ToString(4);
		        }

		private static string GetDataForException(Exception exception)
		{
			StringBuilder builder = new StringBuilder();
			// Walks from the outermost exception inward. A wrapper around one inner exception
			// yields two blocks, each made of "[TypeName]: message", the stack trace and a blank
			// line.
			for (Exception item = exception; item != null; item = item.InnerException)
			{
				// Name is the short type name, without its namespace.
				Type type = item.GetType();
				builder.Append("[");
				builder.Append(type.Name);
				builder.Append("]: ");
				builder.AppendLine(item.Message);
				builder.AppendLine(item.StackTrace);
				builder.AppendLine();
			}
			string data = builder.ToString();
			return data;
		        }
		#endregion Public methods
	}
}
