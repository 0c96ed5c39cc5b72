using System;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;

namespace LorlaTo.Core
{
	/// <summary>
	/// Interface for Analytic Management
	/// </summary>
	public interface IAnalyticManagement : IDisposable
	{
		/// <summary>
		/// Gets or sets the app version.
		/// </summary>
		/// <value>
		/// The app version.
		/// </value>
		Version AppVersion { get; set; }

		/// <summary>
		/// Gets or sets the os version.
		/// </summary>
		/// <value>
		/// The os version.
		/// </value>
		Version OsVersion { get; set; }

		/// <summary>
		/// Gets or sets the license.
		/// </summary>
		/// <value>
		/// The license.
		/// </value>
		LicenseType? LicenseType { get; set; }

		/// <summary>
		/// Gets or sets the appearance type.
		/// </summary>
		/// <value>
		/// The appearance type.
		/// </value>
		AppearanceType? AppearanceType { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
		/// </value>
		bool IsEnabled { get; set; }

		/// <summary>
		/// Logs the event.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="parameters">The parameters.</param>
		void LogEvent(AnalyticEventType type, params (string key, object value)[] parameters);
	}
}
