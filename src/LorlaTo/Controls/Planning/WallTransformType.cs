/*
 * Enum naming a wall transformation: none, creation, selection, or location of the wall or either
 * endpoint.
 */
namespace LorlaTo.Controls.Planning
{
	public enum WallTransformType
	{
		None,

		Creation,

		Selection,

		Location,

		LocationBeginPoint,

		LocationEndPoint
	}
}
