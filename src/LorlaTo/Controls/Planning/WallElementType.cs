/*
 * Enum of planned wall element kinds, with None for no element.
 */
namespace LorlaTo.Controls.Planning
{
	public enum WallElementType
	{
		None,
		Wall,
		Door,
		Window,
		Shelf
	}
}
