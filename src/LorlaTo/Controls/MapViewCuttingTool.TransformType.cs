namespace LorlaTo.Controls
{
	/// <summary>
	/// Represents the cutting tool based on a <see cref="MapViewTool"/> control that will show a given cutting areas in the attached control and allow editing their geometry by mouse.
	/// </summary>
	public partial class MapViewCuttingTool
	{
		/// <summary>
		/// Defines a set of type of transform that will be applied by this tool.
		/// </summary>
		/// <seealso cref="M:MapViewCuttingTool.DragBegin"/>
		private enum TransformType
		{
			/// <summary>
			/// Represents the situation when a point is being added.
			/// </summary>
			AddPoint = 0,

			/// <summary>
			/// Represents the situation when a rectangle is being added.
			/// </summary>
			AddRect = 1,

			/// <summary>
			/// Represents the situation when the point is being moved by its index.
			/// </summary>
			MovePoint = 2,

			/// <summary>
			/// Represents the situation when the area is being moved by its index.
			/// </summary>
			MoveArea = 3
		}
	}
}
