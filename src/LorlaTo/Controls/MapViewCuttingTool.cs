/*
 * Implements a map-view tool that lets the user draw, select, move, reshape, duplicate and delete
 * polygonal cutting areas with the mouse, and pushes a live preview of their points to an attached
 * cutting layer. On each hover, GetDragCaptureRequestForMousePosition hit-tests vertices, edges
 * and area interiors in control pixels and stores a TransformContext describing the pending
 * action. DragBegin, DragContinue and DragEnd then update that context and finally commit the
 * change, mostly through the undo/redo history. While a drag runs, GetVisualPoints builds the
 * areas as if the change were already applied. The magnet helpers snap positions to other points'
 * coordinates and record guide lines that Render draws. The steps share the current context, the
 * selected area (which may be a drawing area not yet in the list), the Shift state and the guide
 * line lists, and collection-change handlers keep subscriptions, selection and preview in step
 * with the area list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using BaseFramework.Modeling.Restoration.Specials;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Shapes;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;
using ShapePoint = LorlaTo.Core.Heatmaps.Shapes.Point;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls
{
	/// <summary>
	/// Represents the cutting tool based on a <see cref="MapViewTool"/> control that will show a given cutting areas in the
	/// attached control and allow editing their geometry by mouse.
	/// </summary>
	public partial class MapViewCuttingTool : MapViewTool
	{
		/// <summary>
		/// Represents a specialized delegate that serves for the <see cref="MapViewCuttingTool.PosRightRequested"/> event.
		/// </summary>
		/// <param name="sender">The event source (commonly it is a tool).</param>
		/// <param name="args">The arguments of this event.</param>
		public delegate void RequestPosEventHandler(object sender, RequestPosEventArgs args);

		// -----------------------------------------------------------------------------------------------------------------

		/// <summary>
		/// Occurs when an origin position of a cursor inside of an attached control has changed.
		/// </summary>
		public event EventHandler? OriginPositionChanged;

		/// <summary>
		/// Occurs when the context menu is requested.
		/// </summary>
		public event RequestPosEventHandler? PosRightRequested;

		/// <summary>
		/// Occurs when the current cutting tool type has changed.
		/// </summary>
		public event EventHandler? CuttingToolTypeCurrentChanged;

		/// <summary>
		/// Occurs when the operation in progress has changed.
		/// </summary>
		public event EventHandler? IsOperationInProgressChanged;

		// -----------------------------------------------------------------------------------------------------------------

		private static readonly Pen s_AuxiliaryLinePen = (Pen)Application.Current.TryFindResource("Pen_FF808080_0_3")!;
		/// <summary>
		/// Distance within which a point snaps to another point's X or Y. The hover hit-test uses
		/// it as a pixel tolerance in control coordinates, while the snap helpers compare it
		/// directly against origin coordinates.
		/// </summary>
		private const double AUXILIARY_LINE_MAGNET = 8D; // px
		/// <summary>
		/// Largest per-point difference at which UpdateCuttingPoints still treats a new preview as
		/// unchanged and skips reassigning the layer's areas.
		/// </summary>
		private const double PREVIEW_POINT_TOLERANCE = 0.0000001D;
		private MapViewCommonElement? m_TargetElement;
		private MapViewCuttingLayer? m_CuttingLayer;
		/// <summary>
		/// Committed areas. The constructor and Areas_CollectionChanged subscribe to each area's
		/// Points, so any point edit refreshes the preview.
		/// </summary>
		private readonly ObservableCollection<CuttingArea> m_Areas;
		private readonly UndoRedoHistory m_History;
		private CuttingToolType m_CuttingToolTypeCurrent;
		/// <summary>
		/// Describes the action the next drag would perform or is performing. It is rebuilt on
		/// every hover call, and it is null when there is no cursor position or when, in Hand mode,
		/// nothing actionable lies under the cursor.
		/// </summary>
		private TransformContext? m_TransformContext;
		/// <summary>
		/// Pixel radius for vertex and edge hits. It is raised from 8 to 12 once something is
		/// hovered and reset to 8 otherwise. A new item must come within 8 px to be acquired, but a
		/// hovered item stays hit until the cursor is more than 12 px away.
		/// </summary>
		private double m_HitTolerance;
		/// <summary>
		/// Either an entry of m_Areas or an area being drawn that is not yet in the list; many
		/// branches test m_Areas.Contains to tell the two apart.
		/// </summary>
		private CuttingArea? m_SelectedArea;
		private Point? m_OriginPosition;
		private bool m_IsDragInProgress;
		/// <summary>
		/// X values of vertical snap guides, in origin coordinates; the horizontal list below holds
		/// Y values. Both are filled by the magnet helpers and drawn by RenderAuxilaryLines.
		/// </summary>
		private readonly List<double> m_AuxiliaryVerticalLines;
		private readonly List<double> m_AuxiliaryHorizontalLines;
		/// <summary>
		/// Holds Shift while it is down. DoKeyDown adds it at most once and DoKeyUp removes it;
		/// AdjustPolygonPointDuringDrag reads it to constrain points.
		/// </summary>
		private readonly List<ModifierKeys> m_PressedModifierKeys;

		// -----------------------------------------------------------------------------------------------------------------

		/// <summary>
		/// Gets a value indicating whether a pointer update is required while zooming.
		/// </summary>
		/// <returns>
		/// Always returns <see langword="true"/>, because this control requires real-time updates regulardly.
		/// </returns>
		internal override bool IsPointerUpdateRequiredDuringZoom => true;

		/// <summary>
		/// Gets or sets an attached <see cref="MapViewCommonElement"/> instance.
		/// </summary>
		public MapViewCommonElement? TargetElement
		{
			get => m_TargetElement;

			set
			{
				if (!ReferenceEquals(m_TargetElement, value))
				{
					// Handlers are detached only if the old element has a VisualizationElement at
					// this moment, mirroring the attach condition below. An element without one is
					// stored but not listened to.
					if (m_TargetElement?.VisualizationElement is not null)
					{
						m_TargetElement.Invalidated -= TargetElement_Invalidated;
						m_TargetElement.PropertyChanged -= TargetElement_PropertyChanged;
					}

					m_TargetElement = value;

					if (m_TargetElement?.VisualizationElement is not null)
					{
						m_TargetElement.PropertyChanged += TargetElement_PropertyChanged;
						m_TargetElement.Invalidated += TargetElement_Invalidated;
					}

					this.RaiseInvalidatedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets an attached <see cref="MapViewCuttingLayer"/> instance.
		/// </summary>
		public MapViewCuttingLayer? CuttingLayer
		{
			get => m_CuttingLayer;

			set
			{
				if (!ReferenceEquals(CuttingLayer, value))
				{
					if (m_CuttingLayer is not null)
					{
						// The old layer stops showing cutting points, and its invalidations are no
						// longer relayed by this tool.
						m_CuttingLayer.IsCuttingPointsVisible = false;
						m_CuttingLayer.Invalidated -= TargetElement_Invalidated;
					}

					m_CuttingLayer = value;

					if (m_CuttingLayer is not null)
					{
						m_CuttingLayer.IsCuttingPointsVisible = true;
						// The layer's Invalidated is relayed through the same handler as the
						// target element's. Its Areas are not filled here; the next
						// UpdateCuttingPoints call assigns them.
						m_CuttingLayer.Invalidated += TargetElement_Invalidated;
					}

					this.RaiseInvalidatedEvent();
				}
			}
		}

		/// <summary>
		/// Gets an list of cutting areas.
		/// </summary>
		public IReadOnlyList<CuttingArea> Areas => m_Areas;

		/// <summary>
		/// Gets an undo/redo history of a tool.
		/// </summary>
		public UndoRedoHistory History => m_History;

		/// <summary>
		/// Gets or sets a current type of a cutting tool.
		/// </summary>
		public CuttingToolType CuttingToolTypeCurrent
		{
			get => m_CuttingToolTypeCurrent;
			set
			{
				// Undefined enum values are rejected before any state changes.
				if (!Enum.IsDefined(typeof(CuttingToolType), value))
				{
					throw new PropertyAssignmentException(value, nameof(this.CuttingToolTypeCurrent));
				}

				if (m_CuttingToolTypeCurrent != value)
				{
					// Guide lines belong to the previous mode's hover and are dropped on any
					// actual mode change.
					m_AuxiliaryVerticalLines.Clear();
					m_AuxiliaryHorizontalLines.Clear();

					// If the selected area is drawing then clear selection
					if (m_SelectedArea is not null && !m_Areas.Contains(m_SelectedArea))
					{
						this.SelectedArea = null;
						// UpdateCuttingPoints is needed because the drawing area exists only in
						// the preview, not in m_Areas, so no collection event would remove it.
						this.UpdateCuttingPoints();
					}

					// Polyline and Rect start with no selection, so a committed area selected in
					// Hand mode is released. Switching to Hand keeps the current committed
					// selection.
					m_CuttingToolTypeCurrent = value;

					switch (value)
					{
						case CuttingToolType.Polyline:
						case CuttingToolType.Rect:
							this.SelectedArea = null;
							this.RaiseInvalidatedEvent();
							break;
					}
				}
			}
		}

		/// <summary>
		/// Gets a selected cutting area.
		/// </summary>
		public CuttingArea? SelectedArea
		{
			get => m_SelectedArea;
			private set
			{
				if (!ReferenceEquals(m_SelectedArea, value))
				{
					m_SelectedArea = value;
					// Every actual selection change pushes the new selected index to the layer.
					SelectedAndHoveredCuttingIndex();
				}
			}
		}

		/// <summary>
		/// Gets an actual origin position denoted by the mouse pointer in this tool.
		/// </summary>
		public Point? OriginPosition
		{
			get => m_OriginPosition;
			private set
			{
				if (m_OriginPosition != value)
				{
					m_OriginPosition = value;
					// Raised only when the value actually changes, including transitions to and
					// from null.
					this.OriginPositionChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Returns <see langword="true"/> if some operation is in progress. Otherwise, returns <see langword="false"/>.
		/// </summary>
		public bool IsOperationInProgress => m_IsDragInProgress || (m_SelectedArea is not null && m_CuttingToolTypeCurrent != CuttingToolType.Hand);

		/// <summary>
		/// Initializes a new instance of the <see cref="MapViewCuttingTool"/> type.
		/// </summary>
		/// <param name="points">An initial list of points for each cutting area to be created.</param>
		public MapViewCuttingTool(IEnumerable<IEnumerable<Point>> points)
		{
			if (points is null)
			{
				throw new ParameterException(nameof(points), points);
			}

			m_TargetElement = null;
			m_CuttingLayer = null;
			m_Areas = new ObservableCollection<CuttingArea>();

			CuttingArea area;
			// Each initial area is built from its own point sequence, and its Points handler is
			// attached directly.
			foreach (IEnumerable<Point> list in points)
			{
				area = new CuttingArea(list);
				m_Areas.Add(area);
				area.Points.CollectionChanged += this.Points_CollectionChanged;
			}

			m_History = new UndoRedoHistory(100);
			m_CuttingToolTypeCurrent = CuttingToolType.Hand;
			m_TransformContext = null;
			m_HitTolerance = AUXILIARY_LINE_MAGNET;
			m_SelectedArea = null;
			m_AuxiliaryVerticalLines = new List<double>();
			m_AuxiliaryHorizontalLines = new List<double>();
			m_PressedModifierKeys = new List<ModifierKeys>();
			m_OriginPosition = null;
			m_IsDragInProgress = false;
			// Subscribed last, so the initial Add calls above raise no handler. Subscribing first
			// would make Areas_CollectionChanged attach a second Points handler to each initial
			// area.
			m_Areas.CollectionChanged += this.Areas_CollectionChanged;
		}

		// -----------------------------------------------------------------------------------------------------------------

		/// <summary>
		/// Deactivates this tool, clears the selection and the pressed modifier keys.
		/// </summary>
		/// <param name="control">A control that is currently operating with this tool.</param>
		public override void Deactivate(MapView control)
		{
			if (control is null)
			{
				throw new ParameterException(nameof(control), control);
			}

			// Clearing the Shift state means a Shift press recorded before deactivation does not
			// keep constraining points when the tool is used again.
			this.SelectedArea = null;
			m_PressedModifierKeys.Clear();
		}

		// -----------------------------------------------------------------------------------------------------------------

		/// <inheritdoc/>
		public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
		{
			if (navigator is null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			// Keys outside the Key enum throw rather than being ignored.
			if (!Enum.IsDefined(typeof(Key), key))
			{
				throw new ParameterException(nameof(key), key);
			}

			bool isHandled = false;
			switch (key)
			{
				// Escape applies only outside Hand mode. An unfinished drawing area is discarded
				// and its preview removed through UpdateCuttingPoints, while a committed area is
				// just deselected and redrawn. The tool then returns to Hand.
				case Key.Escape when m_CuttingToolTypeCurrent != CuttingToolType.Hand:
					if (m_SelectedArea is not null)
					{
						if (!m_Areas.Contains(m_SelectedArea))
						{
							this.SelectedArea = null;
							this.UpdateCuttingPoints();
						}
						else
						{
							this.SelectedArea = null;
							this.RaiseInvalidatedEvent();
						}
					}

					this.CuttingToolTypeCurrent = CuttingToolType.Hand;
					// The property setter raises no change event, so this path announces the
					// switch itself.
					this.CuttingToolTypeCurrentChanged?.Invoke(this, EventArgs.Empty);
					isHandled = true;
					break;

				// A second Shift key-down while Shift is already recorded falls through unhandled,
				// so the list never holds Shift twice.
				case Key.LeftShift when !m_PressedModifierKeys.Contains(ModifierKeys.Shift):
				case Key.RightShift when !m_PressedModifierKeys.Contains(ModifierKeys.Shift):
					m_PressedModifierKeys.Add(ModifierKeys.Shift);
					isHandled = true;
					break;
			}

			return isHandled;
		}

		/// <inheritdoc/>
		public override bool DoKeyUp(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
		{
			if (navigator is null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			if (!Enum.IsDefined(typeof(Key), key))
			{
				throw new ParameterException(nameof(key), key);
			}

			bool isHandled = false;
			switch (key)
			{
				// Releasing either Shift key clears the state even if the other is still held,
				// because only one entry is kept.
				case Key.LeftShift when m_PressedModifierKeys.Contains(ModifierKeys.Shift):
				case Key.RightShift when m_PressedModifierKeys.Contains(ModifierKeys.Shift):
					m_PressedModifierKeys.Remove(ModifierKeys.Shift);
					isHandled = true;
					break;
			}

			return isHandled;
		}

		/// <summary>
		/// Clears the points to create areas.
		/// </summary>
		public void ClearPoints()
		{
			// Recorded as one history element spanning the range from 0 to Count, rather than one
			// element per area.
			m_History.Do(new ListRangeUndoRedoElement<CuttingArea>(m_Areas, 0, m_Areas.Count, null));
		}

		/// <summary>
		/// Remove the tool point by index.
		/// </summary>
		/// <param name="areaIndex">Index of area that holds the point.</param>
		/// <param name="pointIndex">Index of point to remove.</param>
		public void RemovePoint(int areaIndex, int pointIndex)
		{
			// Out-of-range area or point indices are silently ignored instead of throwing; the
			// same applies to the area removal overloads below.
			if (0 <= areaIndex && areaIndex < m_Areas.Count && 0 <= pointIndex && pointIndex < m_Areas[areaIndex].Points.Count)
			{
				m_History.Do(new ListUndoRedoElement<Point>(m_Areas[areaIndex].Points, true, false, pointIndex, new Point()));
			}
		}

		/// <summary>
		/// Remove the tool area by index.
		/// </summary>
		/// <param name="areaIndex">Index of area to remove.</param>
		public void RemoveArea(int areaIndex)
		{
			if (0 <= areaIndex && areaIndex < m_Areas.Count)
			{
				m_History.Do(new ListUndoRedoElement<CuttingArea>(m_Areas, true, false, areaIndex, null));
			}
		}

		/// <summary>
		/// Remove the tool area.
		/// </summary>
		/// <param name="area">The cutting area to remove.</param>
		public void RemoveArea(CuttingArea area)
		{
			// Only areas already in the list are handled. The index is looked up so that the same
			// history element as the index overload is used.
			if (area is not null && m_Areas.Contains(area))
			{
				m_History.Do(new ListUndoRedoElement<CuttingArea>(m_Areas, true, false, m_Areas.IndexOf(area), null));
			}
		}

		/// <summary>
		/// Add the tool area.
		/// </summary>
		/// <param name="points">Points to add.</param>
		public void AddArea(IEnumerable<Point> points)
		{
			// Fewer than three points never yields an area. A new area is added at the end of the
			// list through the history.
			if (points is not null && 3 <= points.Count())
			{
				m_History.Do(new ListUndoRedoElement<CuttingArea>(m_Areas, false, true, m_Areas.Count, new CuttingArea(points)));
			}
		}

		/// <summary>
		/// Add the tool area.
		/// </summary>
		/// <param name="navigator">Navigator used to determine default position when point isn't specified.</param>
		/// <param name="points">Points to add.</param>
		/// <param name="point">Center point of the area.</param>
		public void AddArea(MapViewNavigator navigator, IEnumerable<Point> points, Point? point)
		{
			// Any non-empty sequence passes this check, but the overload it forwards to still
			// drops results with fewer than three points.
			if (points is not null && 0 < points.Count())
			{
				Rect rect = navigator.OriginRectangle;
				// Without an explicit point, the shape is centred on the middle of the navigator's
				// origin rectangle.
				Point position = point ?? new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);

				// Ограничиваем область в пределах ограничивающего прямоугольника
				Rect bounds = CalculateBounds(points);
				// The shape's bounding box is centred on the position and then shifted to fit
				// between 0 and the rectangle's width and height. With a 100x100 rectangle, bounds
				// at X 10..30 (width 20) and position X 95, X becomes min(85, 80) = 80, so the
				// points move right by 70.
				Rect area = new Rect(new Point(position.X - bounds.Width / 2, position.Y - bounds.Height / 2), bounds.Size);
				area.X = Math.Max(0, Math.Min(area.X, rect.Width - bounds.Width));
				area.Y = Math.Max(0, Math.Min(area.Y, rect.Height - bounds.Height));
				// Width and height are capped to the rectangle, and each translated point is also
				// clamped to the rectangle's edges, so a shape larger than the rectangle is
				// flattened against its sides.
				area.Width = Math.Min(area.Width, rect.Width);
				area.Height = Math.Min(area.Height, rect.Height);
				Vector offset = area.Location - bounds.Location;
				this.AddArea(points.Select(o => new Point(
					x: Math.Max(rect.Left, Math.Min(o.X + offset.X, rect.Right)),
					y: Math.Max(rect.Top, Math.Min(o.Y + offset.Y, rect.Bottom)))));
			}
		}

		/// <summary>
		/// Duplicate the tool area.
		/// </summary>
		/// <param name="navigator">Navigator used to calculate an offset of a new area.</param>
		/// <param name="area">The cutting area to duplicate.</param>
		public void DuplicateArea(MapViewNavigator navigator, CuttingArea area)
		{
			if (area is not null && m_Areas.Contains(area))
			{
				const double delta = 5D;
				// The gap is 5 units divided by the zoom scale, kept between 5 and 20. Scale 2
				// gives 5, scale 0.5 gives 10, and scale 0.1 gives 50, which is capped to 20.
				double offsetDistance = Math.Min(Math.Max(delta / navigator.Scale, delta), delta * 4);
				Rect source = navigator.OriginRectangle;
				Rect bounds = CalculateBounds(area.Points);

				// On each axis the copy moves by the gap toward the right (or bottom) if that
				// still fits, else toward the left (or top). Otherwise it goes flush against the
				// side with more free space, the right or bottom on a tie. With a 0..100
				// rectangle, bounds 2..98 and gap 5, neither shift fits, both gaps are 2, and the
				// offset is 100 - 98 = 2.
				double offsetX = bounds.Right + offsetDistance < source.Right ? offsetDistance :
					source.Left < bounds.Left - offsetDistance ? -offsetDistance :
					source.Right - bounds.Right < bounds.Left - source.Left ? source.Left - bounds.Left :
					source.Right - bounds.Right;

				double offsetY = bounds.Bottom + offsetDistance < source.Bottom ? offsetDistance :
					source.Top < bounds.Top - offsetDistance ? -offsetDistance :
					source.Bottom - bounds.Bottom < bounds.Top - source.Top ? source.Top - bounds.Top :
					source.Bottom - bounds.Bottom;

				Vector offset = new Vector(offsetX, offsetY);
				// The copy goes through AddArea, so a source with fewer than three points is not
				// duplicated.
				this.AddArea(area.Points.Select(o => o + offset));
			}
		}

		/// <summary>
		/// Duplicate the tool area.
		/// </summary>
		/// <param name="navigator">Navigator used to calculate an offset of a new area.</param>
		/// <param name="areaIndex">Index of area to duplicate.</param>
		public void DuplicateArea(MapViewNavigator navigator, int areaIndex)
		{
			if (0 <= areaIndex && areaIndex < m_Areas.Count)
			{
				this.DuplicateArea(navigator, m_Areas[areaIndex]);
			}
		}

		/// <summary>
		/// Builds the axis-aligned bounding box from running minima and maxima; the infinite seeds
		/// are replaced by the first point.
		/// </summary>
		private static Rect CalculateBounds(IEnumerable<Point> points)
		{
			double minX = double.PositiveInfinity;
			double minY = double.PositiveInfinity;
			double maxX = double.NegativeInfinity;
			double maxY = double.NegativeInfinity;
			foreach (Point point in points)
			{
				if (point.X < minX)
				{
					minX = point.X;
				}

				if (point.Y < minY)
				{
					minY = point.Y;
				}

				if (maxX < point.X)
				{
					maxX = point.X;
				}

				if (maxY < point.Y)
				{
					maxY = point.Y;
				}
			}

			Rect area = new Rect(new Point(minX, minY), new Point(maxX, maxY));
			return area;
		}

		/// <summary>
		/// Hit-tests the control-space position target against every vertex after converting each
		/// with GetTargetCoords, so tolerance is in pixels whatever the zoom. The selected area is
		/// tried first, so its vertices win where areas overlap. IndexOf returns -1 for a null or
		/// uncommitted selection, and then all areas are scanned in list order.
		/// </summary>
		private bool IsPointOver(MapViewNavigator navigator, Point target, double tolerance, out int areaIndex, out int pointIndex)
		{
			pointIndex = -1;
			areaIndex = -1;

			// Сначала делаем проверку попадания из точки по выделенной области
			int indexOfSelectedArea = m_Areas.IndexOf(m_SelectedArea!);
			if (indexOfSelectedArea != -1 && TryFindPointInArea(navigator, target, tolerance, m_SelectedArea!, out pointIndex))
			{
				areaIndex = indexOfSelectedArea;
			}
			else
			{
				// Затем проверяем остальные области
				for (int i = 0; i < m_Areas.Count; i++)
				{
					if (!ReferenceEquals(m_Areas[i], m_SelectedArea) && TryFindPointInArea(navigator, target, tolerance, m_Areas[i], out pointIndex))
					{
						areaIndex = i;
						break;
					}
				}
			}

			// Success is judged by pointIndex, which each failed TryFindPointInArea call resets to
			// -1.
			return pointIndex != -1;
		}

		private bool TryFindPointInArea(MapViewNavigator navigator, Point target, double tolerance, CuttingArea area, out int index)
		{
			index = -1;
			for (int i = 0; i < area.Points.Count; i++)
			{
				// The first vertex within tolerance is taken, not the nearest one.
				if ((navigator.GetTargetCoords(area.Points[i]) - target).Length <= tolerance)
				{
					index = i;
					break;
				}
			}

			return index != -1;
		}

		private bool IsSegmentOver(MapViewNavigator navigator, Point target, double tolerance, out int areaIndex, out int begin, out int end, out Point projection)
		{
			begin = -1;
			end = -1;
			areaIndex = -1;
			projection = default;
			ShapePoint o = new ShapePoint(target.X, target.Y);

			// Сначала делаем проверку попадания из точки по выделенной области
			int indexOfSelectedArea = m_Areas.IndexOf(m_SelectedArea!);
			if (indexOfSelectedArea != -1 && TryFindSegmentInArea(navigator, m_SelectedArea!, o, tolerance, out begin, out end, out projection))
			{
				areaIndex = indexOfSelectedArea;
			}
			else
			{
				// Затем проверяем остальные области
				for (int i = 0; i < m_Areas.Count; i++)
				{
					if (!ReferenceEquals(m_SelectedArea, m_Areas[i]) && TryFindSegmentInArea(navigator, m_Areas[i], o, tolerance, out begin, out end, out projection))
					{
						areaIndex = i;
						break;
					}
				}
			}

			return begin != -1 && end != -1;
		}

		private bool TryFindSegmentInArea(MapViewNavigator navigator, CuttingArea area, ShapePoint o, double tolerance, out int begin, out int end, out Point projection)
		{
			begin = -1;
			end = -1;
			projection = default;
			if (2 <= area.Points.Count)
			{
				Point p1, p2;
				ShapePoint? p;
				// j trails i, so the first edge checked is the closing edge from the last point to
				// the first; four points give the pairs (3,0), (0,1), (1,2), (2,3). end is the
				// index at which an inserted point lands between begin and end, which is why
				// callers use it as the insert position.
				for (int i = 0, j = area.Points.Count - 1; i < area.Points.Count; j = i, i++)
				{
					p1 = navigator.GetTargetCoords(area.Points[j]);
					p2 = navigator.GetTargetCoords(area.Points[i]);
					// The cursor counts as over an edge when the point GetProjection returns lies
					// within tolerance pixels of it; a null result skips that edge.
					p = new Segment(new ShapePoint(p1.X, p1.Y), new ShapePoint(p2.X, p2.Y)).GetProjection(o, true);
					if (p.HasValue && (o - p.Value).Length <= tolerance)
					{
						begin = j;
						end = i;
						projection = new Point(p.Value.X, p.Value.Y);
						break;
					}
				}
			}

			return begin != -1 && end != -1;
		}

		/// <summary>
		/// Collects every area whose points, taken as an Isoline in control coordinates, report
		/// Contains for the cursor. It then picks the area to act on and the one to switch to on a
		/// motionless click.
		/// </summary>
		private bool IsAreaOver(MapViewNavigator navigator, Point target, out int areaIndex, out int nextAreaIndex)
		{
			// Проверяем нажатие по области
			ShapePoint o = new ShapePoint(target.X, target.Y);
			List<int> list = new List<int>();

			areaIndex = -1;
			nextAreaIndex = -1;
			for (int i = 0; i < m_Areas.Count; i++)
			{
				// Areas with fewer than two points are never hit as a surface.
				if (2 <= m_Areas[i].Points.Count)
				{
					// Проверяем полигоны областей
					List<ShapePoint> points = new List<ShapePoint>();
					foreach (Point point in m_Areas[i].Points)
					{
						Point p = navigator.GetTargetCoords(point);
						points.Add(new ShapePoint(p.X, p.Y));
					}

					Isoline isoline = new Isoline(0, points, true);
					if (isoline.Contains(o, true))
					{
						list.Add(i);
					}
				}
			}

			int indexOfSelectedArea = m_Areas.IndexOf(m_SelectedArea!);
			int index = list.IndexOf(indexOfSelectedArea);

			// Выделенная позиция была обнаружена среди позиций под курсором
			if (0 <= index)
			{
				// When the selected area is under the cursor, it stays the target and the next hit
				// in list order, wrapping around, becomes the switch candidate. With hits [1, 3,
				// 4] and area 3 selected, the candidate is 4; with area 4 selected, it wraps to 1.
				areaIndex = indexOfSelectedArea;
				// Если есть ещё несколько позиций под курсором, переключаем выделение. Для этого считаем следующую позицию в списке
				if (1 < list.Count)
				{
					nextAreaIndex = list[index == list.Count - 1 ? 0 : index + 1];
				}
			}
			else if (0 < list.Count)
			{
				// Если выделенная позиция не обнаружена среди позиций под курсором, то выделяем первую из списка
				areaIndex = list[0];
				// Otherwise the lowest-index hit becomes the target, and the second hit, if any,
				// becomes the candidate.
				if (1 < list.Count)
				{
					nextAreaIndex = list[1];
				}
			}

			return areaIndex != -1;
		}

		// -----------------------------------------------------------------------------------------------------------------

		private void UpdateCuttingPoints()
		{
			// Does nothing without a layer. The preview is rebuilt from scratch each time and
			// assigned only when its shape or any point differs.
			if (m_CuttingLayer is not null)
			{
				ReadOnlyCollection<ReadOnlyCollection<Point>> nextPoints = this.GetVisualPoints();

				bool HasSamePoints(ReadOnlyCollection<ReadOnlyCollection<Point>>? current,
					ReadOnlyCollection<ReadOnlyCollection<Point>> next)
				{
					if (current is null || current.Count != next.Count)
					{
						return false;
					}

					for (int areaIndex = 0; areaIndex < current.Count; areaIndex++)
					{
						if (current[areaIndex].Count != next[areaIndex].Count)
						{
							return false;
						}

						for (int pointIndex = 0; pointIndex < current[areaIndex].Count; pointIndex++)
						{
							// Points closer than PREVIEW_POINT_TOLERANCE count as equal, so
							// floating-point noise alone triggers no assignment.
							if ((current[areaIndex][pointIndex] - next[areaIndex][pointIndex]).Length > PREVIEW_POINT_TOLERANCE)
							{
								return false;
							}
						}
					}

					return true;
				}

				if (!HasSamePoints(m_CuttingLayer.Areas, nextPoints))
				{
					m_CuttingLayer.Areas = nextPoints;
				}
			}
		}

		/// <summary>
		/// Tells the layer the preview index of the selected area and the area and point indices of
		/// the hovered or dragged context.
		/// </summary>
		private void SelectedAndHoveredCuttingIndex()
		{
			// selected
			int selectedArea = m_Areas.IndexOf(m_SelectedArea!);

			// Set selected area for drawing
			if (selectedArea == -1 && m_SelectedArea is not null)
			{
				// A drawing area is appended after all non-empty committed areas in
				// GetVisualPoints, so its preview index is the count of non-empty areas; committed
				// point counts 3, 0 and 4 give index 2.
				selectedArea = m_Areas.Count(a => 0 < a.Points.Count);
			}
			else if (selectedArea == -1 && m_TransformContext is not null && m_TransformContext.AreaIndex == -1)
			{
				// With no selection but an Add context for a new area, the single cursor point
				// that GetVisualPoints appends gets the same index.
				if (m_TransformContext.Type is TransformType.AddPoint or TransformType.AddRect)
				{
					selectedArea = m_Areas.Count(a => 0 < a.Points.Count);
				}
			}

			m_CuttingLayer?.SetSelectedAndHoveredCuttingIndex(selectedArea, m_TransformContext?.AreaIndex ?? -1,
				m_TransformContext?.PointIndex ?? -1);
		}

		/// <summary>
		/// Builds the preview as if the pending action were already applied. Empty areas are
		/// skipped, a moved area is offset, a dragged vertex is replaced, and an inserted vertex or
		/// rectangle corners are added. Any drawing area or lone cursor point is appended last.
		/// </summary>
		private ReadOnlyCollection<ReadOnlyCollection<Point>> GetVisualPoints()
		{
			List<ReadOnlyCollection<Point>> points = new List<ReadOnlyCollection<Point>>();
			List<Point> area;
			for (int i = 0; i < m_Areas.Count; i++)
			{
				if (m_Areas[i].Points.Count == 0)
				{
					continue;
				}

				area = new List<Point>();

				// Когда область перемещается, добавляем смещённые точки
				if (m_TransformContext is not null && m_TransformContext.Type == TransformType.MoveArea && m_TransformContext.AreaIndex == i &&
					m_TransformContext.Offset != default)
				{
					// The whole area is shown shifted by the distance the cursor has moved since
					// the context was created; a zero offset falls back to the stored points.
					Vector offset = m_TransformContext.Offset;
					area.AddRange(m_Areas[i].Points.Select(p => p + offset));
				}
				else
				{
					for (int j = 0; j < m_Areas[i].Points.Count; j++)
					{
						// Когда точка перемещается, добавляем точку перемещения
						if (m_TransformContext is not null &&
							m_TransformContext.Type == TransformType.MovePoint &&
							m_TransformContext.AreaIndex == i &&
							m_TransformContext.PointIndex == j)
						{
							// The dragged vertex is shown at the context's current position
							// instead of its stored one.
							area.Add(m_TransformContext.OriginPosition);
						}
						else
						{
							area.Add(m_Areas[i].Points[j]);
						}
					}

					// Добавляем точку в конкретное место области
					if (m_TransformContext is not null && m_TransformContext.AreaIndex == i)
					{
						switch (m_TransformContext.Type)
						{
							case TransformType.AddPoint:
								// For an edge insert, PointIndex is the edge's end index, so the
								// new vertex appears between the edge's two points.
								area.Insert(m_TransformContext.PointIndex, m_TransformContext.OriginPosition);
								break;

							case TransformType.AddRect:
								area.AddRange(this.CreateRectangleVertices(m_Areas[i].Points[0], m_TransformContext.OriginPosition));
								break;
						}
					}
				}

				points.Add(area.AsReadOnly());
			}

			// Рисуем область рисования
			if (m_SelectedArea is not null && !m_Areas.Contains(m_SelectedArea) && 0 < m_SelectedArea.Points.Count)
			{
				// The uncommitted drawing area is previewed after the committed ones. It shows the
				// pending vertex inserted or, for a rectangle, the three corners spanning its
				// first point and the cursor.
				area = new List<Point>();
				area.AddRange(m_SelectedArea.Points);

				if (m_TransformContext is not null && m_TransformContext.AreaIndex == -1)
				{
					// Добавляем точку в конкретное место области
					switch (m_TransformContext.Type)
					{
						case TransformType.AddPoint:
							area.Insert(m_TransformContext.PointIndex, m_TransformContext.OriginPosition);
							break;

						case TransformType.AddRect:
							area.AddRange(this.CreateRectangleVertices(m_SelectedArea.Points[0], m_TransformContext.OriginPosition));
							break;
					}
				}

				points.Add(area.AsReadOnly());
			}
			else if (m_SelectedArea is null && m_TransformContext is not null && m_TransformContext.AreaIndex == -1)
			{
				// Добавляем точку в начало
				if (m_TransformContext.Type is TransformType.AddPoint or TransformType.AddRect)
				{
					// With nothing drawn yet, the cursor alone is previewed as a one-point area,
					// showing where the first vertex will go before any click.
					points.Add(new List<Point>(1) { m_TransformContext.OriginPosition }.AsReadOnly());
				}
			}

			return points.AsReadOnly();
		}

		/// <summary>
		/// Given two opposite corners, returns the other three in an order that forms a closed ring
		/// after the first corner; (0,0) and (10,5) give (10,0), (10,5), (0,5).
		/// </summary>
		private IReadOnlyList<Point> CreateRectangleVertices(Point topLeft, Point bottomRight) => new List<Point>(3)
		{
			new Point(bottomRight.X, topLeft.Y),
			bottomRight,
			new Point(topLeft.X, bottomRight.Y)
		};

		// -----------------------------------------------------------------------------------------------------------------

		/// <inheritdoc/>
		public override DragCaptureRequest? GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
		{
			if (navigator is null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			DragCaptureRequest? request = null;
			TransformContext? transform = null;
			// Guides from the previous hover are dropped; only snapping done in this call is
			// drawn.
			m_AuxiliaryHorizontalLines.Clear();
			m_AuxiliaryVerticalLines.Clear();

			// Позиция курсора в исходных координатах, если она внутри рабочей области
			if (position.HasValue)
			{
				Rect area = navigator.OriginRectangle;
				Point coords = navigator.GetOriginCoords(position.Value);
				// Positions outside the navigator's origin rectangle report null to
				// OriginPositionChanged listeners, while hit-testing below still uses the raw
				// position.
				this.OriginPosition = area.Contains(coords) ? coords : null;
			}
			else
			{
				this.OriginPosition = null;
			}

			if (position.HasValue)
			{
				Point point = position.Value;
				switch (m_CuttingToolTypeCurrent)
				{
					// Hand mode tests in priority order: first a vertex to move, then an edge to
					// insert a vertex on, then an area interior to move.
					case CuttingToolType.Hand:
						{
							// Обнаружение точки
							if (this.IsPointOver(navigator, point, m_HitTolerance, out int areaIndex, out int pointIndex))
							{
								// The context starts at the vertex's stored origin coordinates, so
								// Offset stays zero until the drag moves it.
								transform = new TransformContext(TransformType.MovePoint, areaIndex, pointIndex, m_Areas[areaIndex].Points[pointIndex], point);
								request = this.CreateDragCaptureRequest(Cursors.Hand);
								m_HitTolerance = AUXILIARY_LINE_MAGNET * 1.5D;
							}
							else
							{
								// Обнаружение сегмента
								if (this.IsSegmentOver(navigator, point, m_HitTolerance, out int oldAreaIndex, out int begin, out int end, out Point projection))
								{
									// The insert position is the edge's end index. The start
									// position is the cursor's projection onto the edge, mapped
									// back to origin coordinates.
									transform = new TransformContext(TransformType.AddPoint, oldAreaIndex, end, navigator.GetOriginCoords(projection), point);
									request = this.CreateDragCaptureRequest(LorlaTo.Resources.Cursors.AppCursors.AppAddCursor);
									m_HitTolerance = AUXILIARY_LINE_MAGNET * 1.5D;
								}
								else
								{
									// Обнаружение области
									if (this.IsAreaOver(navigator, point, out oldAreaIndex, out int nextAreaIndex))
									{
										// A switch target is kept only when the hovered area is
										// already selected. The first click on an area selects it,
										// and later motionless clicks on overlapping areas cycle
										// through them in DragEnd.
										transform = new TransformContext(TransformType.MoveArea, oldAreaIndex, -1, navigator.GetOriginCoords(point), point,
											oldAreaIndex != m_Areas.IndexOf(m_SelectedArea!) ? -1 : nextAreaIndex);
										request = this.CreateDragCaptureRequest(Cursors.SizeAll);
										m_HitTolerance = AUXILIARY_LINE_MAGNET * 1.5D;
									}
									else
									{
										m_HitTolerance = AUXILIARY_LINE_MAGNET;
									}
								}
							}

							break;
						}

					// In Polyline mode a vertex hit still moves that vertex. Anywhere else the
					// next vertex is appended to the current selection, with AreaIndex -1 while
					// the drawing area is not yet in the list.
					case CuttingToolType.Polyline:
						{
							// Обнаружение точки
							if (this.IsPointOver(navigator, point, m_HitTolerance, out int areaIndex, out int pointIndex))
							{
								transform = new TransformContext(TransformType.MovePoint, areaIndex, pointIndex, m_Areas[areaIndex].Points[pointIndex], point);
								request = this.CreateDragCaptureRequest(Cursors.Hand);
								m_HitTolerance = AUXILIARY_LINE_MAGNET * 1.5D;
							}
							else
							{
								// Обнаружения области рисования
								areaIndex = m_Areas.IndexOf(m_SelectedArea!);
								// The insert index is the selection's point count, which appends
								// after its last vertex; it is 0 when nothing is selected.
								pointIndex = m_SelectedArea?.Points.Count ?? 0;
								// The cursor goes through GetInOriginBounds in origin coordinates,
								// then is snapped and, with Shift, aligned to its neighbours in
								// the drawing area.
								Point currentPoint = this.AdjustPolygonPointDuringDrag(
									navigator.GetInOriginBounds(navigator.GetOriginCoords(point)),
									pointIndex, m_SelectedArea, true);
								// An AddPoint context is built on every hover that misses a
								// vertex, so in this mode any other press adds a point.
								transform = new TransformContext(TransformType.AddPoint, areaIndex, pointIndex, currentPoint, point);
								request = this.CreateDragCaptureRequest(Cursors.Arrow);
								m_HitTolerance = AUXILIARY_LINE_MAGNET;
							}

							break;
						}

					case CuttingToolType.Rect:
						{
							// Обнаружение точки
							if (this.IsPointOver(navigator, point, m_HitTolerance, out int areaIndex, out int pointIndex))
							{
								transform = new TransformContext(TransformType.MovePoint, areaIndex, pointIndex, m_Areas[areaIndex].Points[pointIndex], point);
								request = this.CreateDragCaptureRequest(Cursors.Hand);
								m_HitTolerance = AUXILIARY_LINE_MAGNET * 1.5D;
							}
							else
							{
								// Обнаружения области рисования
								areaIndex = m_Areas.IndexOf(m_SelectedArea!);
								pointIndex = m_SelectedArea?.Points.Count ?? 0;
								// Rectangle corners are snapped against other areas only: no
								// element is passed and straight-angle alignment is off.
								Point currentPoint = this.AdjustPolygonPointDuringDrag(
									navigator.GetInOriginBounds(navigator.GetOriginCoords(point)),
									pointIndex, null, false);
								transform = new TransformContext(TransformType.AddRect, areaIndex, pointIndex, currentPoint, point);
								request = this.CreateDragCaptureRequest(Cursors.Arrow);
								m_HitTolerance = AUXILIARY_LINE_MAGNET;
							}

							break;
						}
				}
			}

			// A fresh context is built on every call that finds something, so this block runs
			// whenever a context exists before or after the call. It pushes hover indices and the
			// preview, and signals a possible change of IsOperationInProgress.
			if (!ReferenceEquals(m_TransformContext, transform))
			{
				m_TransformContext = transform;
				this.SelectedAndHoveredCuttingIndex();
				this.UpdateCuttingPoints();
				this.OnIsOperationInProgressChanged(EventArgs.Empty);
			}

			return request;
		}

		/// <inheritdoc/>
		protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request is null)
			{
				throw new ParameterException(nameof(request), request);
			}

			if (navigator is null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			// Without a context the drag starts silently; DragContinue then does nothing and the
			// drag flag stays false.
			if (m_TransformContext is not null)
			{
				// Zoom is blocked for the length of the drag and released in DragEnd.
				this.IsBlockingZoom = true;
				// In Hand mode, pressing on a different area selects it before the drag starts, so
				// the move or edit applies to the area under the cursor.
				if (m_CuttingToolTypeCurrent == CuttingToolType.Hand && m_TransformContext.AreaIndex != m_Areas.IndexOf(m_SelectedArea!))
				{
					this.SelectedArea = m_TransformContext.AreaIndex == -1 ? null : m_Areas[m_TransformContext.AreaIndex];
				}

				m_IsDragInProgress = true;
				this.OnIsOperationInProgressChanged(EventArgs.Empty);
			}
		}

		/// <inheritdoc/>
		protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
		{
			if (request is null)
			{
				throw new ParameterException(nameof(request), request);
			}

			if (navigator is null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			if (m_TransformContext is not null)
			{
				m_AuxiliaryVerticalLines.Clear();
				m_AuxiliaryHorizontalLines.Clear();
				// The control-space cursor accumulates the drag deltas and is mapped back to
				// origin coordinates through GetInOriginBounds; Offset is derived from that.
				m_TransformContext.TargetPosition += offset;
				m_TransformContext.OriginPosition = navigator.GetInOriginBounds(navigator.GetOriginCoords(m_TransformContext.TargetPosition));

				// Snapping and clamping apply only to MovePoint and MoveArea contexts on a
				// committed area; other contexts just follow the cursor.
				if (0 <= m_TransformContext.AreaIndex && m_TransformContext.AreaIndex < m_Areas.Count)
				{
					Rect workarea = navigator.OriginRectangle;
					offset = m_TransformContext.Offset;
					CuttingArea element = m_Areas[m_TransformContext.AreaIndex];
					switch (m_TransformContext.Type)
					{
						case TransformType.MovePoint:
							{
								// Прицелы магнита
								if (0 <= m_TransformContext.PointIndex && m_TransformContext.PointIndex < element.Points.Count)
								{
									// Vertex drags snap against the area's other vertices and then
									// other areas, and honour Shift alignment with the vertex's
									// neighbours.
									m_TransformContext.OriginPosition = this.AdjustPolygonPointDuringDrag(m_TransformContext.OriginPosition,
										m_TransformContext.PointIndex, element, true);
								}
							}

							break;

						case TransformType.MoveArea:
							{
								workarea = navigator.OriginRectangle;
								offset = m_TransformContext.Offset;
								IEnumerable<Point> translated = element.Points.Select(p => p + offset);
								Rect bounds = CalculateBounds(translated);
								// If the moved area would leave the work area, the cursor position
								// is pushed back by exactly the overshoot, so the bounding box
								// touches the edge; no snapping is done on that step.
								if (bounds.Left < workarea.Left || workarea.Right < bounds.Right ||
									bounds.Top < workarea.Top || workarea.Bottom < bounds.Bottom)
								{
									// Example per axis with a 0..100 work area: bounds -5..15 give
									// posX 0 and a shift of +5, while bounds 90..110 give posX 100
									// - 110 + 90 = 80 and a shift of -10.
									double posX = bounds.Left < workarea.Left ? workarea.Left :
										workarea.Right < bounds.Right ? workarea.Right - bounds.Right + bounds.Left :
										bounds.Left;

									double posY = bounds.Top < workarea.Top ? workarea.Top :
										workarea.Bottom < bounds.Bottom ? workarea.Bottom - bounds.Bottom + bounds.Top :
										bounds.Top;

									m_TransformContext.OriginPosition += new Vector(posX - bounds.Left, posY - bounds.Top);
								}
								else
								{
									// Прицелы магнита
									if (FindAuxiliaryLinesForPoints(translated, element, workarea, out Vector additionalOffset))
									{
										// Inside the work area, the translated points may be
										// pulled onto other areas' X or Y values. The snap is
										// added to the cursor position, so Offset includes it.
										m_TransformContext.OriginPosition += additionalOffset;
									}
								}
							}

							break;
					}
				}

				// The preview is refreshed after every move; nothing is committed until DragEnd.
				this.UpdateCuttingPoints();
			}
		}

		/// <inheritdoc/>
		protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request is null)
			{
				throw new ParameterException(nameof(request), request);
			}

			if (navigator is null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			// Zoom is released even when no context exists.
			this.IsBlockingZoom = false;
			if (m_TransformContext is not null)
			{
				CuttingArea area;
				switch (m_TransformContext.Type)
				{
					case TransformType.AddPoint:
						// In Polyline drawing, the first click creates a one-point drawing area
						// held only as the selection. The second click adds a point directly, and
						// the third adds a point and commits the area to m_Areas through the
						// history. An area therefore always has at least three points when it is
						// committed.
						if (m_TransformContext.AreaIndex == -1)
						{
							if (m_SelectedArea is null)
							{
								this.SelectedArea = new CuttingArea(m_TransformContext.OriginPosition);
								this.UpdateCuttingPoints();
							}
							else if (m_SelectedArea.Points.Count < 2)
							{
								m_SelectedArea.Points.Insert(m_TransformContext.PointIndex, m_TransformContext.OriginPosition);
								this.SelectedAndHoveredCuttingIndex();
								this.UpdateCuttingPoints();
							}
							else
							{
								m_SelectedArea.Points.Insert(m_TransformContext.PointIndex, m_TransformContext.OriginPosition);
								// Once committed, the area stays selected. Later clicks in
								// Polyline mode get its real index and add vertices to it as
								// history steps.
								m_History.Do(new ListUndoRedoElement<CuttingArea>(m_Areas, false, true, m_Areas.Count, m_SelectedArea));
							}
						}
						else
						{
							// Inserting on an existing area's edge, or appending to a committed
							// polyline, is one history step.
							m_History.Do(new ListUndoRedoElement<Point>(m_Areas[m_TransformContext.AreaIndex].Points, false, true, m_TransformContext.PointIndex,
								m_TransformContext.OriginPosition));
						}

						break;

					case TransformType.AddRect:
						if (m_TransformContext.AreaIndex == -1)
						{
							if (m_SelectedArea is null)
							{
								// A rectangle needs two clicks. The first stores one corner as the
								// drawing area. The second builds four points (that corner, then
								// the three from CreateRectangleVertices), clears the selection
								// and commits the area.
								this.SelectedArea = new CuttingArea(m_TransformContext.OriginPosition);
								this.UpdateCuttingPoints();
							}
							else
							{
								List<Point> points = new List<Point>(5) { m_SelectedArea.Points[0] };
								points.AddRange(this.CreateRectangleVertices(m_SelectedArea.Points[0], m_TransformContext.OriginPosition));
								area = new CuttingArea(points);
								this.SelectedArea = null;
								m_History.Do(new ListUndoRedoElement<CuttingArea>(m_Areas, false, true, m_Areas.Count, area));
							}
						}

						break;

					case TransformType.MovePoint:
						// A vertex dropped where it started records nothing.
						if (m_Areas[m_TransformContext.AreaIndex].Points[m_TransformContext.PointIndex] != m_TransformContext.OriginPosition)
						{
							m_History.Do(new ListUndoRedoElement<Point>(m_Areas[m_TransformContext.AreaIndex].Points, true, true, m_TransformContext.PointIndex,
								m_TransformContext.OriginPosition));
						}

						break;

					case TransformType.MoveArea:
						// A moved area replaces all its points with translated copies in one
						// history element. A click without movement instead switches the selection
						// to the overlapping area chosen during hover.
						if (m_TransformContext.Offset != default)
						{
							area = m_Areas[m_TransformContext.AreaIndex];
							m_History.Do(new ListRangeUndoRedoElement<Point>(area.Points, 0, area.Points.Count, area.Points.Select(p => p + m_TransformContext.Offset)));
						}
						else if (0 <= m_TransformContext.NextAreaIndex && m_TransformContext.NextAreaIndex < m_Areas.Count)
						{
							this.SelectedArea = m_Areas[m_TransformContext.NextAreaIndex];
						}

						break;
				}
			}

			// The drag flag is cleared unconditionally; m_TransformContext is left as is until the
			// next hover call rebuilds it.
			m_IsDragInProgress = false;
			this.OnIsOperationInProgressChanged(EventArgs.Empty);
		}

		// -----------------------------------------------------------------------------------------------------------------

		/// <inheritdoc/>
		public override bool DoMouseRightButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
		{
			if (navigator is null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			bool isConsumed = false;
			// Double clicks and clicks outside the origin rectangle are not consumed.
			if (!isDoubleClick)
			{
				// Позиция курсора в исходных координатах
				Rect area = navigator.OriginRectangle;
				Point coords = navigator.GetOriginCoords(position);
				if (area.Contains(coords))
				{
					switch (m_CuttingToolTypeCurrent)
					{
						// Hand mode selects the area owning the hit vertex or interior, redraws,
						// and raises PosRightRequested with whichever indices apply. A click on
						// empty space raises it with both indices -1.
						case CuttingToolType.Hand:
							{
								// Обнаружение точки
								if (this.IsPointOver(navigator, position, m_HitTolerance, out int areaIndex, out int pointIndex))
								{
									this.SelectedArea = m_Areas[areaIndex];
									this.RaiseInvalidatedEvent();
									this.RaisePosRightRequestedEvent(coords, position, areaIndex, pointIndex);
									isConsumed = true;
								}
								else
								{
									// Проверяем, попали ли метку по какой либо области
									if (this.IsAreaOver(navigator, position, out areaIndex, out _))
									{
										this.SelectedArea = m_Areas[areaIndex];
										this.RaiseInvalidatedEvent();
										this.RaisePosRightRequestedEvent(coords, position, areaIndex);
										isConsumed = true;
									}
									else
									{
										this.RaisePosRightRequestedEvent(coords, position);
										isConsumed = true;
									}
								}

								break;
							}

						// In drawing modes a right click first cancels: an uncommitted drawing
						// area is discarded from the preview, and a committed selection is
						// released. Only with nothing selected does it raise PosRightRequested;
						// either way the click is consumed.
						case CuttingToolType.Polyline:
						case CuttingToolType.Rect:
							{
								// При обрисовке области по курсору, сбрасываем действие
								if (m_SelectedArea is not null)
								{
									// Clear selection
									if (!m_Areas.Contains(m_SelectedArea))
									{
										this.SelectedArea = null;
										this.UpdateCuttingPoints();
									}
									else
									{
										this.SelectedArea = null;
										this.RaiseInvalidatedEvent();
									}
								}
								else
								{
									this.RaisePosRightRequestedEvent(coords, position);
								}

								isConsumed = true;

								break;
							}
					}
				}
			}

			return isConsumed;
		}

		/// <inheritdoc/>
		public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			if (renderer is null)
			{
				throw new ParameterException(nameof(renderer), renderer);
			}

			if (navigator is null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			// Базовая отрисовка
			base.Render(renderer, navigator);

			// Отображаем присоединённый элемент
			m_TargetElement?.Render(renderer, navigator);

			// Отображение выделенных вспомогательных линий
			this.RenderAuxilaryLines(renderer, navigator);
		}

		// -----------------------------------------------------------------------------------------------------------------

		/// <summary>
		/// Отображение выделенных вспомогательных линий.
		/// </summary>
		/// <param name="renderer">Рендерер.</param>
		/// <param name="navigator">Навигатор.</param>
		private void RenderAuxilaryLines(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			// Перемещение линий по пиксельной сетке
			DpiScale dpiScale = renderer.DpiScale;
			// The horizontal and vertical DPI scales are averaged. A near-zero or NaN value falls
			// back to 1, so the divisions below stay finite.
			double dpi = (dpiScale.DpiScaleX + dpiScale.DpiScaleY) / 2;
			Rect bounds = renderer.GetRenderBounds(navigator);
			if (dpi < 0.001 || double.IsNaN(dpi))
			{
				dpi = 1;
			}

			double offset = 1 / dpi;
			foreach (double offsetY in m_AuxiliaryHorizontalLines)
			{
				GuidelineSet guidelineSet = new GuidelineSet();
				// Origin Y is mapped to control space as navigator.Y + value * Scale, then rounded
				// to a whole device pixel; at DPI scale 1.5, a mapped value of 10.2 becomes
				// round(15.3) / 1.5 = 10.
				double y = Math.Round((navigator.Y + (offsetY * navigator.Scale)) * dpi) / dpi;
				// The guideline sits half a device pixel past the rounded line, so WPF aligns the
				// pen to pixel boundaries.
				guidelineSet.GuidelinesY.Add(y + (offset / 2));
				renderer.Context.PushGuidelineSet(guidelineSet);
				// Each guide spans the full render bounds, and its guideline set is popped right
				// after, so the set affects only this line.
				renderer.Context.DrawLine(s_AuxiliaryLinePen, new Point(bounds.Left, y), new Point(bounds.Right, y));
				renderer.Context.Pop();
			}

			foreach (double offsetX in m_AuxiliaryVerticalLines)
			{
				GuidelineSet guidelineSet = new GuidelineSet();
				// Vertical guides use the same mapping and pixel rounding on X.
				double x = Math.Round((navigator.X + (offsetX * navigator.Scale)) * dpi) / dpi;
				guidelineSet.GuidelinesX.Add(x + (offset / 2));
				renderer.Context.PushGuidelineSet(guidelineSet);
				renderer.Context.DrawLine(s_AuxiliaryLinePen, new Point(x, bounds.Top), new Point(x, bounds.Bottom));
				renderer.Context.Pop();
			}
		}

		/// <summary>
		/// Ищет вспомогательные линии для перемещаемых точек области и вычисляет дополнительное смещение, не выходящее за рабочую область.
		/// </summary>
		/// <param name="points">Список точек.</param>
		/// <param name="element">Перемещаемая область.</param>
		/// <param name="cs">Рабочая область.</param>
		/// <param name="additionalOffset">Дополнительное смещение.</param>
		/// <returns>true - прицел был найден.</returns>
		private bool FindAuxiliaryLinesForPoints(IEnumerable<Point> points, CuttingArea element, Rect cs,
			out Vector additionalOffset)
		{
			// Each axis snaps at most once. The first other-area point whose X (or Y) lies within
			// the magnet distance of a translated point, including any snap already found, is
			// accepted only if the whole shifted bounding box stays inside cs.
			additionalOffset = default;

			bool isFinedHorizontal = false;
			bool isFinedVertical = false;
			foreach (CuttingArea cutting in m_Areas)
			{
				if (!ReferenceEquals(cutting, element))
				{
					foreach (Point point in points)
					{
						foreach (Point cuttingPoint in cutting.Points)
						{
							Point pointAll = point + additionalOffset;
							bool accordance;
							Rect bounds;
							if (!isFinedHorizontal && Math.Abs(pointAll.X - cuttingPoint.X) <= AUXILIARY_LINE_MAGNET)
							{
								accordance = true;
								bounds = CalculateBounds(points);
								// The bounds test applies the candidate X shift together with the
								// Y shift already chosen, so the combined offset is checked.
								bounds.Offset(new Vector(cuttingPoint.X - pointAll.X, additionalOffset.Y));
								if (!cs.Contains(bounds))
								{
									accordance = false;
								}

								if (accordance)
								{
									// The guide is recorded at the matched point's X, in origin
									// coordinates.
									m_AuxiliaryVerticalLines.Add(cuttingPoint.X);
									additionalOffset.X = cuttingPoint.X - pointAll.X;
									isFinedHorizontal = true;
								}
							}

							if (!isFinedVertical && Math.Abs(pointAll.Y - cuttingPoint.Y) <= AUXILIARY_LINE_MAGNET)
							{
								accordance = true;
								bounds = CalculateBounds(points);
								bounds.Offset(new Vector(additionalOffset.X, cuttingPoint.Y - pointAll.Y));
								if (!cs.Contains(bounds))
								{
									accordance = false;
								}

								if (accordance)
								{
									m_AuxiliaryHorizontalLines.Add(cuttingPoint.Y);
									additionalOffset.Y = cuttingPoint.Y - pointAll.Y;
									isFinedVertical = true;
								}
							}

							// The three nested loops stop as soon as both axes are fixed.
							if (isFinedHorizontal & isFinedVertical)
							{
								break;
							}
						}

						if (isFinedHorizontal & isFinedVertical)
						{
							break;
						}
					}

					if (isFinedHorizontal & isFinedVertical)
					{
						break;
					}
				}
			}

			// An exact alignment records a guide but leaves the offset zero, so the method then
			// returns false and the caller adds nothing.
			return additionalOffset != default;
		}

		/// <summary>
		/// Используем магнит при изменении геометрии точкой. Обработка магнита при перемещении области не относится к этому методу.
		/// </summary>
		/// <param name="point">Текущая точка.</param>
		/// <param name="index">Индекс редактируемой точки.</param>
		/// <param name="element">Редактируемая область.</param>
		/// <param name="shouldAlignToStraightAngle">Выравнивание по горизонтали и вертикали между соседними точками.</param>
		/// <returns>Обработанная точка.</returns>
		private Point AdjustPolygonPointDuringDrag(Point point, int index, CuttingArea? element, bool shouldAlignToStraightAngle)
		{
			Point previousPoint;
			Point nextPoint;
			Point magneticPoint;

			// Для исключения выбора своей же точки из списка
			Point? oldPoint = default(Point?);

			// Точка, которая зафиксирована для перетаскивания по горизонтали или по вертикали
			Point? pointStraight = default(Point?);

			// Следующая точка
			Point? nextElement = default(Point?);
			// Neighbours come from the edited area. With two points there is one neighbour: the
			// other point, or the first point when appending at index 2. With more points there
			// are two, the previous and next vertex with wrap-around; for five points, index 0
			// gives 4 and 1, and index 4 gives 3 and 0. Appending at index Count selects the last
			// and the first vertex.
			if (element is not null)
			{
				if (element.Points.Count == 2)
				{
					nextElement = element.Points[index == 0 ? 1 : 0];
				}
				else if (2 < element.Points.Count)
				{
					nextElement = element.Points[(index == 0 ? element.Points.Count : index) - 1];
					pointStraight = element.Points[element.Points.Count - 1 <= index ? 0 : index + 1];
				}
			}

			// With Shift held and alignment requested, a point with one neighbour is replaced by
			// MathShape.EndPointStraightLine relative to that neighbour. With two neighbours, both
			// candidates are computed and the one with the smaller MathShape.LengthLine from the
			// raw point wins; the chosen neighbour is passed on to snapping.
			if (shouldAlignToStraightAngle && m_PressedModifierKeys.Contains(ModifierKeys.Shift))
			{
				if (nextElement.HasValue && !pointStraight.HasValue)
				{
					// Если есть только две точки, то одна точка на горизонтали или вертикали, вторая тащится за ней.
					point = MathShape.EndPointStraightLine(nextElement.Value, point);

					// Заполняем исключённую точку
					oldPoint = nextElement;
				}
				else if (nextElement.HasValue && pointStraight.HasValue)
				{
					// Определим какая точка ближе (начало или конец)
					previousPoint = MathShape.EndPointStraightLine(nextElement.Value, point);

					// Определим какая точка ближе (начало или конец)
					nextPoint = MathShape.EndPointStraightLine(pointStraight.Value, point);
					if (MathShape.LengthLine(point, previousPoint) < MathShape.LengthLine(point, nextPoint))
					{
						// Ближе к началу
						point = previousPoint;

						// Заполняем исключённую точку
						oldPoint = nextElement;
					}
					else
					{
						// Ближе к концу
						point = nextPoint;

						// Заполняем исключённую точку
						oldPoint = pointStraight;
					}
				}
			}

			// Вычисляем магнитную точку
			if (nextElement != point && pointStraight != point)
			{
				// Snapping is skipped when the point coincides with a neighbour; otherwise the
				// point is pulled onto nearby X and Y values of other points.
				magneticPoint = this.FindAuxiliaryLinesForOnePoint(point, element, index, oldPoint);
			}
			else
			{
				magneticPoint = point;
			}

			return magneticPoint;
		}

		/// <summary>
		/// Ищет вспомогательные линии для указанной точки и притягивает её к ним.
		/// </summary>
		/// <param name="point">Проверяемая точка.</param>
		/// <param name="element">Редактироуемый элемент.</param>
		/// <param name="index">Индекс редактируемой точки.</param>
		/// <param name="pointStraight">Следующая точка, относительно пересечения которой, нужно пересчитывать прицелы для горизонтального и вертикального магнита. Выставляется при перетаскивании линий в горизонтали и вертикали.</param>
		/// <returns>Обработанная точка.</returns>
		private Point FindAuxiliaryLinesForOnePoint(Point point, CuttingArea? element = default, int index = -1, Point? pointStraight = default)
		{
			// isVertical and isHorizontal carry across calls, so each axis snaps to at most one
			// value. The area's own other vertices are tried first, then other areas in list
			// order.
			bool isVertical = false;
			bool isHorizontal = false;

			// Перебираем текущие точки измеряемого элемента, кроме укаазанной
			if (element is not null &&
				index != -1 &&
				this.FindAuciliaryLinesForOnePointFromPoints(ref point, ref isVertical, ref isHorizontal, pointStraight,
					element.Points.Where((p, i) => i != index).ToList()))
			{
				// If the area's own vertices already fixed both axes, other areas are not
				// consulted.
				return point;
			}

			foreach (CuttingArea area in m_Areas)
			{
				if (!ReferenceEquals(area, element) && this.FindAuciliaryLinesForOnePointFromPoints(ref point, ref isVertical, ref isHorizontal,
					pointStraight, area.Points))
				{
					break;
				}
			}

			return point;
		}

		/// <summary>
		/// Ищет вспомогательные линии для указанной точки среди коллекции точек и притягивает её к ним.
		/// </summary>
		/// <param name="point">Проверяемая точка.</param>
		/// <param name="isVertical">Искать ось Y.</param>
		/// <param name="isHorizontal">Искать ось X.</param>
		/// <param name="pointStraight">Следующая точка, относительно пересечения которой, нужно пересчитывать прицелы для горизонтального и вертикального магнита. Выставляется при перетаскивании линий в горизонтали и вертикали.</param>
		/// <param name="points">Список точек.</param>
		/// <returns>true - найдены обе линии.</returns>
		public bool FindAuciliaryLinesForOnePointFromPoints(ref Point point, ref bool isVertical, ref bool isHorizontal,
			Point? pointStraight, IList<Point> points)
		{
			foreach (Point p in points)
			{
				if (!isVertical && Math.Abs(point.X - p.X) <= AUXILIARY_LINE_MAGNET)
				{
					// Without a fixed neighbour, or when X already matches to three decimals, the
					// point's X is simply replaced by the matched X.
					if (!pointStraight.HasValue || Math.Round(point.X, 3) == Math.Round(p.X, 3))
					{
						m_AuxiliaryVerticalLines.Add(p.X);
						point.X = p.X;
						isVertical = true;
					}
					else
					{
						// Пересечение линии от зафиксированной точки с вертикальной линией X.
						Point horizontalPoint = MathShape.IntersectionTwoLine(pointStraight.Value, point,
							new Point(p.X, 0), new Point(p.X, 1));
						// With a Shift-fixed neighbour, the point is instead replaced by
						// MathShape.IntersectionTwoLine of the line through that neighbour and the
						// point with the vertical line x = p.X. This is accepted only if no
						// horizontal guide exists yet or the result's Y matches the first recorded
						// horizontal guide to three decimals.
						if (m_AuxiliaryHorizontalLines.Count == 0 ||
							Math.Round(horizontalPoint.Y, 3) == Math.Round(m_AuxiliaryHorizontalLines.First(), 3))
						{
							m_AuxiliaryVerticalLines.Add(horizontalPoint.X);
							point = horizontalPoint;
							isVertical = true;
						}
					}
				}

				if (!isHorizontal && Math.Abs(point.Y - p.Y) <= AUXILIARY_LINE_MAGNET)
				{
					// The Y axis follows the same rules, using the horizontal line y = p.Y and the
					// first vertical guide.
					if (!pointStraight.HasValue || Math.Round(point.Y, 3) == Math.Round(p.Y, 3))
					{
						m_AuxiliaryHorizontalLines.Add(p.Y);
						point.Y = p.Y;
						isHorizontal = true;
					}
					else
					{
						// Пересечение линии от зафиксированной точки с горизонтальной линией Y.
						Point verticalPoint = MathShape.IntersectionTwoLine(pointStraight.Value, point,
							new Point(0, p.Y), new Point(1, p.Y));
						if (m_AuxiliaryVerticalLines.Count == 0 ||
							Math.Round(verticalPoint.X, 3) == Math.Round(m_AuxiliaryVerticalLines.First(), 3))
						{
							m_AuxiliaryHorizontalLines.Add(verticalPoint.Y);
							point = verticalPoint;
							isHorizontal = true;
						}
					}
				}

				if (isVertical & isHorizontal)
				{
					break;
				}
			}

			// Returns true only when both axes snapped, which lets callers stop searching.
			return isVertical & isHorizontal;
		}

		/// <summary>
		/// Вызывает событие <see cref="PosRightRequested"/>.
		/// </summary>
		/// <param name="origin">Координаты курсора в исходных координатах.</param>
		/// <param name="target">Координаты курсора в экранных координатах.</param>
		/// <param name="areaIndex">Индекс области.</param>
		/// <param name="pointIndex">Индекс точки.</param>
		protected void RaisePosRightRequestedEvent(Point origin, Point target, int areaIndex = -1, int pointIndex = -1)
		{
			// The default -1 indices mean that no area or point was hit.
			RequestPosEventArgs args = new RequestPosEventArgs(origin, target, areaIndex, pointIndex);
			this.OnPosRightRequested(args);
		}

		/// <summary>
		/// Вызывает событие <see cref="IsOperationInProgressChanged"/>.
		/// </summary>
		/// <param name="args">Аргументы для события.</param>
		private void OnIsOperationInProgressChanged(EventArgs args) => this.IsOperationInProgressChanged?.Invoke(this, args);

		/// <summary>
		/// Вызывает событие <see cref="PosRightRequested"/>.
		/// </summary>
		/// <param name="args">The arguments of this event.</param>
		protected virtual void OnPosRightRequested(RequestPosEventArgs args)
		{
			if (args is null)
			{
				throw new ParameterException(nameof(args), args);
			}

			this.PosRightRequested?.Invoke(this, args);
		}

		// -----------------------------------------------------------------------------------------------------------------
		#region Обработчики событий

		private void Areas_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs args)
		{
			// Removed areas lose the point handler, and the selection is cleared if it was one of
			// them, so no removed area stays selected.
			if (args.OldItems is not null)
			{
				foreach (CuttingArea oldArea in args.OldItems)
				{
					oldArea.Points.CollectionChanged -= this.Points_CollectionChanged;
					if (ReferenceEquals(oldArea, m_SelectedArea))
					{
						this.SelectedArea = null;
					}
				}
			}

			if (args.NewItems is not null)
			{
				foreach (CuttingArea newArea in args.NewItems)
				{
					// New areas get the point handler, so their later point edits refresh the
					// preview.
					newArea.Points.CollectionChanged += this.Points_CollectionChanged;
				}
			}

			// The preview is rebuilt after any change to the list.
			this.UpdateCuttingPoints();
		}

		private void Points_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs args)
		{
			// When a point collection shrinks under an active context, its index is pulled back to
			// the new count: insert index 5 on three points becomes 3, and moved vertex 4 on four
			// points becomes 3. The count is that of whichever area raised the event. The rebuilt
			// context uses the constructor that sets AreaIndex and NextAreaIndex to -1 and
			// restarts Offset at the current origin position.
			if (sender is IEnumerable<Point> collection && m_TransformContext is not null)
			{
				int count = collection.Count();
				switch (m_TransformContext.Type)
				{
					case TransformType.AddPoint when count < m_TransformContext.PointIndex:
						m_TransformContext = new TransformContext(m_TransformContext.Type, count, m_TransformContext.OriginPosition,
							m_TransformContext.TargetPosition);
						break;

					case TransformType.MovePoint when count - 1 < m_TransformContext.PointIndex:
						m_TransformContext = new TransformContext(m_TransformContext.Type, count - 1, m_TransformContext.OriginPosition,
							m_TransformContext.TargetPosition);
						break;
				}
			}

			this.SelectedAndHoveredCuttingIndex();
			this.UpdateCuttingPoints();
		}

		private void TargetElement_PropertyChanged(object? sender, NotifyingPropertyChangedEventArgs args)
		{
			// Only a change of VisualizationElement on a MapViewCommonElement refreshes the hover
			// indices and the preview.
			if (sender is MapViewCommonElement && args.PropertyName == nameof(this.TargetElement.VisualizationElement))
			{
				this.SelectedAndHoveredCuttingIndex();
				this.UpdateCuttingPoints();
			}
		}

		/// <summary>
		/// Invalidations of the target element or of the layer are forwarded as this tool's own
		/// invalidation.
		/// </summary>
		private void TargetElement_Invalidated(object? sender, EventArgs args) => this.RaiseInvalidatedEvent();

		#endregion
		// -----------------------------------------------------------------------------------------------------------------
	}
}
