/*
 * Event delegate passing a sender and MapViewElementEventArgs for map view element events.
 */
namespace LorlaTo.Controls
{
	public delegate void MapViewElementEventHandler (object sender, MapViewElementEventArgs args);
}
