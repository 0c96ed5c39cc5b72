namespace LorlaTo.Core.Data
{
  /// <summary>Error that occurs when trying to import a project.</summary>
  public enum ImportProjectErrorType
  {
    /// <summary>No errors.</summary>
    None = 0,
    /// <summary>Some unknown error.</summary>
    Unknown = 1,
    /// <summary>The project is made in other versions of the app and is unable to be read.</summary>
    WrongProjectVersion = 2
  }
}
