/*
 * Two-value enum for an antenna orientation, horizontal or vertical.
 */
namespace LorlaTo.Controls
{
	public enum AntennaOrientationType
	{
		Horizontal,
		Vertical
	}
}
