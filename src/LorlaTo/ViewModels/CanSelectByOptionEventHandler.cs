/*
 * Event delegate passing a sender and CanSelectByOptionEventArgs to its handlers.
 */
namespace LorlaTo.ViewModels
{
	public delegate void CanSelectByOptionEventHandler (object sender, CanSelectByOptionEventArgs args);
}
