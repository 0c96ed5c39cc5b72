using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using BaseFramework.Diagnostics;
using BaseFramework.Core.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Misc;
using LorlaTo.Core.Activation;
using Newtonsoft.Json;

namespace LorlaTo.Infrastructure.Activation
{
	/// <summary>
	/// Represents a key activator client.
	/// </summary>
	public class KeyActivatorClient : IKeyActivatorClient, IDisposable
	{
		#region Internal data

		private bool m_IsDisposed;
		private bool m_IsLibraryLoaded;
		private IntPtr m_Context;
		private bool m_IsInstalled;
		private readonly bool m_IsOem;
		private readonly int m_WinProductId;
		private readonly int m_MacProductId;
		private readonly int m_UniProductId;
		private readonly int m_UniProductVersion;
		private readonly string m_DefaultKey;
		private readonly string m_ResetKey;
		private readonly string m_ActFilePath;
		private readonly string m_RegKey;
		private readonly string m_RegValue;
		private IDebug m_Debug;
		/// <summary>
		/// True until Start has run on the current context; reset each time a new context is
		/// created.
		/// </summary>
		private bool m_IsFirstTime;

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the default key of the client.
		/// </summary>
		public string DefaultKey
		{
			get { return m_DefaultKey; }
		}

		/// <summary>
		/// Gets the reset key of the client.
		/// </summary>
		public string ResetKey
		{
			get { return m_ResetKey; }
		}

		#endregion

		#region Initialization and termination

		/// <summary>
		/// Initializes a new instance of the <see cref="KeyActivatorClient"/> class.
		/// </summary>
		/// <param name="defaultKey">Default key of the client.</param>
		/// <param name="actFilePath">Absolute path to the client's activation file.</param>
		/// <param name="regKeyGuid">GUID for the client's registry key.</param>
		/// <param name="regValue">Name of the registry value under that key.</param>
		/// <param name="debug">An object that will be used by this instance for logging debug events. May be null.</param>
		public KeyActivatorClient(string defaultKey, string actFilePath, string regKeyGuid, string regValue, IDebug debug = null)
		{
			if (defaultKey == null)
				throw new ParameterException("defaultKey", defaultKey);

			if (actFilePath == null)
				throw new ParameterException("actFilePath", actFilePath);

			if (regKeyGuid == null)
				throw new ParameterException("regKeyGuid", regKeyGuid);

			m_IsDisposed = false;
			m_IsLibraryLoaded = false;
			m_Context = IntPtr.Zero;
			m_IsInstalled = false;

			m_IsOem = false;
			m_WinProductId = 114;
			m_MacProductId = 113;
			m_UniProductId = 115;
			m_UniProductVersion = 5;
			m_DefaultKey = defaultKey;
			m_ResetKey = "00000-00000-00000-00000-00000";
			m_ActFilePath = actFilePath;
			// The library keeps its state under a per-user registry key named by the supplied
			// GUID.
			m_RegKey = String.Concat("HKEY_CURRENT_USER\\SOFTWARE\\", regKeyGuid);
			m_RegValue = regValue;

			m_Debug = debug;
			m_IsFirstTime = true;
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="KeyActivatorClient"/> class.
		/// </summary>
		~KeyActivatorClient()
		{
			Dispose(false);
		}

		/// <summary>
		/// Releases all resources used by this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases all resources used by this instance.
		/// </summary>
		/// <param name="disposing">
		/// If true this method treated as called by explicit call to Dispose.
		/// If false this method treated as called from the finalizer.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			// Repeated calls and the finalizer after an explicit Dispose do nothing past the first
			// run.
			if (!m_IsDisposed)
			{
				// The context must be freed before the library is unloaded, because Free is itself
				// an export of that library.
				if (m_Context != IntPtr.Zero)
				{
					Methods.Free(m_Context);
					m_Context = IntPtr.Zero;
				}

				if (m_IsLibraryLoaded)
				{
					InteropLoader.Unload(Methods.DLL);
					m_IsLibraryLoaded = false;
				}

				m_Debug = null;

				m_IsDisposed = true;
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Initializes this client.
		/// </summary>
		/// <returns>true if a new activator environment was successfully installed; false otherwise.</returns>
		private bool Init()
		{
			// Each stage runs only until it succeeds: load, create context, install. A failed
			// stage is retried on the next call, and a load failure is only logged, so Init
			// returns false and the caller throws "not initialized".
			if (!m_IsLibraryLoaded)
			{
				try
				{
					m_Debug?.Log(ImportanceType.Warning, String.Concat("Attempt to loading DLL: \"", Methods.DLL, "\""));
					InteropLoader.Load(Methods.DLL);
					m_IsLibraryLoaded = true;
					m_Debug?.Log(ImportanceType.Warning, "Done.");
				}
				catch (Exception ex)
				{
					m_Debug?.Log(ImportanceType.Error, ex, "Failed.");
				}
			}

			if (m_IsLibraryLoaded && m_Context == IntPtr.Zero)
			{
				try
				{
					// The library level is one above the debug level, or 4 when there is no debug
					// object; a debug Level of 2 gives 3.
					var debugLevel = 1 + ((int?)m_Debug?.Level ?? 3);

					Methods.SetLogLevel(debugLevel);
					m_Debug?.Log(ImportanceType.Warning, $"The logging level for Activator library is: {debugLevel}");

					m_Debug?.Log(ImportanceType.Warning, "Attempt to initializing a new activator context...");
					m_Context = Methods.Init(m_IsOem,
											 m_WinProductId,
											 m_MacProductId,
											 m_UniProductId,
											 m_UniProductVersion,
											 GetStringBuilderFor(m_DefaultKey),
											 GetStringBuilderFor(m_ResetKey),
											 GetStringBuilderFor(m_ActFilePath),
											 GetStringBuilderFor(m_RegKey),
											 GetStringBuilderFor(m_RegValue));
					// Each native call is followed by PopLog so the library's log for that call is
					// written out before the next call adds to it.
					PopLog();

					if (m_Context != IntPtr.Zero)
					{
						m_Debug?.Log(ImportanceType.Warning, "Done.");
						// A new context has not been started yet, so the next Activate must
						// call Start rather than UpdateStatus.
						m_IsFirstTime = true;
					}
					else
					{
						m_Debug?.Log(ImportanceType.Warning, "Failed.");
					}
				}
				catch (AccessViolationException ex)
				{
					m_Debug?.Log(ImportanceType.Error, ex, "An error occurred while initializing the activator client.");

					PopLog();

					// After an access violation inside the library the process state cannot be
					// relied on, so the error is rethrown instead of continuing.
					throw new RuntimeException("The process memory was corrupted.");
				}
			}

			// Install runs once per client; after it succeeds the flag stays true for the life of
			// this instance.
			if (m_Context != IntPtr.Zero && !m_IsInstalled)
			{
				try
				{
					m_Debug?.Log(ImportanceType.Warning, "Attempt to install the activator environment...");
					m_IsInstalled = Methods.Install(m_Context);
					PopLog();

					if (m_IsInstalled)
					{
						m_Debug?.Log(ImportanceType.Warning, "Done.");
					}
					else
					{
						m_Debug?.Log(ImportanceType.Warning, "Failed.");
					}
				}
				catch (AccessViolationException ex)
				{
					m_Debug?.Log(ImportanceType.Error, ex, "An error occurred while installing the activator environment.");

					PopLog();

					throw new RuntimeException("The process memory was corrupted.");
				}
			}

			return m_IsInstalled;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Activates or updates the license installed on the local computer.
		/// </summary>
		/// <returns>The license.</returns>
		public License Activate()
		{
			bool isLicenseActivated;
			License license;

			if (Init())
			{
				try
				{
					// Start runs once per context; every later call only refreshes the status with
					// UpdateStatus.
					if (m_IsFirstTime)
					{
						m_Debug?.Log(ImportanceType.Warning, "Attempt to starting activation of the current license...");
						isLicenseActivated = Methods.Start(m_Context);
						PopLog();
						m_IsFirstTime = false;
					}
					else
					{
						m_Debug?.Log(ImportanceType.Warning, "Attempt to updating activation of the current license...");
						isLicenseActivated = Methods.UpdateStatus(m_Context);
						PopLog();
					}

					var info = ReadActivationInfo();

					var licenseStatus = Methods.GetLicenseStatus(m_Context);
					PopLog();

					var daysLimit = Methods.GetDaysLimit(m_Context);
					PopLog();

					// The raw status code is cast directly, so the library's codes must match the
					// ActivationStatus values. The library tells no clock set back and no grace
					// period; its days limit is the license's.
					license = new License(info, (ActivationStatus)licenseStatus, false, false, daysLimit);
				}
				catch (AccessViolationException ex)
				{
					m_Debug?.Log(ImportanceType.Error,
								ex,
								"An error occurred while starting or updating activation of the current license.");

					PopLog();

					throw new RuntimeException("The process memory was corrupted.");
				}
			}
			else
			{
				throw new RuntimeException("The activator client is not initialized.");
			}

			m_Debug?.Log(ImportanceType.Verbose, $"The license is activated: {isLicenseActivated}.");

			return license;
		}

		/// <summary>
		/// Checks the license installed on the local computer, as <see cref="Activate"/> does.
		/// </summary>
		/// <returns>The license, or the error that kept it from being read.</returns>
		public ActivationCheckResult CheckActivation()
		{
			var attemptTime = DateTime.UtcNow;

			try
			{
				return new ActivationCheckResult(Activate(), attemptTime, DateTime.UtcNow);
			}
			catch (Exception ex)
			{
				return new ActivationCheckResult(null, attemptTime, DateTime.UtcNow, ex);
			}
		}

		/// <summary>
		/// Activates a new license installed on the local computer using the specified key.
		/// </summary>
		/// <param name="key">Key to be used to activate the new license.</param>
		/// <returns>Whether the license was activated successfully.</returns>
		public (ActivationResultCode, License) ActivateUsingKey(string key)
		{
			ActivationResultCode errorCode;
			License license;

			if (Init())
			{
				// Makes sure Start has run on this context before a key is applied; the result of
				// that call is not used.
				if (m_IsFirstTime)
				{
					Activate();
				}

				try
				{
					m_Debug?.Log(ImportanceType.Warning, "Attempt to activating a new license using key...");
					errorCode = (ActivationResultCode)Methods.ActivateKey(m_Context, GetStringBuilderFor(key));
					PopLog();

					var info = ReadActivationInfo();

					var licenseStatus = Methods.GetLicenseStatus(m_Context);
					PopLog();

					var daysLimit = Methods.GetDaysLimit(m_Context);
					PopLog();

					license = new License(info, (ActivationStatus)licenseStatus, false, false, daysLimit);
				}
				catch (AccessViolationException ex)
				{
					m_Debug?.Log(ImportanceType.Error,
								ex,
								"An error occurred while activating a new license using key.");

					PopLog();

					throw new RuntimeException("The process memory was corrupted.");
				}
			}
			else
			{
				throw new RuntimeException("The activator client is not initialized.");
			}

			return (errorCode, license);
		}

		/// <summary>
		/// Gets request for activating a new license installed on the local computer using the specified key.
		/// </summary>
		/// <param name="key">Key to be used to activate the new license.</param>
		/// <returns>Request string.</returns>
		public string GetRequest(string key)
		{
			string requestString;

			if (Init())
			{
				try
				{
					m_Debug?.Log(ImportanceType.Warning, "Attempt to getting request for activating a new license...");
					requestString = Methods.GetActivationRequest(m_Context, GetStringBuilderFor(key));
					PopLog();
				}
				catch (AccessViolationException ex)
				{
					m_Debug?.Log(ImportanceType.Error,
								ex,
								"An error occurred while getting request for activating a new license.");

					PopLog();

					throw new RuntimeException("The process memory was corrupted.");
				}
			}
			else
			{
				throw new RuntimeException("The activator client is not initialized.");
			}

			return requestString;
		}

		/// <summary>
		/// Activates a new license installed on the local computer using the specified server response.
		/// </summary>
		/// <param name="response">Response received from the server.</param>
		/// <returns>Whether the license was activated successfully.</returns>
		public (ActivationResultCode, License) ActivateUsingResponse(byte[] response)
		{
			ActivationResultCode errorCode;
			License license;

			if (Init())
			{
				// Same rule as for key activation: Start must precede ActivateResponse on a new
				// context.
				if (m_IsFirstTime)
				{
					Activate();
				}

				try
				{
					m_Debug?.Log(ImportanceType.Warning, "Attempt to activating a new license using server response...");
					// The whole array is passed with its length; response must not be null.
					errorCode = (ActivationResultCode)Methods.ActivateResponse(m_Context, response, response.Length);
					PopLog();

					var info = ReadActivationInfo();

					var licenseStatus = Methods.GetLicenseStatus(m_Context);
					PopLog();

					var daysLimit = Methods.GetDaysLimit(m_Context);
					PopLog();

					license = new License(info, (ActivationStatus)licenseStatus, false, false, daysLimit);
				}
				catch (AccessViolationException ex)
				{
					m_Debug?.Log(ImportanceType.Error,
								ex,
								"An error occurred while activating a new license using server response.");

					PopLog();

					throw new RuntimeException("The process memory was corrupted.");
				}
			}
			else
			{
				throw new RuntimeException("The activator client is not initialized.");
			}

			return (errorCode, license);
		}

		/// <summary>
		/// Gets information about the specified key.
		/// </summary>
		/// <param name="key">Key to get information about.</param>
		/// <returns>Key information.</returns>
		public KeyInfo GetKeyInfo(string key)
		{
			KeyInfo response;

			if (Init())
			{
				try
				{
					m_Debug?.Log(ImportanceType.Warning, "Attempt to getting information about the specified key...");
					var value = Methods.GetKeyInfoInJson(m_Context, GetStringBuilderFor(key));
					PopLog();

					response = ParseKeyInfo(value);
				}
				catch (AccessViolationException ex)
				{
					m_Debug?.Log(ImportanceType.Error,
								ex,
								"An error occurred while getting information about the specified key.");

					PopLog();

					throw new RuntimeException("The process memory was corrupted.");
				}
			}
			else
			{
				throw new RuntimeException("The activator client is not initialized.");
			}

			return response;
		}

		/// <summary>
		/// Gets the activation information of the license installed on the local computer or, for
		/// an activation file, the key embedded in it.
		/// </summary>
		/// <param name="filepath">Absolute path to an activation file; null for the installed license.</param>
		/// <returns>Activation information.</returns>
		public ActivationInfo GetActivationInfo(string filepath = null)
		{
			if (filepath != null)
			{
				return new ActivationInfo { LicenseKeyCode = GetKeyFromActFile(filepath) };
			}

			if (!Init())
			{
				throw new RuntimeException("The activator client is not initialized.");
			}

			try
			{
				return ReadActivationInfo();
			}
			catch (AccessViolationException ex)
			{
				m_Debug?.Log(ImportanceType.Error, ex, "An error occurred while getting the activation information.");

				PopLog();

				throw new RuntimeException("The process memory was corrupted.");
			}
		}

		/// <summary>
		/// Gets a key string embedded in the specified activation file.
		/// </summary>
		/// <param name="filepath">Absolute path to an activation file.</param>
		/// <returns>Key string.</returns>
		public string GetKeyFromActFile(string filepath)
		{
			string key;

			if (Init())
			{
				try
				{
					m_Debug?.Log(ImportanceType.Warning, "Attempt to getting the key from the specified activation file...");
					key = Methods.GetKeyFromFile(m_Context, GetStringBuilderFor(filepath));
					PopLog();
				}
				catch (AccessViolationException ex)
				{
					m_Debug?.Log(ImportanceType.Error, ex, "An error occurred while getting the key from the specified activation file.");

					PopLog();

					throw new RuntimeException("The process memory was corrupted.");
				}
			}
			else
			{
				throw new RuntimeException("The activator client is not initialized.");
			}

			return key;
		}

		/// <summary>
		/// Checks if the key describes a paid license.
		/// </summary>
		/// <param name="response">Response with key description.</param>
		/// <returns>Whether the key describes a paid license.</returns>
		public bool IsKeyLegacyPaid(KeyInfo response)
		{
			if (response != null)
			{
				if (response.ErrorCode == ErrorCode.None)
				{
					if (response.ProductId == m_MacProductId ||
						response.ProductId == m_WinProductId ||
						response.ProductId == m_UniProductId)
					{
						// Legacy keys cap the version strictly between 0 and the current version:
						// with version 5, a max of 1 to 4 counts, while 0 or 5 does not.
						if (0 < response.ProductVersionMax && response.ProductVersionMax < m_UniProductVersion)
						{
							if (response.LicenseType != LicenseType.Unknown)
							{
								return response.KeyType == KeyType.Standard;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks if the key describes a actual paid license.
		/// </summary>
		/// <param name="response">Response with key description.</param>
		/// <returns>Whether the key describes a actual paid license.</returns>
		public bool IsKeyActualPaid(KeyInfo response)
		{
			if (response != null)
			{
				if (response.ErrorCode == ErrorCode.None)
				{
					if (response.ProductId == m_MacProductId ||
						response.ProductId == m_WinProductId ||
						response.ProductId == m_UniProductId)
					{
						// Here 0 counts as no version cap, so a max of 0 or exactly 5 counts as
						// current and 3 or 6 does not. Both checks also require a known license
						// type and KeyType 0.
						if (response.ProductVersionMax == 0 || response.ProductVersionMax == m_UniProductVersion)
						{
							if (response.LicenseType != LicenseType.Unknown)
							{
								return response.KeyType == KeyType.Standard;
							}
						}
					}
				}
			}

			return false;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Pop log of the activator.
		/// </summary>
		private void PopLog()
		{
			try
			{
				var log = Methods.GetLogContents();

				if (log != null)
				{
					// Keeps only the first and last groups of any five-group key in the library
					// log, e.g. "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE" becomes
					// "AAAAA-XXXXX-XXXXX-XXXXX-EEEEE", so full keys never reach the debug log.
					log = Regex.Replace(log, @"(\w{5})-(\w{5})-(\w{5})-(\w{5})-(\w{5})", "$1-XXXXX-XXXXX-XXXXX-$5");
					// Turns a bare "\n" into the platform newline; the lookbehind leaves an
					// existing "\r\n" alone, so it never becomes "\r\r\n".
					log = Regex.Replace(log, @"(?<!\r)\n", Environment.NewLine);
					m_Debug?.Log(ImportanceType.Warning, "Log from Activator library:" + Environment.NewLine + Environment.NewLine + log);
				}
			}
			catch (AccessViolationException ex)
			{
				m_Debug?.Log(ImportanceType.Error, ex, "An error occurred while getting the log of the activator.");

				throw new RuntimeException("The process memory was corrupted.", ex);
			}
		}

		/// <summary>
		/// Returns a new StringBuilder instance containing the specified text.
		/// </summary>
		/// <param name="value">The text to be used for involving a new StringBuilder.</param>
		/// <returns>A new StringBuilder containing the specified text.</returns>
		private StringBuilder GetStringBuilderFor(string value)
		{
			// The text must not be null. Capacity is the length plus one, which is exactly enough
			// for the explicit null terminator appended next.
			var builder = new StringBuilder(value, value.Length + 1);
			builder.Append('\0');

			return builder;
		}

		/// <summary>
		/// Parses the key information the library gives in JSON (<see cref="KeyData"/>).
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>A result of parsing.</returns>
		private KeyInfo ParseKeyInfo(string value)
		{
			var data = JsonConvert.DeserializeObject<KeyData>(value);

			return new KeyInfo
			{
				ErrorCode = (ErrorCode)ParseInt(data.ErrorCode, (int)ErrorCode.Unknown),
				ProductId = ParseInt(data.ProductId, -1),
				ProductVersionMax = ParseInt(data.ProductVersionMax, -1),
				LicenseKeyCode = data.LicenseKeyCode ?? "(none)",
				LicenseType = ParseLicenseType(data.LicenseName ?? String.Empty),
				KeyType = (KeyType)ParseInt(data.KeyType, (int)KeyType.Standard),
				LicenseOptions = ParseInt(data.LicenseOptions, -1),
				KeyOptions = ParseInt(data.KeyOptions, -1),
				IsKeyActive = ParseInt(data.KeyActive, 0) != 0,
			};
		}

		/// <summary>
		/// Reads the activation information of the current context, which the library gives in JSON
		/// (<see cref="ActivationData"/>).
		/// </summary>
		/// <returns>Activation information.</returns>
		private ActivationInfo ReadActivationInfo()
		{
			var value = Methods.GetActInfoInJson(m_Context);
			PopLog();

			var data = JsonConvert.DeserializeObject<ActivationData>(value);

			return new ActivationInfo
			{
				ErrorCode = (ErrorCode)ParseInt(data.ErrorCode, (int)ErrorCode.None),
				KeyType = (KeyType)ParseInt(data.KeyType, (int)KeyType.Standard),
				LicenseKeyCode = data.LicenseKeyCode ?? "(none)",
				LicenseType = ParseLicenseType(data.LicenseName ?? String.Empty),
				RegistedName = data.RegistedName ?? "(noname)",
				Hid = data.Hid ?? "(unknown)",
				KeyOptions = ParseInt(data.KeyOptions, -1),
				LicenseOptions = ParseInt(data.LicenseOptions, -1),
				ProductName = data.ProductName ?? "(noname)",
				ProductId = ParseInt(data.ProductId, -1),
				ProductVersion = ParseInt(data.ProductVersion, -1),
				ActivationTime = ParseTime(data.ActivationDate),
				FirstActivationTime = ParseTime(data.FirstActivation),
				NextActivationTime = ParseTime(data.NextActivation),
				// Date and time come as two fields.
				ServerTime = ParseTime(String.Concat(data.ServerDate, " ", data.ServerTime)),
				IsSubscriptionEnabled = ParseInt(data.Subscription, 0) != 0,
				SubscriptionStartTime = ParseTime(data.SubscriptionStartDate),
				SubscriptionExpirationTime = ParseTime(data.SubscriptionExpirationDate),
				SubscriptionAutoRenewStatus = (AutoRenewStatus)ParseInt(data.SubscriptionAutoRenewStatus, 0),
				SubscriptionTrialDays = ParseInt(data.SubscriptionTrialDays, -1),
				SubscriptionBillingType = ParseInt(data.SubscriptionBillingType, -1),
				SubscriptionBillingPeriod = (BillingPeriod)ParseInt(data.SubscriptionBillingPeriod, 0),
			};
		}

		/// <summary>
		/// Parses an integer the library gives as text; a missing or unreadable one gives the fallback.
		/// </summary>
		private static int ParseInt(string value, int fallback)
		{
			return Int32.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : fallback;
		}

		/// <summary>
		/// Parses a date (and time) the library gives as text; a missing or unreadable one gives
		/// DateTime.MinValue.
		/// </summary>
		private static DateTime ParseTime(string value)
		{
			return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result : DateTime.MinValue;
		}

		/// <summary>
		/// Parses the specified string value and returns a LicenseType value.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>Parsed value.</returns>
		private LicenseType ParseLicenseType(string value)
		{
			var type = LicenseType.Unknown;

			// Matching ignores case; any other name, including an empty one, yields Unknown.
			switch (value.ToLower())
			{
				case "home":
					type = LicenseType.Home;
					break;

				case "pro":
					type = LicenseType.Pro;
					break;

				case "technician pro":
					type = LicenseType.ProTechnician;
					break;

				case "enterprise":
					type = LicenseType.Enterprise;
					break;

				case "technician enterprise":
					type = LicenseType.EnterpriseTechnician;
					break;
			}

			return type;
		}

		#endregion
	}
}
