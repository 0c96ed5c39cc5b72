using System;
using System.Text;
using System.Text.RegularExpressions;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using LorlaTo.Core;
using LorlaTo.Core.Activation;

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
		/// <param name="debug">An object that will be used by this instance for logging debug events. May be null.</param>
		public KeyActivatorClient(string defaultKey, string actFilePath, string regKeyGuid, IDebug debug = null)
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
			m_RegValue = "InternalParams";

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
					m_Debug?.Log(ImportanceType.Unwanted, String.Concat("Attempt to loading DLL: \"", Methods.DLL, "\""));
					InteropLoader.Load(Methods.DLL);
					m_IsLibraryLoaded = true;
					m_Debug?.Log(ImportanceType.Unwanted, "Done.");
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
					m_Debug?.Log(ImportanceType.Unwanted, $"The logging level for Activator library is: {debugLevel}");

					m_Debug?.Log(ImportanceType.Unwanted, "Attempt to initializing a new activator context...");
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
						m_Debug?.Log(ImportanceType.Unwanted, "Done.");
						// A new context has not been started yet, so the next ActivateLicense must
						// call Start rather than UpdateStatus.
						m_IsFirstTime = true;
					}
					else
					{
						m_Debug?.Log(ImportanceType.Unwanted, "Failed.");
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
					m_Debug?.Log(ImportanceType.Unwanted, "Attempt to install the activator environment...");
					m_IsInstalled = Methods.Install(m_Context);
					PopLog();

					if (m_IsInstalled)
					{
						m_Debug?.Log(ImportanceType.Unwanted, "Done.");
					}
					else
					{
						m_Debug?.Log(ImportanceType.Unwanted, "Failed.");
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
		/// <returns>Whether the license was activated successfully.</returns>
		public (bool, License) ActivateLicense()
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
						m_Debug?.Log(ImportanceType.Unwanted, "Attempt to starting activation of the current license...");
						isLicenseActivated = Methods.Start(m_Context);
						PopLog();
						m_IsFirstTime = false;
					}
					else
					{
						m_Debug?.Log(ImportanceType.Unwanted, "Attempt to updating activation of the current license...");
						isLicenseActivated = Methods.UpdateStatus(m_Context);
						PopLog();
					}

					var licenseType = Methods.GetLicenseName(m_Context);
					PopLog();

					var licenseStatus = Methods.GetLicenseStatus(m_Context);
					PopLog();

					var daysLimit = Methods.GetDaysLimit(m_Context);
					PopLog();

					// The raw status code is cast directly, so the library's codes must match the
					// LicenseStateType values.
					license = new License(ParseLicenseType(licenseType),
										  (LicenseStateType)licenseStatus,
										  daysLimit);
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

			return (isLicenseActivated, license);
		}

		/// <summary>
		/// Activates a new license installed on the local computer using the specified key.
		/// </summary>
		/// <param name="key">Key to be used to activate the new license.</param>
		/// <returns>Whether the license was activated successfully.</returns>
		public (ErrorType, License) ActivateLicenseByKey(string key)
		{
			ErrorType errorCode;
			License license;

			if (Init())
			{
				// Makes sure Start has run on this context before a key is applied; the result of
				// that call is not used.
				if (m_IsFirstTime)
				{
					ActivateLicense();
				}

				try
				{
					m_Debug?.Log(ImportanceType.Unwanted, "Attempt to activating a new license using key...");
					errorCode = (ErrorType)Methods.ActivateKey(m_Context, GetStringBuilderFor(key));
					PopLog();

					var licenseType = Methods.GetLicenseName(m_Context);
					PopLog();

					var licenseStatus = Methods.GetLicenseStatus(m_Context);
					PopLog();

					var daysLimit = Methods.GetDaysLimit(m_Context);
					PopLog();

					license = new License(ParseLicenseType(licenseType),
										  (LicenseStateType)licenseStatus,
										  daysLimit);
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
		public string GetRequestForKey(string key)
		{
			string requestString;

			if (Init())
			{
				try
				{
					m_Debug?.Log(ImportanceType.Unwanted, "Attempt to getting request for activating a new license...");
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
		public (ErrorType, License) ActivateLicenseByResponse(byte[] response)
		{
			ErrorType errorCode;
			License license;

			if (Init())
			{
				// Same rule as for key activation: Start must precede ActivateResponse on a new
				// context.
				if (m_IsFirstTime)
				{
					ActivateLicense();
				}

				try
				{
					m_Debug?.Log(ImportanceType.Unwanted, "Attempt to activating a new license using server response...");
					// The whole array is passed with its length; response must not be null.
					errorCode = (ErrorType)Methods.ActivateResponse(m_Context, response, response.Length);
					PopLog();

					var licenseType = Methods.GetLicenseName(m_Context);
					PopLog();

					var licenseStatus = Methods.GetLicenseStatus(m_Context);
					PopLog();

					var daysLimit = Methods.GetDaysLimit(m_Context);
					PopLog();

					license = new License(ParseLicenseType(licenseType),
										  (LicenseStateType)licenseStatus,
										  daysLimit);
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
		public KeyInformationResponse CheckForKeyInformation(string key)
		{
			KeyInformationResponse response;

			if (Init())
			{
				try
				{
					m_Debug?.Log(ImportanceType.Unwanted, "Attempt to getting information about the specified key...");
					var value = Methods.GetKeyInfo(m_Context, GetStringBuilderFor(key));
					PopLog();

					response = ParseKeyInformationResponse(value);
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
					m_Debug?.Log(ImportanceType.Unwanted, "Attempt to getting the key from the specified activation file...");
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
		public bool IsKeyLegacyPaid(KeyInformationResponse response)
		{
			if (response != null)
			{
				if (response.Success)
				{
					if (response.ProductId == m_MacProductId ||
						response.ProductId == m_WinProductId ||
						response.ProductId == m_UniProductId)
					{
						// Legacy keys cap the version strictly between 0 and the current version:
						// with version 5, a max of 1 to 4 counts, while 0 or 5 does not.
						if (0 < response.MaxProductVersion && response.MaxProductVersion < m_UniProductVersion)
						{
							if (response.LicenseType != LicenseType.Unknown)
							{
								return response.KeyType == 0;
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
		public bool IsKeyActualPaid(KeyInformationResponse response)
		{
			if (response != null)
			{
				if (response.Success)
				{
					if (response.ProductId == m_MacProductId ||
						response.ProductId == m_WinProductId ||
						response.ProductId == m_UniProductId)
					{
						// Here 0 counts as no version cap, so a max of 0 or exactly 5 counts as
						// current and 3 or 6 does not. Both checks also require a known license
						// type and KeyType 0.
						if (response.MaxProductVersion == 0 || response.MaxProductVersion == m_UniProductVersion)
						{
							if (response.LicenseType != LicenseType.Unknown)
							{
								return response.KeyType == 0;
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
					m_Debug?.Log(ImportanceType.Unwanted, "Log from Activator library:" + Environment.NewLine + Environment.NewLine + log);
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
		/// Parses the specified string value and returns a result converted to a KeyInformationResponse instance.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>A result of parsing.</returns>
		private KeyInformationResponse ParseKeyInformationResponse(string value)
		{
			var response = new KeyInformationResponse();

			if (value != null)
			{
				string[] pairs;
				int divideAt;
				string key;
				string v;

				// Input is "name=value" pairs joined by '&', e.g. "errorCode=0&product_id=7".
				pairs = value.Split('&');

				foreach (var pair in pairs)
				{
					// Only the first '=' splits, so a value may itself contain '='. Pairs without
					// '=' or with an empty name are skipped.
					divideAt = pair.IndexOf('=');

					if (divideAt != -1)
					{
						key = pair.Substring(0, divideAt);
						v = pair.Substring(divideAt + 1);

						if (key != String.Empty)
						{
							try
							{
								switch (key)
								{
									case "errorCode":
										// A code of 0 means success; any nonzero code means
										// failure.
										response.Success = !Convert.ToBoolean(Int32.Parse(v));
										break;

									case "license_key_code":
										response.Key = (Key)v;
										break;

									case "key_type":
										response.KeyType = Int32.Parse(v);
										break;

									case "key_active":
										response.IsKeyActivated = Convert.ToBoolean(Int32.Parse(v));
										break;

									case "product_id":
										response.ProductId = Int32.Parse(v);
										break;

									case "product_version_max":
										response.MaxProductVersion = Int32.Parse(v);
										break;

									case "licenseName":
										response.LicenseType = ParseLicenseType(v);
										break;
								}
							}
							catch (Exception ex)
							{
								m_Debug?.Log(ImportanceType.Error,
											ex,
											String.Concat("An error occurred while parsing \"", key, "=", v, "\" pair for the KeyInformationResponse."));
							}

							// Every named pair is kept in Raw, including names the switch does not
							// recognize.
							response.Raw.Set(key, v);
						}
					}
				}
			}

			((Freezable)response).Freeze();

			// The response is frozen before it is returned, so callers receive it read-only.
			return response;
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
					type = LicenseType.TechnicianPro;
					break;

				case "enterprise":
					type = LicenseType.Enterprise;
					break;

				case "technician enterprise":
					type = LicenseType.TechnicianEnterprise;
					break;
			}

			return type;
		}

		#endregion
	}
}
