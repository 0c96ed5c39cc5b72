namespace LorlaTo.Core.Data.Scan
{
   /// <summary>
   /// The state of WLAN hardware.
   /// </summary>
   public enum AdapterStateType
   {
      /// <summary>
      /// Unknown, ready to use.
      /// </summary>
      Unknown,

      /// <summary>
      /// Hardware is ready to scan and connect.
      /// </summary>
      Ready,

      /// <summary>
      /// Hardware is connected to a network.
      /// </summary>
      Connected,

      /// <summary>
      /// Hardware is busy, scan is active now or connecting.
      /// </summary>
      Busy,
   }
}
