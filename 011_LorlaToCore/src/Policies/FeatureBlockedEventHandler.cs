/*
 * Declares the handler signature for events that carry FeatureBlockedEventArgs.
 */
namespace LorlaTo.Core.Policies
{
	public delegate void FeatureBlockedEventHandler(object sender, FeatureBlockedEventArgs args);
}
