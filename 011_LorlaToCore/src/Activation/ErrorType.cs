namespace LorlaTo.Core.Activation
{
   /// <summary>
   /// Activation error type.
   /// </summary>
   public enum ErrorType
   {
      /// <summary>
      /// No error.
      /// </summary>
      None,

      /// <summary>
      /// Unknown error.
      /// </summary>
      Unknown,

      /// <summary>
      /// The activation response can't be parsed or is corrupted.
      /// </summary>
      CorruptedResponse,

      /// <summary>
      /// The activation key is used on the maximum allowed number of devices.
      /// </summary>
      MaxHids,

      /// <summary>
      /// The trial period is over.
      /// </summary>
      DemoIsOver,

      /// <summary>
      /// The activation key has been issued for another 
      /// product or a different version of the LorlaTo product.
      /// </summary>
      WrongProduct,

      /// <summary>
      /// The activation key is not correct.
      /// </summary>
      WrongKey,

      /// <summary>
      /// The activation key is not correct issued to DID of this device.
      /// </summary>
      WrongHid,

      /// <summary>
      /// The activation response file creation date is lower
      /// than the current response file creation date.
      /// </summary>
      OutdatedResponse,

      /// <summary>
      /// The activator has no internet connection.
      /// </summary>
      NoInternet,

      /// <summary>
      /// There are several reasons out of this error:
      /// 
      /// * An incorrect time zone is selected
      /// * The computer is connected to a local time server that provides incorrect data
      /// * A virus is infecting and altering local time settings
      /// 
      /// Please consider using the following online guide for changing the time and time zone settings in Windows:
      /// http://windows.microsoft.com/en-ca/windows/change-time-time-zone-settings#1TC=windows-8
      /// </summary>
      BadLocaltime,

      /// <summary>
      /// License file is missing or destroyed.
      /// Reinstalling LorlaTo may help.
      /// </summary>
      BadInstall,
   }
}
