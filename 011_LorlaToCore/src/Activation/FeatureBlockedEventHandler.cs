namespace LorlaTo.Core.Activation
{
   /// <summary>
   /// Feature blocked event handler signature.
   /// </summary>
   /// <param name="sender">Event origin.</param>
   /// <param name="args">Event args.</param>
   public delegate void FeatureBlockedEventHandler(object sender, FeatureBlockedEventArgs args);
}
