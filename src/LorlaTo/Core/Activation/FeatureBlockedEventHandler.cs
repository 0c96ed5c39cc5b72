using System;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// A delegate that specifies a handler to handle 'FeatureBlocked' event.
    /// </summary>
    /// <param name="sender">Reference to the object that invokes the event.</param>
    /// <param name="args">A structure that contains event arguments.</param>
    public delegate void FeatureBlockedEventHandler(Object sender, FeatureBlockedEventArgs args);
}
