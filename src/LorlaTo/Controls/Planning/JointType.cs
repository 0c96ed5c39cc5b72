/*
 * Enum marking a planning joint as none, start or end.
 */
namespace LorlaTo.Controls.Planning
{
	public enum JointType
	{
		None,

		Start,

		End
	}
}
