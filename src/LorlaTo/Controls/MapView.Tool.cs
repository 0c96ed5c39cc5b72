/*
 * Base class for interactive map tools. Its virtual handlers only check their arguments and report
 * input as not handled, and derived tools override activation, clicks, keys, drag steps and
 * Render. A drag runs through the nested DragCaptureRequest: a tool creates one with
 * CreateDragCaptureRequest, and the caller drives the request's DragBegin, DragContinue and
 * DragEnd. The request moves from Created to Used to Completed, sets the tool's IsDrag and
 * forwards each step to the tool's protected drag methods. RenderOnBitmap draws the map and the
 * tool's Render output into an offscreen bitmap, and RaiseInvalidatedEvent raises Invalidated
 * through OnInvalidated.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BaseFramework.Exceptions;
using LorlaTo.Core;

namespace LorlaTo.Controls
{
	public abstract class MapViewTool
	{
		/// <summary>
		/// Set only by DragCaptureRequest: true from its DragBegin until its DragEnd.
		/// </summary>
		private bool m_IsDrag;
		private bool m_IsBlockingZoom;

		public event EventHandler Invalidated;

		public bool IsDrag
		{
			get => m_IsDrag;
			private set => m_IsDrag = value;
		}

		public bool IsBlockingZoom
		{
			get => m_IsBlockingZoom;
			internal set => m_IsBlockingZoom = value;
		}

		internal virtual bool IsPointerUpdateRequiredDuringZoom => false;

		protected MapViewTool()
		{
			m_IsDrag = false;
			m_IsBlockingZoom = false;
		}

		/// <summary>
		/// The base only rejects a null control; an override gets the same check by calling it.
		/// </summary>
		public virtual void Activate(MapView control)
		{
			if (control == null)
			{
				throw new ParameterException(nameof(control), control);
			}
		}

		public virtual void Deactivate(MapView control)
		{
			if (control == null)
			{
				throw new ParameterException(nameof(control), control);
			}
		}

		/// <summary>
		/// The base returns no request for any position. The position is nullable, so an override
		/// has to handle the case where there is no pointer position.
		/// </summary>
		public virtual DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
		{
			if (navigator == null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			return null;
		}

		/// <summary>
		/// The request keeps this tool as its parent, so its drag steps call back into this
		/// instance; the context object is handed back unchanged through its Context property.
		/// </summary>
		protected DragCaptureRequest CreateDragCaptureRequest(Cursor cursor, object context = null)
		{
			if (cursor == null)
			{
				throw new ParameterException(nameof(cursor), cursor);
			}

			return new DragCaptureRequest(this, cursor, context);
		}

		protected virtual void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request == null)
			{
				throw new ParameterException(nameof(request), request);
			}

			if (navigator == null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}
		}

		protected virtual void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
		{
			if (request == null)
			{
				throw new ParameterException(nameof(request), request);
			}

			if (navigator == null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}
		}

		protected virtual void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request == null)
			{
				throw new ParameterException(nameof(request), request);
			}

			if (navigator == null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}
		}

		/// <summary>
		/// In the base, the click and key handlers only validate and return false. The key handlers
		/// also throw for a Key value that is not a named member of the enum, such as an integer
		/// cast to Key.
		/// </summary>
		public virtual bool DoMouseLeftButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
		{
			if (navigator == null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			return false;
		}

		public virtual bool DoMouseRightButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
		{
			if (navigator == null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			return false;
		}

		public virtual bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
		{
			if (navigator == null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			if (!Enum.IsDefined(typeof(Key), key))
			{
				throw new ParameterException(nameof(key), key);
			}

			return false;
		}

		public virtual bool DoKeyUp(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
		{
			if (navigator == null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}

			if (!Enum.IsDefined(typeof(Key), key))
			{
				throw new ParameterException(nameof(key), key);
			}

			return false;
		}

		/// <summary>
		/// The output size comes from the navigator's TargetRectangle. With trim, the navigator is
		/// first fitted to the trim area inside fit (or the full map), then that trim area's size
		/// under the fit becomes the new TargetRectangle and the fit is repeated. With only fit,
		/// the same two passes use the whole map. With neither, the output is one pixel per map
		/// pixel.
		/// </summary>
		public BitmapSource RenderOnBitmap(BitmapSource map, Rect? trim = null, Rect? fit = null, BitmapSource preparedBackground = null, bool isMapVisible = true, bool isBackgroundWhite = false)
		{
			if (map == null)
			{
				throw new ParameterException(nameof(map), map);
			}

			var visual = ImageManagement.CreateHighQualityDrawingVisual();

			var navigator = new MapViewNavigator();
			navigator.OriginRectangle = new Rect(0, 0, map.PixelWidth, map.PixelHeight);

			if (trim != null)
			{
				navigator.TargetRectangle = fit ?? navigator.OriginRectangle;
				navigator.Fit(trim.Value);
				var trimTarget = navigator.GetTargetCoords(trim.Value);
				navigator.TargetRectangle = new Rect(0, 0, trimTarget.Width, trimTarget.Height);
				navigator.Fit(trim.Value);
			}
			else if (fit != null)
			{
				navigator.TargetRectangle = fit.Value;
				navigator.Fit();
				var originTarget = navigator.GetTargetCoords(navigator.OriginRectangle);
				navigator.TargetRectangle = new Rect(0, 0, originTarget.Width, originTarget.Height);
				navigator.Fit();
			}
			else
			{
				navigator.TargetRectangle = navigator.OriginRectangle;
			}

			var target = navigator.GetTargetCoords(navigator.OriginRectangle);
			// Rounding the map's target rectangle to whole units and adding guidelines at its left
			// and top snap the image edges to pixel boundaries.
			target.X = Math.Round(target.X);
			target.Y = Math.Round(target.Y);
			target.Width = Math.Round(target.Width);
			target.Height = Math.Round(target.Height);

			var guidelineSet = new System.Windows.Media.GuidelineSet();
			guidelineSet.GuidelinesX.Add(target.X);
			guidelineSet.GuidelinesY.Add(target.Y);

			// A prepared background replaces the map image and must already have exactly the
			// output pixel size. For example, an 800 x 600 TargetRectangle needs an 800 x 600
			// background, which is drawn at 0,0 rather than at the map's rectangle.
			var preparedBackgroundToUse = preparedBackground ?? map;
			var bitmapTarget = target;

			if (preparedBackground != null)
			{
				if ((preparedBackground.PixelWidth != (int)navigator.TargetRectangle.Width) || (preparedBackground.PixelHeight != (int)navigator.TargetRectangle.Height))
				{
					throw new ParameterException(nameof(preparedBackground), preparedBackground);
				}

				bitmapTarget = new Rect(0, 0, preparedBackground.PixelWidth, preparedBackground.PixelHeight);
			}

			var context = visual.RenderOpen();
			var typeface = new System.Windows.Media.Typeface("Segoe UI");
			// A DPI scale of 1 together with a 96 dpi bitmap makes one drawing unit one output
			// pixel.
			var scale = new System.Windows.DpiScale(1, 1);
			var renderer = new MapViewRenderer(context, typeface, scale);

			context.PushGuidelineSet(guidelineSet);
			if (isBackgroundWhite)
			{
				context.DrawRectangle(System.Windows.Media.Brushes.White, null, target);
			}
			
			if (isMapVisible)
			{
				context.DrawImage(preparedBackgroundToUse, bitmapTarget);
			}

			// The guideline set is popped before the tool draws, so only the background is
			// snapped.
			context.Pop();

			Render(renderer, navigator);

			// The drawing context is closed before the visual is rendered into the bitmap.
			// Freezing the bitmap makes it read-only and usable from other threads.
			context.Close();

			var bitmap = new RenderTargetBitmap(
				(int)navigator.TargetRectangle.Width, (int)navigator.TargetRectangle.Height,
				96, 96, System.Windows.Media.PixelFormats.Default);
			bitmap.Render(visual);
			bitmap.Freeze();

			return bitmap;
		}

		public virtual void Render(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			if (renderer == null)
			{
				throw new ParameterException(nameof(renderer), renderer);
			}

			if (navigator == null)
			{
				throw new ParameterException(nameof(navigator), navigator);
			}
		}

		protected void RaiseInvalidatedEvent()
		{
			OnInvalidated(EventArgs.Empty);
		}

		/// <summary>
		/// Overrides can intercept the event; a null args value is rejected before any handler
		/// runs.
		/// </summary>
		protected virtual void OnInvalidated(EventArgs args)
		{
			if (args == null)
			{
				throw new ParameterException(nameof(args), args);
			}

			Invalidated?.Invoke(this, args);
		}

		/// <summary>
		/// A one-shot handle for a single drag. DragBegin is valid only in Created, DragContinue,
		/// DragEnd and Pan only in Used, and after DragEnd nothing is valid. Each state check
		/// throws a StateException, and a request cannot be reused for a second drag.
		/// </summary>
		public sealed class DragCaptureRequest
		{
			private readonly MapViewTool m_Parent;
			private StateType m_State;
			private Cursor m_Cursor;
			private readonly object m_Context;

			/// <summary>
			/// m_Interaction holds the latest interaction and is replaced at each step.
			/// m_StartOriginPosition is the pointer position in map origin coordinates at
			/// DragBegin.
			/// </summary>
			private MapViewInteractionContext m_Interaction;
			private Point m_StartOriginPosition;

			private bool m_IsPanning;
			private bool m_IsAnimatedZoomEnabled;
			/// <summary>
			/// Becomes true after the first DragContinue with a non-zero offset and never resets.
			/// </summary>
			private bool m_HasDragContinued;
			/// <summary>
			/// Guards UpdateInteraction against re-entering itself while it replays the tool's
			/// DragContinue.
			/// </summary>
			private bool m_IsUpdatingView;

			public event EventHandler CursorChanged;

			public MapViewInteractionContext Interaction => m_Interaction;

			public Cursor Cursor
			{
				get => m_Cursor;
				set
				{
					if (value == null)
					{
						throw new PropertyAssignmentException(value, nameof(Cursor));
					}

					// Assigning the same cursor instance again raises no CursorChanged event.
					if (!ReferenceEquals(m_Cursor, value))
					{
						m_Cursor = value;
						OnCursorChanged(EventArgs.Empty);
					}
				}
			}

			internal bool IsPanning => m_IsPanning;

			/// <summary>
			/// The displacement is measured in map coordinates, using the view current at the time
			/// of the call. For example, a start at (10, 10) and a current point mapping to (25, 4)
			/// give (15, -6), whatever panning or zooming happened in between.
			/// </summary>
			public Vector OriginOffset => m_Interaction.View.GetOriginCoords(m_Interaction.Position) - m_StartOriginPosition;

			public object Context => m_Context;

			internal bool IsAnimatedZoomEnabled
			{
				get => m_IsAnimatedZoomEnabled;
				set => m_IsAnimatedZoomEnabled = value;
			}

			public DragCaptureRequest(MapViewTool parent, Cursor cursor, object context)
			{
				if (parent == null)
				{
					throw new ParameterException(nameof(parent), parent);
				}

				if (cursor == null)
				{
					throw new ParameterException(nameof(cursor), cursor);
				}

				m_Parent = parent;
				m_State = StateType.Created;
				m_Cursor = cursor;
				m_Context = context;

				m_Interaction = default;
				m_StartOriginPosition = default;

				m_IsPanning = false;
				m_IsAnimatedZoomEnabled = false;
				m_HasDragContinued = false;
				m_IsUpdatingView = false;
			}

			public void DragBegin(MapViewInteractionContext interaction)
			{
				if (interaction.Navigator == null)
				{
					throw new ParameterException(nameof(interaction), interaction);
				}

				if (m_State != StateType.Created)
				{
					throw new StateException("DragBegin method can't be called during a state other than Created.");
				}

				m_Interaction = interaction;
				// The start is recorded before the tool's DragBegin runs, so OriginOffset read
				// there is zero for the same position.
				m_StartOriginPosition = interaction.View.GetOriginCoords(interaction.Position);

				m_Parent.IsDrag = true;
				m_Parent.DragBegin(this, interaction.Navigator, interaction.Position);

				// The state moves to Used only after the tool's DragBegin returns. If that call
				// throws, the request stays Created, and a Pan made inside it throws.
				m_State = StateType.Used;
			}

			public void DragContinue(MapViewInteractionContext interaction, Vector offset)
			{
				if (interaction.Navigator == null)
				{
					throw new ParameterException(nameof(interaction), interaction);
				}

				if (m_State != StateType.Used)
				{
					throw new StateException("DragContinue method can't be called during a state other than Used.");
				}

				m_Interaction = interaction;

				m_HasDragContinued |= (offset != default(Vector));
				// Cleared on every step, so IsPanning shows only whether Pan was called since the
				// last DragContinue.
				m_IsPanning = false;
				m_Parent.DragContinue(this, interaction.Navigator, offset);
			}

			public void DragEnd(MapViewInteractionContext interaction)
			{
				if (interaction.Navigator == null)
				{
					throw new ParameterException(nameof(interaction), interaction);
				}

				if (m_State != StateType.Used)
				{
					throw new StateException("DragEnd method can't be called during a state other than Used.");
				}

				// Called while the state is still Used, so a pending zero-offset DragContinue can
				// be replayed before the drag is marked Completed.
				UpdateInteraction(interaction);
				m_State = StateType.Completed;

				// IsDrag is already false when the tool's DragEnd runs.
				m_Parent.IsDrag = false;
				m_Parent.DragEnd(this, interaction.Navigator, interaction.Position);
			}

			public void Pan(Vector offset)
			{
				if (m_State != StateType.Used)
				{
					throw new StateException("Pan method can't be called during a state other than Used.");
				}

				m_IsPanning = true;
				m_Interaction.Pan(offset);
			}

			/// <summary>
			/// Stores the new interaction. When animated zoom is enabled and the drag has already
			/// moved, it calls the tool's DragContinue with a zero offset so the tool can recompute
			/// from the new view. This is skipped after a Pan, and m_IsUpdatingView blocks re-entry
			/// from within that call.
			/// </summary>
			internal void UpdateInteraction(MapViewInteractionContext interaction)
			{
				m_Interaction = interaction;

				if ((m_State == StateType.Used) && m_IsAnimatedZoomEnabled && m_HasDragContinued && !m_IsPanning && !m_IsUpdatingView)
				{
					m_IsUpdatingView = true;
					try
					{
						m_Parent.DragContinue(this, interaction.Navigator, default);
					}
					finally
					{
						m_IsUpdatingView = false;
					}
				}
			}

			private void OnCursorChanged(EventArgs args)
			{
				CursorChanged?.Invoke(this, args);
			}

			private enum StateType
			{
				Created = 0,
				Used = 1,
				Completed = 2
			}
		}
	}
}
