namespace LorlaTo.Core.Activation;

/// <summary>
///   Defines all possible reasons of activation errors.
/// </summary>
public enum ErrorCode {
  /// <summary>
  /// Not defined error code.
  /// </summary>
  Unknown = 0,
  /// <summary>
  /// No error occurred at any time.
  /// </summary>
  None = 1,
  /// <summary>
  /// The product is already activated at current device.
  /// </summary>
  Already = 2,
  /// <summary>
  /// The product is not licensed and trial time is gone.
  /// </summary>
  DemoIsOver = 3,
  /// <summary>
  /// The product license is exceeded max number of machines.
  /// </summary>
  MaxHids = 4,
  /// <summary>
  /// The license is banned.
  /// </summary>
  KeyBanned = 5,
  /// <summary>
  /// Bad key detected (license renewal).
  /// </summary>
  BadKey = 6,
  /// <summary>
  /// Bad request - no HID detected.
  /// </summary>
  BadRequestNoHid = 7,
  /// <summary>
  /// Bad request - no license key detected.
  /// </summary>
  BadRequestNoKey = 8,
  /// <summary>
  /// Bad request - no project id detected.
  /// </summary>
  BadRequestNoPid = 9,
  /// <summary>
  /// Bad request - no version detected.
  /// </summary>
  BadRequestNoVersion = 10,
  /// <summary>
  /// Error of unknown product.
  /// </summary>
  UnknownProduct = 11,
  /// <summary>
  /// Error of unknown version of the requested product.
  /// </summary>
  UnknownVersion = 12,
  /// <summary>
  /// Error of unknown license.
  /// </summary>
  UnknownLicense = 13,

  /// <summary>
  /// Error of database save (SN).
  /// </summary>
  ServerErrorSave = 14,
  /// <summary>
  /// Error of database update (SN).
  /// </summary>
  ServerErrorUpdate = 15,

  /// <summary>
  /// The subscription has expired.
  /// </summary>
  SubscriptionExpired = 16,
  /// <summary>
  /// The subscription does not start yet.
  /// </summary>
  SubscriptionNotStarted = 17,
  /// <summary>
  /// The subscription payment is past due.
  /// </summary>
  SubscriptionPastDue = 18,
  /// <summary>
  /// The subscription is paused by billing system.
  /// </summary>
  SubscriptionPaused = 19,
}

/// <summary>
///  Defines all possible license types.
/// </summary>
public enum KeyType {
  /// <summary>
  /// Standard license (every feature, extended duration).
  /// </summary>
  Standard = 0,
  /// <summary>
  /// Limited license (some feature blocked).
  /// </summary>
  LimitFunctions = 1,
  /// <summary>
  /// Limited license by date.
  /// </summary>
  LimitDays = 2,
  /// <summary>
  /// OEM license (non commercial, brand/product limitation).
  /// </summary>
  Oem = 3,
}

/// <summary>
///   Defines all possible activation results.
/// </summary>
public enum ActivationResultCode {
  /// <summary>
  /// Always "Success" when product is licensed.
  /// </summary>
  Activated = 0,
  /// <summary>
  /// Always "Error" when error occurred.
  /// </summary>
  Error = 1,

  /// <summary>
  /// Defined by product, means OEM-capable product where serial is empty. No HTTP request necessary.
  /// </summary>
  Oem = 2,

  /// <summary>
  /// Not initialized within open/save methods.
  /// </summary>
  NotInitialized = 3,
  /// <summary>
  /// License key is expired.
  /// </summary>
  BadKey = 4,
  /// <summary>
  /// Bad response from SN Server API call.
  /// </summary>
  BadResponse = 5,
  /// <summary>
  /// No HTTPS response from SN Server API call.
  /// </summary>
  NoResponse = 6,
  /// <summary>
  /// Bad response - base64 problem.
  /// </summary>
  CorruptedResponse = 7,
  /// <summary>
  /// Bad response - xml/schema problem (not expected xml).
  /// </summary>
  InvalidResponse = 8,

  /// <summary>
  /// Error during activation because of max hids limits.
  /// </summary>
  MaxHids = 9,
  /// <summary>
  /// The response is expired by the server in order to break MITM attacks.
  /// </summary>
  OutdatedResponse = 10,

  /// <summary>
  /// Can not write the activation response into local storage.
  /// </summary>
  FileSaveError = 11,
    
  /// <summary>
  /// The subscription does not start yet.
  /// </summary>
  SubscriptionNotStarted = 12,
  /// <summary>
  /// The subscription is paused by billing system.
  /// </summary>
  SubscriptionPaused = 13,
  /// <summary>
  /// The subscription payment is past due.
  /// </summary>
  SubscriptionPastDue = 14,
  /// <summary>
  /// The subscription has expired.
  /// </summary>
  SubscriptionExpired = 15,
  /// <summary>
  /// Expiration spotted by the client and no actual server checks performed by the product.
  /// </summary>
  Expired = 16,

  /// <summary>
  /// Temporary licenses - no request to SN servers.
  /// </summary>
  NotRequired = -1,
}

/// <summary>
///   Defines all possible account activation statuses.
/// </summary>
public enum ActivationStatus {
  /// <summary>
  /// No info preset yet.
  /// </summary>
  Unknown = 0,
  /// <summary>
  /// The activation key was not set.
  /// </summary>
  NotActivated = 1,

  /// <summary>
  /// The subscription does not start yet. Pretty rare status.
  /// </summary>
  SubscriptionNotStarted = 2,
  /// <summary>
  /// The activation is valid at this time.
  /// </summary>
  Activated = 3,

  /// <summary>
  /// The subscription is paused by billing system.
  /// </summary>
  SubscriptionPaused = 4,
  /// <summary>
  /// The subscription payment is past due.
  /// </summary>
  SubscriptionPastDue = 5,
  /// <summary>
  /// The subscription has expired.
  /// </summary>
  SubscriptionExpired = 6,
  /// <summary>
  /// The license has expired – renewal is necessary.
  /// </summary>
  Expired = 7,
}

/// <summary>
/// Possible states of Billing System
/// </summary>
public enum AutoRenewStatus {
  /// <summary>
  /// The product does not support subscriptions.
  /// </summary>
  Unknown = 0,

  /// <summary>
  /// Auto-renewal is on. This is the default status for all active subscriptions.
  /// </summary>
  Active = 1,

  /// <summary>
  /// The subscription has been canceled.
  /// </summary>
  Canceled = 2,

  /// <summary>
  /// The subscription payment has failed.
  /// </summary>
  PastDue = 3,

  /// <summary>
  /// The customer has requested to pause their subscription.
  /// </summary>
  Paused = 4,

  /// <summary>
  /// The subscription is running on trial. Trial status can end automatically or manually.
  /// </summary>
  Trialing = 5,
}

/// <summary>
/// Deadline for next subscription period.
/// </summary>
public enum BillingPeriod {
  /// <summary>
  /// The product does not support subscriptions.
  /// </summary>
  Unknown = 0,

  /// <summary>
  /// A specific length/frequency in the future. Default.
  /// </summary>
  None = 1,

  /// <summary>
  /// Each day in the future.
  /// </summary>
  Day = 2,

  /// <summary>
  /// Each calendar month in the future.
  /// </summary>
  Month = 3,

  /// <summary>
  /// Each calendar year in the future.
  /// </summary>
  Year = 4,
}
