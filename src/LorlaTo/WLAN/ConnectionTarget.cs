using LorlaTo.Core;
using LorlaTo.Core.Exceptions;


namespace LorlaTo.WLAN
{
  /// <summary>
  /// Represens WLAN adapter connetion target.
  /// </summary>
  public class ConnectionTarget
  {

    #region Properties
    /// <summary>
    /// Gets BSSID of the target.
    /// </summary>
    public string Bssid
    {
      get
      {
        return m_Bssid;
      }
    }
    private readonly string m_Bssid;
    
    /// <summary>
    /// Gets SSID of the target.
    /// </summary>
    public string Ssid
    {
      get
      {
        return m_Ssid;
      }
    }
    private readonly string m_Ssid;
    #endregion // Properties

    #region Constructors
    /// <summary>
    /// Initializes new instance of ConnectionTarget class.
    /// </summary>
    /// <param name="bssid">BSSID of the target.</param>
    /// <param name="ssid">SSID of the target.</param>
    public ConnectionTarget(string bssid, string ssid)
      : base()
    {
      // Neither value is validated, so either may be null.
      m_Bssid = bssid;
      m_Ssid = ssid;
    }
    #endregion // Constructors

  }  // Of ConnectionTarget

}  // Of LorlaTo
