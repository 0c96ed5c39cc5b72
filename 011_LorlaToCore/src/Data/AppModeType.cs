namespace LorlaTo.Core.Data
{
  /// <summary>Specifies a mode which the app should be set into.</summary>
  public enum AppModeType
  {
    /// <summary>The Discover mode.</summary>
    Discover = 0,
    /// <summary>The Survey mode.</summary>
    Survey = 1,
    /// <summary>The Predictive mode.</summary>
    Predictive = 2
  }
}
