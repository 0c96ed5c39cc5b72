using System;

using LorlaTo.Core;


namespace LorlaTo.WLAN
{

  /// <summary>
  /// Representation of the event arguments returned by snifer worker side event notification.
  /// </summary>
  /// <threadsafety static="true" instance="true" />
  public class ScanEventArgs: EventArgs
  {

    #region Properties
    /// <summary>
    /// <see cref="WlanScanResult"/> instance of the scanning process result.
    /// </summary>
    public WlanScanResult Results
    {
      get
      {
        return m_Results;
      }
    }
    #endregion // Properties

    #region Fields
    private readonly WlanScanResult m_Results;
    #endregion // Fields

    #region Constructors
    /// <summary>
    /// Initializes new instance of ScanEventArgs class.
    /// </summary>
    /// <param name="results">
    /// <see cref="WlanScanResult"/> result instance of the scan operation. 
    /// </param>
    public ScanEventArgs(WlanScanResult results)
      : base()
    {
      // Results is stored as given, and null is not rejected.
      m_Results = results;
    }
    #endregion // Constructors

  }  // Of ScanEventArgs

}  // Of LorlaTo
