using System;
using System.Windows;

namespace LorlaTo.Controls
{
	public partial class MapViewCuttingTool
	{
		/// <summary>
		/// Represents the arguments for the <see cref="MapViewCuttingTool.PosRightRequested"/> event.
		/// </summary>
		public sealed class RequestPosEventArgs : EventArgs
		{
			private readonly Point m_Origin;
			private readonly Point m_Target;
			private readonly int m_PointIndex;
			private readonly int m_AreaIndex;

			/// <summary>
			/// Gets the coordinates of the mouse cursor in original (spacious) coordinate space.
			/// </summary>
			public Point Origin => m_Origin;

			/// <summary>
			/// Gets the coordinates of the mouse cursor in target (local control) coordinate space.
			/// </summary>
			public Point Target => m_Target;

			/// <summary>
			/// Gets the index of a point.
			/// </summary>
			public int PointIndex => m_PointIndex;

			/// <summary>
			/// Gets the index of an area.
			/// </summary>
			public int AreaIndex => m_AreaIndex;

			/// <summary>
			/// Initializes a new instance of the <see cref="RequestPosEventArgs"/> type.
			/// </summary>
			/// <param name="origin">The mouse cursor position in original (spacious) coordinate space.</param>
			/// <param name="target">The mouse cursor position in the client control, on the screen.</param>
			/// <param name="areaIndex">Index of the area.</param>
			/// <param name="pointIndex">Index of the point.</param>
			public RequestPosEventArgs(Point origin, Point target, int areaIndex, int pointIndex = -1)
			{
				// Area and point indices are -1 when the click hit no area or no point.
				m_Origin = origin;
				m_Target = target;
				m_AreaIndex = areaIndex;
				m_PointIndex = pointIndex;
			}
		}
	}
}
