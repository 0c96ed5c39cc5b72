namespace LorlaTo.Core.Data.Scan
{
   /// <summary>
   /// Error type obtained during requests.
   /// </summary>
   public enum ScanErrorType
   {
      /// <summary>
      /// No error.
      /// </summary>
      None,

      /// <summary>
      /// Generic error.
      /// </summary>
      Unknown,

      /// <summary>
      /// The WLAN service disabled.
      /// </summary>
      ServiceDisabled,

      /// <summary>
      /// Location access is disabled for the app.
      /// </summary>
      GeolocationDisabled,

      /// <summary>
      /// No adapters were found.
      /// </summary>
      NoAdaptersFound,

      /// <summary>
      /// Specified adapter was not found.
      /// </summary>
      AdapterNotFound,

      /// <summary>
      /// Specified adapter is disabled.
      /// </summary>
      AdapterDisabled,

      /// <summary>
      /// The connection failed.
      /// </summary>
      ConnectionFailed,

      /// <summary>
      /// Fail to disconnect an adapter.
      /// </summary>
      DisconnectionFailed,

      /// <summary>
      /// Speed test run failure.
      /// </summary>
      SpeedTestFailed,
   }
}
