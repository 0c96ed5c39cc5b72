using System;
using LorlaTo.Base.Enums;

namespace LorlaTo.Core.Activation;

/// <summary>
///   The main source of activation data. Exposes activation states to be used later by helper classes.
/// </summary>
public class ActivationInfo {
  /// <summary>
  /// Each field starts with a sentinel set in the constructor, so a value that was never read from
  /// a response can be told apart from a real one.
  /// </summary>
  private ErrorCode m_ErrorCode;
  private KeyType m_KeyType;
  private string m_LicenseKeyCode;
  private LicenseType m_LicenseType;
  private string m_RegistedName;
  private string m_Hid;
  private int m_KeyOptions;
  private int m_LicenseOptions;
  private string m_ProductName;
  private int m_ProductId;
  private int m_ProductVersion;
  private DateTime m_ActivationTime;
  private DateTime m_FirstActivationTime;
  private DateTime m_NextActivationTime;
  private DateTime m_ServerTime;
  private int m_ServerTimestamp;
  private bool m_IsSubscriptionEnabled;
  private DateTime m_SubscriptionStartTime;
  private DateTime m_SubscriptionExpirationTime;
  private AutoRenewStatus m_SubscriptionAutoRenewStatus;
  private int m_SubscriptionTrialDays;
  private int m_SubscriptionBillingType;
  private BillingPeriod m_SubscriptionBillingPeriod;

  /// <summary>
  ///   Returns error code (if the activation was not possible).
  /// </summary>
  public ErrorCode ErrorCode { get { return m_ErrorCode; } set { m_ErrorCode = value; } }

  /// <summary>
  ///   Returns a type associated with provided license type.
  /// </summary>
  public KeyType KeyType { get { return m_KeyType; } set { m_KeyType = value; } }

  /// <summary>
  ///   Returns a license key.
  /// </summary>
  public string LicenseKeyCode { get { return m_LicenseKeyCode; } set { m_LicenseKeyCode = value; } }

  /// <summary>
  ///   Returns license type used for provided key.
  /// </summary>
  public LicenseType LicenseType { get { return m_LicenseType; } set { m_LicenseType = value; } }

  /// <summary>
  ///   Returns a license name / owner name.
  /// </summary>
  public string RegistedName { get { return m_RegistedName; } set { m_RegistedName = value; } }

  /// <summary>
  ///   Returns a hardware identifier of the machine that has been activated.
  /// </summary>
  public string Hid { get { return m_Hid; } set { m_Hid = value; } }

  /// <summary>
  ///   Returns key options, that could be used as max activation or max seats.
  /// </summary>
  public int KeyOptions { get { return m_KeyOptions; } set { m_KeyOptions = value; } }

  /// <summary>
  ///   Return last activation options (used from SN version 60).
  /// </summary>
  public int LicenseOptions { get { return m_LicenseOptions; } set { m_LicenseOptions = value; } }

  /// <summary>
  ///   Returns product name that should be compared without any transformations with the one in the store.
  /// </summary>
  public string ProductName { get { return m_ProductName; } set { m_ProductName = value; } }

  /// <summary>
  ///   Returns product id used in SN to mark new activations or security updates.
  /// </summary>
  public int ProductId { get { return m_ProductId; } set { m_ProductId = value; } }

  /// <summary>
  ///   Returns expected product version as an integer as (Year &lt;&lt; 8 | Major) and Minor can be deducted from ProductId.
  /// </summary>
  public int ProductVersion { get { return m_ProductVersion; } set { m_ProductVersion = value; } }

  /// <summary>
  ///   Returns the current activation time. Warning, must be updated by code. Activation API does not update the time!
  /// </summary>
  public DateTime ActivationTime { get { return m_ActivationTime; } set { m_ActivationTime = value; } }

  /// <summary>
  ///   Returns the date/time of the first activation. The activation time is set from it also every time revoke activation
  ///   is performed.
  /// </summary>
  public DateTime FirstActivationTime { get { return m_FirstActivationTime; } set { m_FirstActivationTime = value; } }

  /// <summary>
  ///   Returns the recommended next activation time. The product should not activate sooner than this time except in case
  ///   TimeZone or system time is changed.
  /// </summary>
  public DateTime NextActivationTime { get { return m_NextActivationTime; } set { m_NextActivationTime = value; } }

  /// <summary>
  ///   Returns the server time (UTC).
  /// </summary>
  public DateTime ServerTime { get { return m_ServerTime; } set { m_ServerTime = value; } }

  /// <summary>
  ///   Returns the server time as UNIX timestamp (seconds from 1970-01-01, UTC).
  /// </summary>
  public int ServerTimestamp { get { return m_ServerTimestamp; } set { m_ServerTimestamp = value; } }

  /// <summary>
  ///   Returns a value indicating whether the license is subscription-based.
  /// </summary>
  public bool IsSubscriptionEnabled { get { return m_IsSubscriptionEnabled; } set { m_IsSubscriptionEnabled = value; } }

  /// <summary>
  ///   Returns the start time of the subscription.
  /// </summary>
  public DateTime SubscriptionStartTime { get { return m_SubscriptionStartTime; } set { m_SubscriptionStartTime = value; } }

  /// <summary>
  ///   Returns the expiration time of the subscription.
  /// </summary>
  public DateTime SubscriptionExpirationTime { get { return m_SubscriptionExpirationTime; } set { m_SubscriptionExpirationTime = value; } }

  /// <summary>
  ///   Returns a value indicating the current reason of subscription expiration.
  /// </summary>
  public AutoRenewStatus SubscriptionAutoRenewStatus { get { return m_SubscriptionAutoRenewStatus; } set { m_SubscriptionAutoRenewStatus = value; } }

  /// <summary>
  ///   Returns a value indicating number of subscription trial days in Paddle.
  /// </summary>
  public int SubscriptionTrialDays { get { return m_SubscriptionTrialDays; } set { m_SubscriptionTrialDays = value; } }

  /// <summary>
  ///   Returns a value indicating the current subscription type in Paddle (values 0..1). 0 means monthly, 1 means yearly
  ///   (times 12).
  /// </summary>
  public int SubscriptionBillingType { get { return m_SubscriptionBillingType; } set { m_SubscriptionBillingType = value; } }

  /// <summary>
  ///   Returns a value indicating the current subscription type in Paddle (Day, Month, Year).
  /// </summary>
  public BillingPeriod SubscriptionBillingPeriod { get { return m_SubscriptionBillingPeriod; } set { m_SubscriptionBillingPeriod = value; } }

  /// <summary>
  /// Default constructor.
  /// </summary>
  public ActivationInfo() {
    // Unknown is 0 in ErrorCode, so None is set explicitly to mean no error occurred.
    m_ErrorCode = ErrorCode.None;
    // The default key type is Standard, which is not LimitDays, so License.ExpirationInDays skips
    // the key-date branch until a response sets another type.
    m_KeyType = KeyType.Standard;
    // Text fields get readable placeholders instead of null, so logs and ToString can show them
    // without null checks.
    m_LicenseKeyCode = "(none)";
    m_LicenseType = LicenseType.Unknown;
    m_RegistedName = "(noname)";
    m_Hid = "(unknown)";
    // -1 marks numeric fields as not supplied. KeyOptions is only used for a LimitDays key, where
    // a value left at -1 would move the expiry date one day earlier.
    m_KeyOptions = -1;
    m_LicenseOptions = -1;
    m_ProductName = "(noname)";
    m_ProductId = -1;
    m_ProductVersion = -1;
    // DateTime.MinValue marks a time that was never set. With a LimitDays key, a
    // FirstActivationTime left at MinValue gives an expiry date in the past, so the remaining days
    // come out as 0.
    m_ActivationTime = DateTime.MinValue;
    m_FirstActivationTime = DateTime.MinValue;
    m_NextActivationTime = DateTime.MinValue;
    m_ServerTime = DateTime.MinValue;
    // -1 cannot be a real post-1970 UNIX timestamp, so it shows that no server time was received.
    m_ServerTimestamp = -1;
    // Subscription handling stays off until the data sets this flag, so License ignores
    // SubscriptionExpirationTime by default.
    m_IsSubscriptionEnabled = false;
    m_SubscriptionStartTime = DateTime.MinValue;
    // If the flag is set but this date is left at MinValue, License counts the subscription as
    // already expired and reports 0 days.
    m_SubscriptionExpirationTime = DateTime.MinValue;
    // Unknown is 0 in both AutoRenewStatus and BillingPeriod, the same as a default enum value,
    // and is documented as "no subscription support".
    m_SubscriptionAutoRenewStatus = AutoRenewStatus.Unknown;
    // Trial days and billing type use -1 as the unset marker; 0 is a real billing type (monthly),
    // so it cannot be used as the sentinel.
    m_SubscriptionTrialDays = -1;
    m_SubscriptionBillingType = -1;
    m_SubscriptionBillingPeriod = BillingPeriod.Unknown;
  }
}
