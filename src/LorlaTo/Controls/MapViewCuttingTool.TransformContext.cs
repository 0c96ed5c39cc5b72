using System;
using System.Windows;

namespace LorlaTo.Controls
{
	/// <summary>
	/// Provides the context for transform operations performed by the <see cref="MapViewCuttingTool"/> tool.
	/// </summary>
	/// <seealso cref="M:MapViewCuttingTool.DragBegin"/>
	public partial class MapViewCuttingTool
	{
		/// <summary>
		/// Represents the private context of the current transform operation (used when moving the cursor over the control).
		/// </summary>
		private sealed class TransformContext
		{
			private readonly TransformType m_Type;
			private readonly int m_PointIndex;
			private readonly int m_AreaIndex;
			private Point m_OriginPosition;
			private Point m_TargetPosition;
			private readonly Point m_StartOriginPosition;
			private readonly int m_NextAreaIndex;

			/// <summary>
			/// Gets the current type or transformation that will be performed by this tool.
			/// </summary>
			public TransformType Type => m_Type;

			/// <summary>
			/// Gets a zero-based index of the point inside the <see cref="CuttingArea"/> object that is being transformed.
			/// </summary>
			public int PointIndex => m_PointIndex;

			/// <summary>
			/// Gets a zero-based index of the area inside the collection of the <see cref="CuttingArea"/> objects that is being moved.
			/// </summary>
			public int AreaIndex => m_AreaIndex;

			/// <summary>
			/// Gets or sets the current position of the tool inside a original (spacious) coordinate space.
			/// </summary>
			public Point OriginPosition
			{
				get => m_OriginPosition;
				set => m_OriginPosition = value;
			}

			/// <summary>
			/// Gets or sets the current position of the tool inside a target (local control) coordinate space.
			/// </summary>
			public Point TargetPosition
			{
				get => m_TargetPosition;
				set => m_TargetPosition = value;
			}

			/// <summary>
			/// Returns the offset between the current and the starting origin positions.
			/// </summary>
			public Vector Offset => m_OriginPosition - m_StartOriginPosition;

			/// <summary>
			/// Gets the zero-based index of the area that should be selected after completing the action.
			/// </summary>
			public int NextAreaIndex => m_NextAreaIndex;

			/// <summary>
			/// Initializes a new instance of the <see cref="TransformContext"/> type.
			/// </summary>
			/// <param name="type">The current transformation type.</param>
			/// <param name="pointIndex">A zero-based index of the point to be dragged.</param>
			/// <param name="origin">The current position of the tool inside a original (spacious) coordinate space.</param>
			/// <param name="target">The current position of the tool inside a target (local control) coordinate space.</param>
			public TransformContext(TransformType type, int pointIndex, Point origin, Point target)
			{
				m_Type = type;
				m_PointIndex = pointIndex;
				m_OriginPosition = origin;
				m_TargetPosition = target;

				// -1 marks the area still being drawn, which is not yet in the tool's area list.
				m_AreaIndex = -1; // Draws the area
				// Offset is measured from here, so it starts at zero when the drag begins.
				m_StartOriginPosition = origin;
				m_NextAreaIndex = -1;
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="TransformContext"/> type.
			/// </summary>
			/// <param name="type">The current transformation type.</param>
			/// <param name="areaIndex">A zero-based index of the area to be dragged.</param>
			/// <param name="pointIndex">A zero-based index of the point to be dragged.</param>
			/// <param name="origin">The current position of the tool inside a original (spacious) coordinate space.</param>
			/// <param name="target">The current position of the tool inside a target (local control) coordinate space.</param>
			/// <param name="nextAreaIndex">A zero-based index of the area that should be selected after completing the action.</param>
			public TransformContext(TransformType type, int areaIndex, int pointIndex, Point origin, Point target, int nextAreaIndex = -1)
			{
				m_Type = type;
				m_PointIndex = pointIndex;
				m_OriginPosition = origin;
				m_TargetPosition = target;

				// May also be -1 when a new area is started with no selection.
				m_AreaIndex = areaIndex; // Modify the area
				m_StartOriginPosition = origin;
				// -1 means no other area should be selected when the action ends.
				m_NextAreaIndex = nextAreaIndex;
			}
		}
	}
}
