namespace LorlaTo.Core.Activation
{
   /// <summary>
   /// License state.
   /// </summary>
   public enum LicenseStateType
   {
      /// <summary>
      /// The license has an active state. No limitations.
      /// </summary>
      Ok,

      /// <summary>
      /// Active state, but the system time was fiddled with.
      /// </summary>
      BadLocalTime,

      /// <summary>
      /// The license has a trial state, all its features are blocked.
      /// </summary>
      DemoOver,

      /// <summary>
      /// License is out of date, all features are blocked.
      /// </summary>
      Reactivate,

      /// <summary>
      /// The license was activated before in the trial or paid state, has lost connection and see the
      /// authentication was expired. User can continue using the app until the end of that day.
      /// The next day after that will cause the license to be blocked and reseted to the trial state.
      /// All app's features are blocked until a new activation takes place.
      /// </summary>
      Grace,
   }
}
