/*
 * Enum selecting a cutting tool: hand, polyline or rectangle mode.
 */
namespace LorlaTo.Controls
{
	public enum CuttingToolType
	{
		Hand,

		Polyline,

		Rect
	}
}
