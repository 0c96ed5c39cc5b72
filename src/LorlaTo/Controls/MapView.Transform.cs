/*
 * An immutable snapshot of a navigator's offset, zoom, scale and rectangles, taken at construction
 * so later navigator changes do not affect it. Coordinates convert as target = Scale * origin +
 * (X, Y).
 */
using System;
using System.Windows;
using BaseFramework.Exceptions;

namespace LorlaTo.Controls
{
	public readonly struct MapViewTransform
	{
		private readonly double m_X;
		private readonly double m_Y;
		private readonly double m_Zoom;
		private readonly double m_Scale;
		private readonly Rect m_OriginRectangle;
		private readonly Rect m_TargetRectangle;
		private readonly Rect m_OffsetBounds;

		public double X => m_X;
		public double Y => m_Y;
		public double Zoom => m_Zoom;
		public double Scale => m_Scale;
		public Rect OriginRectangle => m_OriginRectangle;
		public Rect TargetRectangle => m_TargetRectangle;

		public MapViewTransform(MapViewNavigator navigator)
		{
			if (navigator == null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			m_X = navigator.X;
			m_Y = navigator.Y;
			m_Zoom = navigator.Zoom;
			m_Scale = navigator.Scale;
			m_OriginRectangle = navigator.OriginRectangle;
			m_TargetRectangle = navigator.TargetRectangle;
			m_OffsetBounds = navigator.OffsetBounds;
		}

		/// <summary>
		/// This inverts GetTargetCoords. With Scale 2 and X 10, a target x of 30 maps to an origin
		/// x of 10; vectors are only divided by the scale.
		/// </summary>
		public Point GetOriginCoords(Point target)
		{
			return new Point((target.X - m_X) / m_Scale, (target.Y - m_Y) / m_Scale);
		}

		public Vector GetOriginCoords(Vector target)
		{
			return target / m_Scale;
		}

		public Point GetTargetCoords(Point origin)
		{
			return new Point(m_Scale * origin.X + m_X, m_Scale * origin.Y + m_Y);
		}

		/// <summary>
		/// Clamps the moved offset into OffsetBounds and returns the delta that is allowed. With X
		/// = -100 and bounds from -400 to 0, an offset of -500 gives -300.
		/// </summary>
		internal Vector ConstrainPan(Vector offset)
		{
			return new Vector(
				Math.Max(m_OffsetBounds.Left, Math.Min(m_X + offset.X, m_OffsetBounds.Right)) - m_X,
				Math.Max(m_OffsetBounds.Top, Math.Min(m_Y + offset.Y, m_OffsetBounds.Bottom)) - m_Y);
		}
	}
}
