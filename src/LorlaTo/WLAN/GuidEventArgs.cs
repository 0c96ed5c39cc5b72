using System;


namespace LorlaTo.WLAN
{
  /// <summary>
  /// Representation of the event arguments returned for processes associated with Guided identified adapters.
  /// </summary>
  /// <threadsafety static="true" instance="true" />
  public class GuidEventArgs: EventArgs
  {

    #region Properties
    /// <summary>
    /// Guid of the adapter.
    /// </summary>
    public Guid Guid
    {
      get
      {
        return m_Guid;
      }
    }
    #endregion // Properties

    #region Fields
    private readonly Guid m_Guid;
    #endregion // Fields

    #region Constructors
    /// <summary>
    /// Initializes new instance of GuidEventArgs class.
    /// </summary>
    /// <param name="guid">Adapter's guid.</param>
    public GuidEventArgs(Guid guid)
      : base()
    {
      // Guid is a value type, so the event always carries a value, possibly Guid.Empty.
      m_Guid = guid;
    }
    #endregion // Constructors

  }  // Of GuidEventArgs

}  // Of LorlaTo
