namespace LorlaTo.Core.Data.Scan
{
   /// <summary>
   /// Adapter description event callback.
   /// </summary>
   /// <param name="sender">Event sender.</param>
   /// <param name="args">Event args.</param>
   public delegate void AdapterDescriptionEventHandler(object sender, AdapterDescriptionEventArgs args);
}
