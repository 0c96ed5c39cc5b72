using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using LorlaTo.Base.Enums;

namespace LorlaTo.Core.Activation;

/// <summary>
///   Contains information about current software activation.
/// </summary>
[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class License {
  /// <summary>
  /// Immutable snapshot: every field is set once in the constructor, so a new License must be built
  /// to reflect any change in activation state.
  /// </summary>
  private readonly ActivationInfo m_Info;
  private readonly ActivationStatus m_Status;
  private readonly bool m_IsTimeBackward;
  private readonly bool m_IsGracePeriod;
  private readonly int m_GetGraceDaysLimit;

  /// <summary>
  ///   Returns the license activation info.
  /// </summary>
  public ActivationInfo Info { get { return m_Info; } }

  /// <summary>
  ///   Returns the license activation status.
  /// </summary>
  public ActivationStatus Status { get { return m_Status; } }

  /// <summary>
  ///   Returns a value indicating whether current real time is suspiciously earlier that the time of last product start.
  /// </summary>
  public bool IsTimeBackward { get { return m_IsTimeBackward; } }

  /// <summary>
  ///   Returns a value indicating whether the product should evaluate the license within grace period limits.
  /// </summary>
  public bool IsGracePeriod { get { return m_IsGracePeriod; } }

  /// <summary>
  ///   Returns the max number of "grace" days (if the product is not running or the license is considered invalid). Only for
  ///   subscription-enabled products. 0 means the product is not activated, -1 means no grace config provided.
  /// </summary>
  public int GetGraceDaysLimit { get { return m_GetGraceDaysLimit; } }

  /// <summary>
  ///   Returns the number of days the license is valid. 0 means the license has already expired, -1 means no limit is known.
  /// </summary>
  public int ExpirationInDays {
    get {
      // Without activation info the grace limit is the only figure left; negative values such as
      // -1 collapse to 0 so callers see an expired license, not an unknown one.
      if (m_Info == null) {
        return Math.Max(0, m_GetGraceDaysLimit);
      }

      // A known grace limit (anything other than -1) takes priority over key and subscription
      // dates; only -1 lets the date-based checks below run.
      int result = m_GetGraceDaysLimit;

      // A date-limited key counts KeyOptions days from the day of first activation.
      if (result == -1 && m_Info.KeyType == KeyType.LimitDays) {
        DateTime today = DateTime.Now.Date;
        DateTime expiredAt = m_Info.FirstActivationTime.Date + TimeSpan.FromDays(m_Info.KeyOptions);
        // The count includes today: a key first activated on the 1st with KeyOptions 10 expires on
        // the 11th, and on the 9th this gives 2 + 1 = 3. On the expiry day itself it returns 1,
        // and 0 only once that day has passed.
        result = expiredAt < today ? 0 : (int)Math.Round((expiredAt - today).TotalDays) + 1;
      }

      // Runs only if the key-date check left -1, so for a date-limited key that is also a
      // subscription the key dates win.
      if (result == -1 && m_Info.IsSubscriptionEnabled) {
        DateTime today = DateTime.Now.Date;
        DateTime expiredAt = m_Info.SubscriptionExpirationTime.Date;
        // Same inclusive count as above, measured against the subscription's expiration date only;
        // the time of day is dropped on both sides.
        result = expiredAt < today ? 0 : (int)Math.Round((expiredAt - today).TotalDays) + 1;
      }

      return result;
    }
  }
  
  /// <summary>
  ///   Returns the current license type.
  /// </summary>
  public LicenseType CurrentLicenseType {
    get {
      // Any one of these conditions is enough to report Unknown. The null check comes first
      // because m_Info is read in the return, and ExpirationInDays is evaluated last so it only
      // runs when the cheaper checks pass.
      bool isExpired = m_Info == null || m_Status != ActivationStatus.Activated || m_IsTimeBackward || ExpirationInDays == 0;
      return !isExpired ? m_Info.LicenseType : LicenseType.Unknown;
    }
  }

  /// <summary>
  ///   Returns a value indicating whether the license is subscription-based.
  /// </summary>
  public bool IsSubscriptionEnabled { get { return m_Info != null && m_Info.IsSubscriptionEnabled; } }

  /// <summary>
  ///   Default constructor.
  /// </summary>
  public License(ActivationInfo info, ActivationStatus status, bool isTimeBackward, bool isGracePeriod, int graceDays) {
    m_Info = info;
    m_Status = status;
    m_IsTimeBackward = isTimeBackward;
    m_IsGracePeriod = isGracePeriod;
    m_GetGraceDaysLimit = graceDays;
  }

  public override string ToString() {
    // "(unknown)" appears only when there is no info and the grace limit is negative; in that case
    // ExpirationInDays would print 0, which would read as expired.
    string remaining = m_Info == null && m_GetGraceDaysLimit < 0 ? "(unknown)" : ExpirationInDays.ToString();
    return string.Format("{0} {1} :: TimeBackward = {2} :: Grace = {3} :: Days = {4}",
                         m_Info != null ? m_Info.LicenseType.ToString() : "(no license type)",
                         m_Info != null && m_Info.IsSubscriptionEnabled ? "(subscription)" : "",
                         m_IsTimeBackward, m_IsGracePeriod, remaining);
  }

  private string GetDebuggerDisplay() {
    return DebuggerDisplayHelper.GetDebugName(this);
  }
}
