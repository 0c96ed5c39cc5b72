using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;

using BaseFramework.Core.Exceptions;

using LorlaTo.Core.Data.Survey;
using LorlaTo.Resources.Cursors;

namespace LorlaTo.Views.Controls
{
	/// <summary>
	///   <para>Describes the action server to perform elements editing actions for map.</para>
	/// </summary>
	/// <seealso cref="T:LorlaTo.Views.Controls.MapViewTool" />
	public class MapViewSurveyTool : MapViewTool
	{
		/// <summary>
		///   <para>Describes the types of positions,
		///   which can be determined within <see cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosHovered" /> and <see cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosLeftRequested" /> and <see cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosRightRequested" />.</para>
		/// </summary>
		public enum PosType : Int32
		{
			/// <summary>
			///   <para>Represents the outer region, which is not a part of the survey map.</para>
			/// </summary>
			OuterRegion = 000,

			/// <summary>
			///   <para>Represents the unmeasured region, which is a part of the survey map, but not a part of <see cref="P:LorlaTo.ViewModels.VisualizationViewModel.HeatmapRegion" /> for current survey.</para>
			/// </summary>
			UnmeasuredRegion = 001,

			/// <summary>
			///   <para>Represents the measured region, which is a part of the survey map as well as a part of <see cref="P:LorlaTo.ViewModels.VisualizationViewModel.HeatmapRegion" /> for current survey.</para>
			/// </summary>
			MeasuredRegion = 002,

			/// <summary>
			///   <para>Determines, that position corresponds to some point from survey data route, but not a current one.</para>
			/// </summary>
			DataPoint = 003,

			/// <summary>
			///   <para>Determines, that position corresponds to current point from survey data route.</para>
			/// </summary>
			CurrentDataPoint = 004,

			/// <summary>
			///   <para>Determines, that position corresponds to some access point, which marker is currently shown on the map.</para>
			/// </summary>
			AccessPoint = 005
		}

		/// <summary>
		///   <para>Contains information about position hover event, which is raised when <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" />
		///   determines, that cursor is moving above some position.</para>
		/// </summary>
		/// <seealso cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosHovered" />
		[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
		public sealed class HoverPosEventArgs : EventArgs
		{
			private readonly Point? m_Origin;
			private readonly Object m_Tag;

			/// <summary>
			///   <para>Gets the <see cref="T:System.Windows.Point" /> which represents the horizontal and vertical offsets
			///   for cursor in device-independent units relative to top-left corner of the map,
			///   or <c>null</c>, if appropriate.</para>
			/// </summary>
			public Point? Origin {
				get { return this.m_Origin; }
			}

			/// <summary>
			///   <para>Gets the arbitrary object associated with current position,
			///   or <c>null</c> if no appropriate object exists.</para>
			/// </summary>
			public Object Tag {
				get { return this.m_Tag; }
			}

			/// <summary>
			///   <para>Initializes a new instance of the <see cref="T:MapViewSurveyTool.HoverPosEventArgs" /> class.</para>
			/// </summary>
			/// <param name="origin">
			///   <para>The <see cref="T:System.Windows.Point" /> which represents the horizontal and vertical offsets for cursor
			///   in device-independent units relative to top-left corner of the map.</para>
			/// </param>
			/// <param name="tag">
			///   <para>The arbitrary object associated with position.</para>
			/// </param>
			public HoverPosEventArgs(Point? origin, Object tag = null)
			{
				this.m_Origin = origin;
				this.m_Tag = tag;
			}

			private String GetDebuggerDisplay()
			{
				return String.Format("{0}: {1} = {2}",
					nameof(HoverPosEventArgs),
					nameof(this.Origin),
					this.Origin);
			}
		}

		/// <summary>
		///   <para>Contains information about position request event, which is raised when <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" />
		///   determines, that mouse button was pressed above some position.</para>
		/// </summary>
		/// <seealso cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosLeftRequested" />
		/// <seealso cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosRightRequested" />
		[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
		public sealed class RequestPosEventArgs : EventArgs
		{
			private readonly Point m_Origin;
			private readonly Point m_Target;
			private readonly MapViewSurveyTool.PosType m_Type;
			private readonly Object m_Tag;

			/// <summary>
			///   <para>Gets the <see cref="T:System.Windows.Point" /> which represents the horizontal and vertical offsets
			///   for cursor in device-independent units relative to top-left corner of the map.</para>
			/// </summary>
			public Point Origin {
				get { return this.m_Origin; }
			}

			/// <summary>
			///   <para>Gets the <see cref="T:System.Windows.Point" /> which represents the horizontal and vertical offsets
			///   for position in device-independent units relative to top-left corner of the map,
			///   which were determined by <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" />.</para>
			/// </summary>
			public Point Target {
				get { return this.m_Target; }
			}

			/// <summary>
			///   <para>Gets a value which determines the type of a position,
			///   which was detected by <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" />.</para>
			/// </summary>
			public MapViewSurveyTool.PosType Type {
				get { return this.m_Type; }
			}

			/// <summary>
			///   <para>Gets the arbitrary object associated with current interaction position,
			///   or <c>null</c> if no appropriate object exists.</para>
			/// </summary>
			public Object Tag {
				get { return this.m_Tag; }
			}

			/// <summary>
			///   <para>Initializes a new instance of the <see cref="T:MapViewSurveyTool.RequestPosEventArgs" /> class.</para>
			/// </summary>
			/// <param name="origin">
			///   <para>The <see cref="T:System.Windows.Point" /> which represents the horizontal and vertical offsets for cursor
			///   in device-independent units relative to top-left corner of the map.</para>
			/// </param>
			/// <param name="target">
			///   <para>The <see cref="T:System.Windows.Point" /> which represents the horizontal and vertical offsets
			///   for interaction position in device-independent units relative to top-left corner of the map,
			///   or <c>null</c> if no appropriate position exists.</para>
			/// </param>
			/// <param name="type">
			///   <para>The value from <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool.PosType" /> enumeration, which determines the type
			///   of a position, which was detected by <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" />.</para>
			/// </param>
			/// <param name="tag">
			///   <para>The arbitrary object associated with interaction position.</para>
			/// </param>
			/// <exception cref="T:BaseFramework.Core.Exceptions.ParameterException">
			///   <para>Argument <paramref name="type" /> was out of range of valid values.</para>
			/// </exception >
			public RequestPosEventArgs(Point origin, Point target, MapViewSurveyTool.PosType type, Object tag = null)
			{
				// Undefined enum values, for example a cast integer, are rejected so that handlers
				// can switch over the known position types.
				if (!Enum.IsDefined(typeof(MapViewSurveyTool.PosType), type)) {
					throw new ParameterException(nameof(type), type);
				}

				this.m_Origin = origin;
				this.m_Target = target;
				this.m_Type = type;
				this.m_Tag = tag;
			}

			private String GetDebuggerDisplay()
			{
				return String.Format("{0}: {1} = {2} :: {3} = {4} :: {5} = {6}",
					nameof(RequestPosEventArgs),
					nameof(this.Origin), this.Origin,
					nameof(this.Target), this.Target,
					nameof(this.Type), this.Type);
			}
		}

		/// <summary>
		///   <para>Represents the method, which handles <see cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosHovered" /> event.</para>
		/// </summary>
		/// <param name="sender">
		///   <para>The object, which has raised current event.</para>
		/// </param>
		/// <param name="args">
		///   <para>The instance of <see cref="T:MapViewSurveyTool.HoverPosEventArgs" />, which contains event information.</para>
		/// </param>
		public delegate void HoverPosEventHandler(Object sender, MapViewSurveyTool.HoverPosEventArgs args);
		/// <summary>
		///   <para>Represents the method, which handles <see cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosLeftRequested" />
		///   and <see cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosRightRequested" /> events.</para>
		/// </summary>
		/// <param name="sender">
		///   <para>The object, which has raised current event.</para>
		/// </param>
		/// <param name="args">
		///   <para>The instance of <see cref="T:MapViewSurveyTool.RequestPosEventArgs" />, which contains event information.</para>
		/// </param>
		public delegate void RequestPosEventHandler(Object sender, MapViewSurveyTool.RequestPosEventArgs args);

		/// <summary>
		///   <para>Occurs when cursor is moving above some position.</para>
		/// </summary>
		public event MapViewSurveyTool.HoverPosEventHandler PosHovered;
		/// <summary>
		///   <para>Occurs when left mouse button is pressed above some position.</para>
		/// </summary>
		public event MapViewSurveyTool.RequestPosEventHandler PosLeftRequested;
		/// <summary>
		///   <para>Occurs when right mouse button is pressed above some position.</para>
		/// </summary>
		public event MapViewSurveyTool.RequestPosEventHandler PosRightRequested;

		private Boolean m_IsDataPointCreationEnabled;
		private Point? m_DataPointForRelocation;
		private AccessPointDescription m_AccessPointTagForRelocation;
		private Boolean m_IsDataPointRelocatingEnabled;
		private Boolean m_IsAccessPointRelocatingEnabled;

		private readonly MapViewSurveyElement m_SurveyElement;

		/// <summary>
		///   <para>Gets or sets a value indicating whether user are allowed to interact with survey.</para>
		/// </summary>
		/// <value>
		///   <para>Returns <c>true</c> if user are allowed to interact with survey; otherwise, <c>false</c>.</para>
		///   <para>The default value is <c>true</c>.</para>
		/// </value>
		public Boolean IsSurveyingEnabled {
			// This flag is kept in the survey element itself, so the tool and the element can
			// never disagree about the mode.
			get { return this.m_SurveyElement.IsSurveyingEnabled; }
			set { this.m_SurveyElement.IsSurveyingEnabled = value; }
		}

		/// <summary>
		///   <para>Gets or sets a value indicating whether user are allowed to create new survey points.</para>
		/// </summary>
		/// <value>
		///   <para>Returns <c>true</c> if user are allowed to create new survey points; otherwise, <c>false</c>.</para>
		///   <para>The default value is <c>true</c>.</para>
		/// </value>
		public Boolean IsDataPointCreationEnabled {
			get { return this.m_IsDataPointCreationEnabled; }
			set { this.m_IsDataPointCreationEnabled = value; }
		}

		/// <summary>
		///   <para>Gets or sets current data point of survey which a user thinks to relocate on a map.</para>
		/// </summary>
		/// <remarks>
		///   <para>You need to assign this property only after a user has raised left mouse button from <see cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosLeftRequested" />, determined that <see cref="P:MapViewSurveyTool.RequestPosEventArgs.Type" /> is equal to <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool.PosType.CurrentDataPoint" />.</para>
		///   <para>Otherwise the <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" /> may got unpredictable behavior, or <see cref="T:BaseFramework.Core.Exceptions.InvalidOperationException2" /> will be thrown.</para>
		/// </remarks>
		/// <value>
		///   <para>The <see cref="T:System.Windows.Point" /> which represents the horizontal and vertical offsets for current data point of survey in relative coordinates,
		///   or <c>null</c>, if appropriate.</para>
		///   <para>The default value is <c>null</c>.</para>
		/// </value>
		public Point? DataPointForRelocation {
			get { return this.m_DataPointForRelocation; }
			set {
				if (this.m_DataPointForRelocation != value) {
					this.m_DataPointForRelocation = value;

					// Only clearing the point removes the route's relocation preview. Setting a
					// new point just stores it, and the preview appears on the next mouse move.
					if (this.m_SurveyElement.DataRouteElement != null && !this.m_DataPointForRelocation.HasValue) {
						this.m_SurveyElement.DataRouteElement.RelocationPointPair = null;
					}
					this.RaiseInvalidatedEvent();
				}
			}
		}

		/// <summary>
		///   <para>Gets or sets an arbitrary <see cref="T:LorlaTo.Core.Data.Survey.AccessPointDescription" /> which represents access point which a user thinks to relocate on a map.</para>
		/// </summary>
		/// <remarks>
		///   <para>You need to assign this property only after a user has raised left mouse button from <see cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosLeftRequested" />, determined that <see cref="P:MapViewSurveyTool.RequestPosEventArgs.Type" /> is equal to <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool.PosType.AccessPoint" />, and <see cref="P:MapViewSurveyTool.RequestPosEventArgs.Tag" /> is an arbitrary <see cref="T:LorlaTo.Core.Data.Survey.AccessPointDescription" />.</para>
		///   <para>Otherwise the <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" /> may got unpredictable behavior, or <see cref="T:BaseFramework.Core.Exceptions.InvalidOperationException2" /> will be thrown.</para>
		/// </remarks>
		/// <value>
		///   <para>The arbitrary <see cref="T:LorlaTo.Core.Data.Survey.AccessPointDescription" /> which represents access point which a user thinks to relocate on a map,
		///   or <c>null</c>, if appropriate.</para>
		///   <para>The default value is <c>null</c>.</para>
		/// </value>
		public AccessPointDescription AccessPointTagForRelocation {
			get { return this.m_AccessPointTagForRelocation; }
			set {
				if (this.m_AccessPointTagForRelocation != value) {
					this.m_AccessPointTagForRelocation = value;

					// Clearing the tag removes the marker preview. A non-null tag is only stored
					// until the next mouse move builds the preview.
					if (this.m_SurveyElement.MarkersElement != null && this.m_AccessPointTagForRelocation == null) {
						this.m_SurveyElement.MarkersElement.MarkerRelocationElement = null;
					}
					this.RaiseInvalidatedEvent();
				}
			}
		}

		/// <summary>
		///   <para>Gets or sets a value indicating whether user are allowed to relocate data points on a map.</para>
		/// </summary>
		/// <value>
		///   <para>Returns <c>true</c> if user are allowed to relocate data points; otherwise, <c>false</c>.</para>
		///   <para>The default value is <c>false</c>.</para>
		/// </value>
		public Boolean IsDataPointRelocatingEnabled {
			get { return this.m_IsDataPointRelocatingEnabled; }
			set { this.m_IsDataPointRelocatingEnabled = value; }
		}

		/// <summary>
		///   <para>Gets or sets a value indicating whether user are allowed to relocate access points on a map.</para>
		/// </summary>
		/// <value>
		///   <para>Returns <c>true</c> if user are allowed to relocate access points; otherwise, <c>false</c>.</para>
		///   <para>The default value is <c>false</c>.</para>
		/// </value>
		public Boolean IsAccessPointRelocatingEnabled {
			get { return this.m_IsAccessPointRelocatingEnabled; }
			set { this.m_IsAccessPointRelocatingEnabled = value; }
		}

		/// <summary>
		///   <para>Gets the instance of <see cref="T:LorlaTo.Views.Controls.MapViewSurveyElement" /> which is served by current <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" />.</para>
		/// </summary>
		/// <value>
		///   <para>The instance of <see cref="T:LorlaTo.Views.Controls.MapViewSurveyElement" /> which is served by current <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" />.</para>
		/// </value>
		public MapViewSurveyElement SurveyElement {
			get { return this.m_SurveyElement; }
		}

		/// <summary>
		///   <para>Initializes a new instance of the <see cref="T:MapViewSurveyTool" /> class.</para>
		/// </summary>
		public MapViewSurveyTool()
		{
			this.m_IsDataPointCreationEnabled = true;
			this.m_DataPointForRelocation = null;
			this.m_AccessPointTagForRelocation = null;
			this.m_IsDataPointRelocatingEnabled = false;
			this.m_IsAccessPointRelocatingEnabled = false;

			this.m_SurveyElement = new MapViewSurveyElement();
			// The tool re-raises the element's invalidation, so changes in any child element reach
			// whoever repaints the tool.
			this.m_SurveyElement.Invalidated += this.Element_Invalidated;
		}

		/// <summary>
		///   <para>Determines, whether specified position of a cursor related to current <see cref="T:LorlaTo.Views.Controls.MapViewTool" /> requests a drag operation.</para>
		/// </summary>
		/// <param name="navigator">
		///   <para>The <see cref="T:LorlaTo.Views.Controls.MapViewNavigator" /> instance to use to determine drag operation bounds.</para>
		/// </param>
		/// <param name="position">
		///   <para>The <see cref="T:System.Windows.Point" /> which represents the horizontal and vertical offsets for cursor in device-independent units relative to top-left corner of the map,
		///   or <c>null</c> if cursor was dropped outside of the map.</para>
		/// </param>
		/// <returns>
		///   <para>The instance of <see cref="T:LorlaTo.Views.Controls.MapViewTool.DragCaptureRequest" /> if specified <paramref name="position" /> requests a drag operation; otherwise, <c>null</c>.</para>
		/// </returns>
		/// <exception cref="BaseFramework.Core.Exceptions.ParameterException">
		///   <para>Argument <paramref name="navigator" /> was <c>null</c>.</para>
		/// </exception>
		public override MapViewTool.DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
		{
			if (navigator == null) {
				throw new ParameterException(nameof(navigator), navigator);
			}

			MapViewTool.DragCaptureRequest request = null;

			// This method runs on plain mouse moves as well as at drag start. While a point or
			// marker is being relocated it only updates the preview and always returns null, so no
			// drag capture starts in that state.
			if (this.m_SurveyElement.IsSurveyingEnabled) {
				if (this.m_DataPointForRelocation.HasValue && this.m_SurveyElement.DataRouteElement != null) {
					if (position.HasValue) {
						Rect originRectangle = navigator.OriginRectangle;

						// The preview point is clamped into the origin rectangle so a relocated
						// point can never be shown outside the map. For example, with a rectangle
						// from (0,0) to (100,80), a cursor at (120,-5) becomes (100,0).
						Point p1 = navigator.GetOriginCoords(position.Value);
						p1.X = Math.Max(originRectangle.Left, Math.Min(p1.X, originRectangle.Right));
						p1.Y = Math.Max(originRectangle.Top, Math.Min(p1.Y, originRectangle.Bottom));

						this.m_SurveyElement.DataRouteElement.RelocationPointPair = (this.m_DataPointForRelocation.Value, p1);
					} else {
						this.m_SurveyElement.DataRouteElement.RelocationPointPair = null;
					}

					this.RaiseInvalidatedEvent();
				} else if (this.m_IsDataPointCreationEnabled && position.HasValue) {
					Rect originRectangle = navigator.OriginRectangle;
					Point p1 = navigator.GetOriginCoords(position.Value);

					// A drag capture with the scan cursor is offered only over a non-current data
					// point inside the map; anywhere else the request stays null.
					if (originRectangle.Contains(p1)) {
						if (this.m_SurveyElement.DataRouteElement?.HitTest(navigator, p1) is MapViewDataRouteElement.HitTestResult result) {
							if (result.Type == MapViewDataRouteElement.HitTestResultType.DataPoint) {
								request = this.CreateDragCaptureRequest(AppCursors.SurveyScanCursor);
							}
						}
					}
				}
			} else {
				if (this.m_AccessPointTagForRelocation != null && this.m_SurveyElement.MarkersElement != null) {
					if (position.HasValue) {
						Rect originRectangle = navigator.OriginRectangle;

						Point p1 = navigator.GetOriginCoords(position.Value);
						// This is the same clamping as for data points, applied to the access
						// point marker preview.
						p1.X = Math.Max(originRectangle.Left, Math.Min(p1.X, originRectangle.Right));
						p1.Y = Math.Max(originRectangle.Top, Math.Min(p1.Y, originRectangle.Bottom));

						// A new preview marker is built on every move, carrying the tag being
						// relocated and the clamped point.
						this.m_SurveyElement.MarkersElement.MarkerRelocationElement = new MapViewMarkersElement<AccessPointDescription>.MarkerBaseElement(this.m_AccessPointTagForRelocation, p1);
					} else {
						this.m_SurveyElement.MarkersElement.MarkerRelocationElement = null;
					}

					this.RaiseInvalidatedEvent();
				} else {
					List<Object> tags = null;
					Point? target = null;

					if (position.HasValue) {
						Point p1 = navigator.GetOriginCoords(position.Value);

						// Hover tags are gathered only inside the heatmap region. Outside it both
						// tags and target stay null.
						if (this.m_SurveyElement.VisualizationElement != null && this.m_SurveyElement.VisualizationElement.HeatmapRegion.FillContains(p1)) {
							tags = new List<Object>();
							target = p1;

							// Every layer whose geometry contains the point adds its tag, so
							// overlapping layers yield several tags, in layer order.
							foreach (var l in this.m_SurveyElement.VisualizationElement.Layers) {
								if (l.Geometry.FillContains(p1)) {
									tags.Add(l.Tag);
								}
							}
						}
					}

					// This is raised on every call, even with a null target, so listeners get the
					// chance to clear their hover display when the cursor leaves the heatmap.
					this.OnPosHovered(new MapViewSurveyTool.HoverPosEventArgs(target, tags));

					// A drag capture is offered over any heatmap point, even when no layer matched
					// and the list is empty.
					if (tags != null) {
						request = this.CreateDragCaptureRequest(AppCursors.SurveyHeatmapCursor);
					}
				}
			}

			return request;
		}

		/// <summary>
		///   <para>Performs real dragging using specified <see cref="T:LorlaTo.Views.Controls.MapViewTool.DragCaptureRequest" /> instance and specified <see cref="T:LorlaTo.Views.Controls.MapViewNavigator" />.</para>
		/// </summary>
		/// <param name="request">
		///   <para>The instance of <see cref="T:LorlaTo.Views.Controls.MapViewTool.DragCaptureRequest" /> which describes drag action.</para>
		/// </param>
		/// <param name="navigator">
		///   <para>The <see cref="T:LorlaTo.Views.Controls.MapViewNavigator" /> instance to use to determine drag operation bounds.</para>
		/// </param>
		/// <param name="offset">
		///   <para>The horizontal and vertical offsets of mouse cursor in device-independent units relative to cursor location prior to user raised mouse button down.</para>
		/// </param>
		/// <exception cref="BaseFramework.Core.Exceptions.ParameterException">
		///   <para>Argument <paramref name="request" /> was <c>null</c>.</para>
		///   <para>-OR-</para>
		///   <para>Argument <paramref name="navigator" /> was <c>null</c>.</para>
		/// </exception>
		protected override void DragContinue(MapViewTool.DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
		{
			if (request == null) {
				throw new ParameterException(nameof(request), request);
			}
			if (navigator == null) {
				throw new ParameterException(nameof(navigator), navigator);
			}

			// Dragging only pans the map by the cursor offset; it never moves points, since
			// relocation is shown through the preview logic above.
			navigator.Move(offset);
		}

		/// <summary>
		///   <para>Performs handling of a user command of mouse left button click inside of an interactive region,
		///   using specified <see cref="T:LorlaTo.Views.Controls.MapViewNavigator" /> and location of a mouse cursor.</para>
		/// </summary>
		/// <param name="navigator">
		///   <para>The <see cref="T:LorlaTo.Views.Controls.MapViewNavigator" /> instance to use within handling of a user command.</para>
		/// </param>
		/// <param name="position">
		///   <para>The <see cref="T:System.Windows.Point" /> which represents the location of a mouse cursor.</para>
		/// </param>
		/// <param name="isDoubleClick">
		///   <para>The value indicating whether mouse left button was double-clicked.</para>
		/// </param>
		/// <returns>
		///   <para>Returns <c>true</c> if specified position and click event of mouse left button requires control with a command; otherwise, <c>false</c>.</para>
		/// </returns>
		/// <exception cref="BaseFramework.Core.Exceptions.ParameterException">
		///   <para>Argument <paramref name="navigator" /> was <c>null</c>.</para>
		/// </exception>
		public override Boolean DoMouseLeftButtonClick(MapViewNavigator navigator, Point position, Boolean isDoubleClick)
		{
			if (navigator == null) {
				throw new ParameterException(nameof(navigator), navigator);
			}

			MapViewSurveyTool.RequestPosEventArgs args = this.GetPosEventArgsForMouseButtonClick(navigator, position, isDoubleClick);
			if (args != null) {
				this.OnPosLeftRequested(args);
			}

			return args != null;
		}

		/// <summary>
		///   <para>Performs handling of a user command of mouse right button click inside of an interactive region,
		///   using specified <see cref="T:LorlaTo.Views.Controls.MapViewNavigator" /> and location of a mouse cursor.</para>
		/// </summary>
		/// <param name="navigator">
		///   <para>The <see cref="T:LorlaTo.Views.Controls.MapViewNavigator" /> instance to use within handling of a user command.</para>
		/// </param>
		/// <param name="position">
		///   <para>The <see cref="T:System.Windows.Point" /> which represents the location of a mouse cursor.</para>
		/// </param>
		/// <param name="isDoubleClick">
		///   <para>The value indicating whether mouse right button was double-clicked.</para>
		/// </param>
		/// <returns>
		///   <para>Returns <c>true</c> if specified position and click event of mouse right button requires control with a command; otherwise, <c>false</c>.</para>
		/// </returns>
		/// <exception cref="BaseFramework.Core.Exceptions.ParameterException">
		///   <para>Argument <paramref name="navigator" /> was <c>null</c>.</para>
		/// </exception>
		public override Boolean DoMouseRightButtonClick(MapViewNavigator navigator, Point position, Boolean isDoubleClick)
		{
			if (navigator == null) {
				throw new ParameterException(nameof(navigator), navigator);
			}

			MapViewSurveyTool.RequestPosEventArgs args = this.GetPosEventArgsForMouseButtonClick(navigator, position, isDoubleClick);
			if (args != null) {
				this.OnPosRightRequested(args);
			}

			return args != null;
		}

		/// <summary>
		/// Returns null for a double click, so both click handlers then raise no event and report
		/// false; only single clicks become position requests.
		/// </summary>
		private MapViewSurveyTool.RequestPosEventArgs GetPosEventArgsForMouseButtonClick(MapViewNavigator navigator, Point position, Boolean isDoubleClick)
		{
			MapViewSurveyTool.RequestPosEventArgs args = null;

			if (!isDoubleClick) {
				Rect originRectangle = navigator.OriginRectangle;
				Point p = navigator.GetOriginCoords(position);

				if (this.m_SurveyElement.IsSurveyingEnabled) {
					if (originRectangle.Contains(p)) {
						// With no route element the default hit result is used, so the click falls
						// through to the region checks below.
						MapViewDataRouteElement.HitTestResult result = this.m_SurveyElement.DataRouteElement?.HitTest(navigator, p) ?? MapViewDataRouteElement.HitTestResult.Default;

						// The order of these checks sets precedence: the current data point wins
						// over any other data point, and both win over the surveyed region. The
						// tag passed is the hit point's location, not the cursor point.
						if (result.Type == MapViewDataRouteElement.HitTestResultType.CurrentDataPoint && result.Location.HasValue) {
							// Every request passes the converted point p first and the raw cursor
							// position second.
							args = new MapViewSurveyTool.RequestPosEventArgs(p, position, MapViewSurveyTool.PosType.CurrentDataPoint, result.Location.Value);
						} else if (result.Type == MapViewDataRouteElement.HitTestResultType.DataPoint && result.Location.HasValue) {
							args = new MapViewSurveyTool.RequestPosEventArgs(p, position, MapViewSurveyTool.PosType.DataPoint, result.Location.Value);
						} else if (this.m_SurveyElement.SurveyedRegionElement != null && this.m_SurveyElement.SurveyedRegionElement.Region.FillContains(p)) {
							args = new MapViewSurveyTool.RequestPosEventArgs(p, position, MapViewSurveyTool.PosType.MeasuredRegion);
						} else {
							args = new MapViewSurveyTool.RequestPosEventArgs(p, position, MapViewSurveyTool.PosType.UnmeasuredRegion);
						}
					} else {
						args = new MapViewSurveyTool.RequestPosEventArgs(p, position, MapViewSurveyTool.PosType.OuterRegion);
					}
				} else {
					if (originRectangle.Contains(p)) {
						// Markers are hit-tested with the raw cursor position, while the region
						// tests use the converted point p.
						List<AccessPointDescription> markerTags = this.m_SurveyElement.MarkersElement?.HitTest(position);

						if (markerTags != null && markerTags.Count > 0) {
							// The tag here is the whole list of hit access point descriptions,
							// since several markers can overlap one spot. An empty list is treated
							// as no hit.
							args = new MapViewSurveyTool.RequestPosEventArgs(p, position, MapViewSurveyTool.PosType.AccessPoint, markerTags);
						} else if (this.m_SurveyElement.VisualizationElement != null && this.m_SurveyElement.VisualizationElement.HeatmapRegion.FillContains(p)) {
							args = new MapViewSurveyTool.RequestPosEventArgs(p, position, MapViewSurveyTool.PosType.MeasuredRegion);
						} else {
							args = new MapViewSurveyTool.RequestPosEventArgs(p, position, MapViewSurveyTool.PosType.UnmeasuredRegion);
						}
					} else {
						args = new MapViewSurveyTool.RequestPosEventArgs(p, position, MapViewSurveyTool.PosType.OuterRegion);
					}
				}
			}

			return args;
		}

		/// <summary>
		///   <para>Performs element rendering using specified <see cref="T:LorlaTo.Views.Controls.MapViewRenderer" /> instance within specified <see cref="T:LorlaTo.Views.Controls.MapViewNavigator" />.</para>
		/// </summary>
		/// <param name="renderer">
		///   <para>The instance of <see cref="T:LorlaTo.Views.Controls.MapViewRenderer" /> to use to perform real element rendering.</para>
		/// </param>
		/// <param name="navigator">
		///   <para>The instance of <see cref="T:LorlaTo.Views.Controls.MapViewNavigator" /> to use to determine logically visible region of element.</para>
		/// </param>
		/// <exception cref="BaseFramework.Core.Exceptions.ParameterException">
		///   <para>Argument <paramref name="renderer" /> was <c>null</c>.</para>
		///   <para>-OR-</para>
		///   <para>Argument <paramref name="navigator" /> was <c>null</c>.</para>
		/// </exception >
		public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			if (renderer == null) {
				throw new ParameterException(nameof(renderer), renderer);
			}
			if (navigator == null) {
				throw new ParameterException(nameof(navigator), navigator);
			}

			this.m_SurveyElement.Render(renderer, navigator);
		}

		/// <summary>
		///   <para>Catches the <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool.HoverPosEventArgs" />, which is raised when <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" />
		///   determines, that cursor is moving above some position.</para>
		/// </summary>
		/// <param name="args">
		///   <para>The instance of <see cref="T:MapViewSurveyTool.HoverPosEventArgs" />, which contains event information.</para>
		/// </param>
		/// <exception cref="BaseFramework.Core.Exceptions.ParameterException">
		///   <para>Argument <paramref name="args" /> was <c>null</c>.</para>
		/// </exception >
		/// <seealso cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosHovered" />
		/// <seealso cref="T:LorlaTo.Views.Controls.MapViewSurveyTool.HoverPosEventArgs" />
		protected virtual void OnPosHovered(MapViewSurveyTool.HoverPosEventArgs args)
		{
			if (args == null) {
				throw new ParameterException(nameof(args), args);
			}

			this.PosHovered?.Invoke(this, args);
		}

		/// <summary>
		///   <para>Catches the <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool.RequestPosEventArgs" />, which is raised when <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" />
		///   determines, that left mouse button was pressed above some position.</para>
		/// </summary>
		/// <param name="args">
		///   <para>The instance of <see cref="T:MapViewSurveyTool.RequestPosEventArgs" />, which contains event information.</para>
		/// </param>
		/// <exception cref="BaseFramework.Core.Exceptions.ParameterException">
		///   <para>Argument <paramref name="args" /> was <c>null</c>.</para>
		/// </exception >
		/// <seealso cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosLeftRequested" />
		/// <seealso cref="T:LorlaTo.Views.Controls.MapViewSurveyTool.RequestPosEventArgs" />
		protected virtual void OnPosLeftRequested(MapViewSurveyTool.RequestPosEventArgs args)
		{
			if (args == null) {
				throw new ParameterException(nameof(args), args);
			}

			this.PosLeftRequested?.Invoke(this, args);
		}

		/// <summary>
		///   <para>Catches the <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool.RequestPosEventArgs" />, which is raised when <see cref="T:LorlaTo.Views.Controls.MapViewSurveyTool" />
		///   determines, that right mouse button was pressed above some position.</para>
		/// </summary>
		/// <param name="args">
		///   <para>The instance of <see cref="T:MapViewSurveyTool.RequestPosEventArgs" />, which contains event information.</para>
		/// </param>
		/// <exception cref="BaseFramework.Core.Exceptions.ParameterException">
		///   <para>Argument <paramref name="args" /> was <c>null</c>.</para>
		/// </exception >
		/// <seealso cref="E:LorlaTo.Views.Controls.MapViewSurveyTool.PosRightRequested" />
		/// <seealso cref="T:LorlaTo.Views.Controls.MapViewSurveyTool.RequestPosEventArgs" />
		protected virtual void OnPosRightRequested(MapViewSurveyTool.RequestPosEventArgs args)
		{
			if (args == null) {
				throw new ParameterException(nameof(args), args);
			}

			this.PosRightRequested?.Invoke(this, args);
		}

		private void Element_Invalidated(Object sender, EventArgs args)
		{
			this.RaiseInvalidatedEvent();
		}
	}
}
