/*
 * Caches the element's heatmap as a DrawingGroup drawn once under a reference navigator, which is
 * copied from the first Render's current navigator. Each Render replays that drawing through a
 * matrix from the reference view to the current view. The cache is rebuilt when the needed region
 * leaves its coverage, when the typeface or DPI changes, when the element invalidates, or when the
 * cutting layer's Areas instance changes.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace LorlaTo.Controls
{
	internal sealed class MapViewScene : IDisposable
	{
		/// <summary>
		/// One target unit of margin, converted to origin units by dividing by the reference scale.
		/// </summary>
		private const double BOUNDS_PADDING = 1;

		private readonly MapViewNavigator m_Navigator;
		private readonly MatrixTransform m_Transform;

		private readonly MapViewVisualizationElement m_Element;
		private System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<Point>> m_CuttingAreas;

		private DrawingGroup m_Drawing;
		private Rect m_Coverage;
		private Typeface m_Typeface;
		private DpiScale m_DpiScale;
		private bool m_HasReference;

		public MapViewScene(MapViewVisualizationElement element)
		{
			m_Navigator = new MapViewNavigator();
			m_Transform = new MatrixTransform();

			m_Element = element;
			m_CuttingAreas = element.CuttingLayer.Areas;
			m_Drawing = null;
			m_Coverage = Rect.Empty;
			m_Typeface = null;
			m_DpiScale = new DpiScale(1, 1);
			m_HasReference = false;

			m_Element.Invalidated += Element_Invalidated;
			m_Element.CuttingLayer.Invalidated += CuttingLayer_Invalidated;
		}

		public void Dispose()
		{
			m_Element.Invalidated -= Element_Invalidated;
			m_Element.CuttingLayer.Invalidated -= CuttingLayer_Invalidated;

			m_Drawing = null;
			m_Coverage = Rect.Empty;
			m_Typeface = null;
			m_HasReference = false;
		}

		public void Invalidate()
		{
			m_Drawing = null;
		}

		public void Render(MapViewRenderer renderer, MapViewNavigator current, MapViewNavigator target)
		{
			if (!m_HasReference)
			{
				m_Navigator.CopyFrom(current);
				m_HasReference = true;
			}

			// The region spans both the current and the target views in origin coordinates, so the
			// cache covers both ends of a transition.
			var regionOrigin = current.GetOriginCoords(current.TargetRectangle);
			regionOrigin.Union(target.GetOriginCoords(target.TargetRectangle));

			if (!m_Coverage.Contains(regionOrigin))
			{
				// Coverage only grows, because the old coverage is merged into the new region
				// before padding.
				regionOrigin.Union(m_Coverage);
				regionOrigin.Inflate(BOUNDS_PADDING / m_Navigator.Scale, BOUNDS_PADDING / m_Navigator.Scale);
				m_Coverage = regionOrigin;

				Invalidate();
			}

			if (!Equals(m_Typeface, renderer.TypefaceDefault) || !m_DpiScale.Equals(renderer.DpiScale))
			{
				m_Typeface = renderer.TypefaceDefault;
				m_DpiScale = renderer.DpiScale;

				Invalidate();
			}

			if (m_Drawing == null) Capture();

			// The matrix maps reference target coordinates to current ones. With a reference scale
			// of 2 and X 10, and a current scale of 4 and X 30, the ratio is 2 and the x offset is
			// 30 - 2*10 = 10; a point p then maps as 2(2p+10)+10 = 4p+30.
			var ratio = current.Scale / m_Navigator.Scale;
			m_Transform.Matrix = new Matrix(ratio, 0, 0, ratio,
				current.X - ratio * m_Navigator.X,
				current.Y - ratio * m_Navigator.Y);

			renderer.Context.PushTransform(m_Transform);
			renderer.Context.DrawDrawing(m_Drawing);
			renderer.Context.Pop();
		}

		private void Capture()
		{
			// The drawing is made in reference target coordinates and clipped to the padded
			// coverage.
			var coverageTarget = m_Navigator.GetTargetCoords(m_Coverage);
			var drawing = new DrawingGroup();

			using (var context = drawing.Open())
			{
				var renderer = new MapViewRenderer(context, m_Typeface, m_DpiScale, coverageTarget);
				context.PushClip(new RectangleGeometry(coverageTarget));

				m_Element.RenderHeatmap(renderer, m_Navigator);

				context.Pop();
			}

			m_Drawing = drawing;
		}

		private void Element_Invalidated(object sender, EventArgs args)
		{
			Invalidate();
		}

		private void CuttingLayer_Invalidated(object sender, EventArgs args)
		{
			// Only a different Areas instance triggers a rebuild; an invalidation that keeps the
			// same collection is ignored.
			if (!object.ReferenceEquals(m_CuttingAreas, m_Element.CuttingLayer.Areas))
			{
				m_CuttingAreas = m_Element.CuttingLayer.Areas;
				Invalidate();
			}
		}
	}
}
