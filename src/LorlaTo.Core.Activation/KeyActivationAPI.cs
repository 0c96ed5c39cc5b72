namespace LorlaTo.Core.Activation;

/// <summary>
///   Occurs when a particular feature should be blocked.
/// </summary>
/// <param name="sender">Sender of event.</param>
/// <param name="args">Event arguments.</param>
public delegate void FeatureBlockedEventHandler(object sender, FeatureBlockedEventArgs args);

/// <summary>
///   The walk-thru manager for license activation. Handles all license operations with keys, info savings, etc.
/// </summary>
public interface IKeyActivatorClient {
  /// <summary>
  ///   Returns key that was provided by the developer for default and one-time activation. Use wisely.
  /// </summary>
  string DefaultKey { get; }

  /// <summary>
  ///   Returns key that was provided by the developer for revoke activation scenario.
  /// </summary>
  string ResetKey { get; }

  /// <summary>
  ///   Generates the license information considering present activation info. Updates activation status because of time
  ///   checks ignoring the server data.
  /// </summary>
  /// <returns>Result of license activation.</returns>
  License Activate();

  /// <summary>
  ///   Checks current activation status and returns a reason why the software does not activate. Updates nothing.
  /// </summary>
  /// <returns>Result of activation check.</returns>
  ActivationCheckResult CheckActivation();

  /// <summary>
  ///   Performs the activation using provided license key.
  /// </summary>
  /// <param name="key">Activation key.</param>
  /// <returns>Response code and the license.</returns>
  (ActivationResultCode responseCode, License license) ActivateUsingKey(string key);

  /// <summary>
  ///   Formats a string that could be used by SN API.
  /// </summary>
  /// <param name="key">Activation key.</param>
  /// <returns>API request string.</returns>
  string GetRequest(string key);

  /// <summary>
  ///   Performs activation using XML response returned by SN API (text resource or local file).
  /// </summary>
  /// <param name="response">SN API response.</param>
  (ActivationResultCode responseCode, License license) ActivateUsingResponse(byte[] response);

  /// <summary>
  ///   Returns the information about current activation settings.
  /// </summary>
  /// <param name="filepath">Custom path to the activation file.</param>
  /// <returns>Result of activation loading or saving.</returns>
  ActivationInfo GetActivationInfo(string filepath = null);

  /// <summary>
  ///   Loads key info from the key code.
  /// </summary>
  /// <param name="key">License key code.</param>
  /// <returns>Information about the license settings.</returns>
  KeyInfo GetKeyInfo(string key);

  /// <summary>
  ///   Indicates whether the license is possibly paid before Activation v6+ is used.
  /// </summary>
  /// <param name="info">Key information.</param>
  /// <returns>True if the key was paid somehow (but not now).</returns>
  bool IsKeyLegacyPaid(KeyInfo info);
    
  /// <summary>
  ///   Indicates whether the key can be treated as actual paid.
  /// </summary>
  /// <param name="info">Key information.</param>
  /// <returns>True if the key is paid and actual.</returns>
  bool IsKeyActualPaid(KeyInfo info);
}
