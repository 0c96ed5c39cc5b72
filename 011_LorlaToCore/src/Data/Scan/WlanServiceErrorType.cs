namespace LorlaTo.Core.Data.Scan
{
   /// <summary>
   /// Service error types.
   /// </summary>
   public enum WlanServiceErrorType
   {
      /// <summary>
      /// Some unknown error.
      /// </summary>
      Unknown,

      /// <summary>
      /// Service is disabled.
      /// </summary>
      ServiceDisabled,

      /// <summary>
      /// Location based on wireless networks is disabled.
      /// </summary>
      GeolocationDisabled,

      /// <summary>
      /// Adapter is disabled.
      /// </summary>
      AdapterDisabled,
   }
}
