using System;
using System.Collections.Generic;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Enums;

namespace LorlaTo.Core.Scan
{
	/// <summary>
	/// Provides facilities to manage a Wi-Fi adapter.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Instances of this type are not thread safe.
	/// </para>
	/// </remarks>
	[DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
	public class AdapterServiceManagement: Notifying
	{
		#region fields
		/// <summary>
		/// The <see cref="IsActive"/> property storage.
		/// </summary>
		private bool m_IsActive;

		/// <summary>
		/// The <see cref="AdapterDescription"/> property storage.
		/// </summary>
		private readonly AdapterDescription m_AdapterDescription;

		/// <summary>
		/// The <see cref="IWlanServiceProvider"/> object storage.
		/// </summary>
		private readonly IWlanServiceProvider m_Provider;
		#endregion 

		#region properties
		/// <summary>
		/// Gets the adapter's description.
		/// </summary>
		/// <value>Some <see cref="AdapterDescription"/>.</value>
		public AdapterDescription AdapterDescription
		{
			get
			{
				return m_AdapterDescription;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the adapter should be treated as an active one.
		/// </summary>
		/// <value>The value is <c>true</c> if the adapter is active; otherwise, <c>false</c>.</value>
		public bool IsActive
		{
			get
			{
				return m_IsActive;
			}
			set
			{   
				// The event is raised only when the value actually changes, so setting the same
				// value twice notifies once.
				if (m_IsActive != value) {
					m_IsActive = value;
					RaisePropertyChangedEvent(nameof(IsActive));
				}
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AdapterServiceManagement"/> class.
		/// </summary>
		/// <param name="provider">Some <see cref="IWlanServiceProvider"/>.</param>
		/// <param name="description">Some <see cref="AdapterDescription"/>.</param>
		/// <exception cref="ArgumentNullException">if <paramref name="provider"/> is <c>NULL</c> reference.</exception>
		public AdapterServiceManagement(IWlanServiceProvider provider, AdapterDescription description): base()
		{  
			if (provider == null) {
				throw new ParameterException(nameof(provider), provider);
			}
			m_Provider = provider;
			m_AdapterDescription = description;
			m_IsActive = false;
		}

		/// <summary>
		/// Retrieves the adapter's state (e.g. connected or not).
		/// </summary>
		/// <returns>Some <see cref="AdapterStateType"/>.</returns>
		/// <exception cref="InvalidOperationException">if the client/service cannot be opened.</exception>
		/// <exception cref="ActionFailedException">if the operation failed (e.g. invalid state).</exception>
		public AdapterStateType GetAdapterStateType()
		{    
			return m_Provider.GetAdapterStateType(m_AdapterDescription);
		}

		/// <summary>
		/// Retrieves a description of the adapter's connection state (e.g. connected or none).
		/// </summary>
		/// <returns>Some <see cref="AdapterConnectionStateDescription"/>.</returns>
		/// <exception cref="InvalidOperationException">if the client/service cannot be opened.</exception>
		/// <exception cref="ActionFailedException">if the operation failed (e.g. invalid state).</exception>
		/// <exception cref="DataException">if there is no connection</exception>
		public AdapterConnectionStateDescription GetAdapterConnectionStateDescription()
		{    
			return m_Provider.GetAdapterConnectionStateDescription(m_AdapterDescription);
		}

		/// <summary>
		/// Retrieves a new wi-fi scan.
		/// </summary>
		/// <param name="isHiddenIncluded">If <c>true</c> the result will include hidden networks.</param>
		/// <exception cref="InvalidOperationException">if the client/service cannot be opened.</exception>
		/// <exception cref="ActionFailedException">if the method failed (e.g. invalid state).</exception>
		public ScanResult GetScanResult(bool isHiddenIncluded)
		{    
			return m_Provider.GetScanResult(m_AdapterDescription, isHiddenIncluded);
		}

		/// <summary>
		/// Retrieves the WiFi profiles of the adapter's.
		/// </summary>
		/// <returns>A list of network names.</returns>
		/// <exception cref="InvalidOperationException">if the client/service cannot be opened.</exception>
		/// <exception cref="ActionFailedException">if the operation failed (e.g. invalid state).</exception>
		public List<string> GetProfiles()
		{   
			List<string> profiles = new List<string>();
			// Null entries from the provider are left out, so the returned list holds only real
			// names and is a new list each call.
			IEnumerable<string> items = m_Provider.GetProfiles(m_AdapterDescription);
			foreach (string s in items) {
				if (s != null) {
					profiles.Add(s);
				}
			}
			return profiles;
		}

		/// <summary>
		/// Retrieves the WiFi profile of the adapter.
		/// </summary>
		/// <param name="profile">A network name.</param>
		/// <returns>Some <see cref="String"/> value.</returns>
		/// <exception cref="ArgumentNullException">if <paramref name="profile"/> is <c>NULL</c>.</exception>
		/// <exception cref="InvalidOperationException">if the client/service cannot be opened.</exception>
		/// <exception cref="ActionFailedException">if the operation failed (e.g. invalid state).</exception>
		public string GetProfile(string profile)
		{
			if (profile == null) {
				throw new ParameterException(nameof(profile), profile);
			}
			return m_Provider.GetProfile(m_AdapterDescription, profile);
		}

		/// <summary>
		/// Adds a WiFi profile to the adapter's.
		/// </summary>
		/// <param name="ssid">The network name.</param>
		/// <param name="password">User's key.</param>
		/// <param name="security">Some defined <see cref="SecurityType"/> value.</param>
		/// <param name="hidden">Boolean value indicating if the connection service will try to connect to the hidden access points..</param>
		/// <exception cref="ArgumentNullException">if <paramref name="ssid"/> is <c>NULL</c>.</exception>
		/// <exception cref="ArgumentException">if <paramref name="password"/> is unacceptable.</exception>
		public void SetProfile(string ssid, string? password, SecurityType security, bool hidden)
		{    
			if (ssid == null) {
				throw new ParameterException(nameof(ssid), ssid);
			}
			// Passwords shorter than 8 characters are refused before the provider is reached, for
			// every security type including open networks.
			if ((password == null) || (password.Length < 8)) {
				throw new ParameterException(nameof(password), password);
			}
			// Only named SecurityType members are accepted, so combined flag values are refused
			// here even though SecurityTypes on a scan result may hold them.
			if (!Enum.IsDefined(typeof (SecurityType), security)) {
				throw new ParameterException(nameof(security), security);
			}
			// Argument checks all run first, so the provider is never called with a null SSID, a
			// short password or an unnamed security type.
			m_Provider.SetProfile(m_AdapterDescription, ssid, password, security, hidden);
		}

		/// <summary>
		/// Connects to an access point using the adapter's profile.
		/// </summary>
		/// <param name="profile">Some network name.</param>
		/// <returns><c>True</c> if an access point accessible; otherwise, <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException">if <paramref name="profile"/> is <c>NULL</c>.</exception>
		public bool ConnectByProfile(string profile)
		{    
			if (profile == null) {
				throw new ParameterException(nameof(profile), profile);
			}
			return m_Provider.ConnectByProfile(m_AdapterDescription, profile);
		}

		/// <summary>
		/// Connects to an access point using the adapter's profile.
		/// </summary>
		/// <param name="ssid">Some network name.</param>
		/// <returns><c>True</c> if an access point accessible; otherwise, <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException">if <paramref name="ssid"/> is <c>NULL</c>.</exception>
		/// <exception cref="DataException">if the ssid is not found.</exception>
		/// <exception cref="ActionFailedException">if the method failed (e.g. invalid state).</exception>
		public bool ConnectBySsid(string ssid)
		{
			if (ssid == null) {
				throw new ParameterException(nameof(ssid), ssid);
			}
			return m_Provider.ConnectBySsid(m_AdapterDescription, ssid);
		}

		/// <summary>
		/// Disconnects from the a Wi-Fi network.
		/// </summary>
		/// <returns><c>True</c> if an access point disconnected; otherwise, <c>false</c>.</returns>
		public bool Disconnect()
		{   
			return m_Provider.Disconnect(m_AdapterDescription);
		}

		/// <summary>
		/// Generates text that is shown when viewing object instances in the debugger.
		/// </summary>
		/// <returns>The formatted text.</returns>
		private string GetDebuggerDisplay()
		{   
			return DebuggerDisplayHelper.GetDebugName(this)
					.And(m_Provider.Description, newLine: false, quotes: true)
					.And(m_AdapterDescription, newLine: false, quotes: true);
		}
	} // class AdapterServiceManagement
} // namespace LorlaTo.Core.Scan
