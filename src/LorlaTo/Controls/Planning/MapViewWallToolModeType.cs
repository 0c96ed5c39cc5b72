/*
 * Enum listing the wall planning tool modes, from moving to the ruler.
 */
namespace LorlaTo.Controls.Planning
{
	public enum MapViewWallToolModeType
	{
		Move,
		Wall,
		Door,
		Window,
		Shelf,
		WallSquare,
		Ruler
	}
}
