namespace LorlaTo.Core.Data.Projects
{
   /// <summary>
   /// OSes the project handles.
   /// </summary>
   public enum OsType
   {
      /// <summary>
      /// No OS or unknown OS.
      /// </summary>
      Unknown = -1,

      /// <summary>
      /// Mac apps.
      /// </summary>
      Mac = 0,

      /// <summary>
      /// Windows apps.
      /// </summary>
      Windows = 1,

      /// <summary>
      /// Projects from android device, imported via BLE.
      /// </summary>
      Android = 2,

      /// <summary>
      /// Projects from ios device, imported via BLE.
      /// </summary>
      Ios = 3,
   }
}
