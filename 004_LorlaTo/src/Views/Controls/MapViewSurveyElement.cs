using System;

using BaseFramework.Core.Exceptions;

using LorlaTo.Core.Data.Survey;

namespace LorlaTo.Views.Controls
{
	/// <summary>
	///   <para>Describes the grouped <see cref="T:LorlaTo.Views.Controls.MapViewElement" /> instance,
	///   which represents a part of application's survey map.</para>
	/// </summary>
	/// <seealso cref="T:LorlaTo.Views.Controls.MapViewElement" />
	/// <seealso cref="T:LorlaTo.Views.Controls.MapViewCommonElement" />
	public class MapViewSurveyElement : MapViewCommonElement
	{
		private bool m_IsDisposed;
		private bool m_IsSurveyingEnabled;

		private MapViewRegionElement m_SurveyedRegionElement;
		private MapViewVisualizationElement m_VisualizationElement;
		private MapViewTriangulationElement m_TriangulationElement;
		private MapViewDataRouteElement m_DataRouteElement;
		private MapViewMarkersElement<AccessPointDescription> m_MarkersElement;
		private MapViewScanMarkerElement m_ScanMarkerElement;

		/// <summary>
		///   <para>Gets or sets a value indicating whether user are allowed to interact with survey.</para>
		/// </summary>
		/// <value>
		///   <para>Returns <c>true</c> if user are allowed to interact with survey; otherwise, <c>false</c>.</para>
		///   <para>The default value is <c>true</c>.</para>
		/// </value>
		public bool IsSurveyingEnabled {
			get { return this.m_IsSurveyingEnabled; }
			set {
				if (this.m_IsSurveyingEnabled != value) {
					this.m_IsSurveyingEnabled = value;

					// This invalidates because the flag switches which children Render draws.
					this.RaiseInvalidatedEvent();
					this.RaisePropertyChangedEvent("IsSurveyingEnabled");
				}
			}
		}

		/// <summary>
		///   <para>Gets or sets <see cref="P:LorlaTo.Views.Controls.MapViewSurveyElement.SurveyedRegionElement" /> for current <see cref="T:LorlaTo.Views.Controls.MapViewSurveyElement" />.</para>
		/// </summary>
		/// <value>
		///   <para>The instance of <see cref="P:LorlaTo.Views.Controls.MapViewSurveyElement.SurveyedRegionElement" /> which represents surveyed region,
		///   for current <see cref="T:LorlaTo.Views.Controls.MapViewSurveyElement" />.</para>
		///   <para>The default value is <c>null</c>.</para>
		/// </value>
		public MapViewRegionElement SurveyedRegionElement {
			get { return this.m_SurveyedRegionElement; }
			set {
				if (this.m_SurveyedRegionElement != value) {
					// The handler is detached from the old child before replacing it, so a
					// replaced child can no longer trigger repaints of this element. Assigning the
					// same instance does nothing. The same pattern is repeated in the setters
					// below.
					if (this.m_SurveyedRegionElement != null) {
						this.m_SurveyedRegionElement.Invalidated -= this.Element_Invalidated;
					}

					this.m_SurveyedRegionElement = value;

					if (this.m_SurveyedRegionElement != null) {
						this.m_SurveyedRegionElement.Invalidated += this.Element_Invalidated;
					}

					this.RaiseInvalidatedEvent();
					this.RaisePropertyChangedEvent("SurveyedRegionElement");
				}
			}
		}

		/// <summary>
		///   <para>Gets or sets <see cref="T:LorlaTo.ViewModels.VisualizationViewModel" /> property for current <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		/// </summary>
		/// <value>
		///   <para>The instance of <see cref="T:LorlaTo.ViewModels.VisualizationViewModel" />, for current <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		///   <para>The default value is <c>null</c>.</para>
		/// </value>
		public override MapViewVisualizationElement VisualizationElement {
			get { return this.m_VisualizationElement; }
			set {
				if (this.m_VisualizationElement != value) {
					if (this.m_VisualizationElement != null) {
						this.m_VisualizationElement.Invalidated -= this.Element_Invalidated;
					}

					this.m_VisualizationElement = value;

					if (this.m_VisualizationElement != null) {
						this.m_VisualizationElement.Invalidated += this.Element_Invalidated;
					}

					this.RaiseInvalidatedEvent();
					this.RaisePropertyChangedEvent("VisualizationElement");
				}
			}
		}

		/// <summary>
		///   <para>Gets or sets <see cref="P:LorlaTo.Views.Controls.MapViewSurveyElement.TriangulationElement" /> for current <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		/// </summary>
		/// <value>
		///   <para>The instance of <see cref="P:LorlaTo.Views.Controls.MapViewSurveyElement.TriangulationElement" />,
		///   for current <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		///   <para>The default value is <c>null</c>.</para>
		/// </value>
		public MapViewTriangulationElement TriangulationElement {
			get { return this.m_TriangulationElement; }
			set {
				if (this.m_TriangulationElement != value) {
					if (this.m_TriangulationElement != null) {
						this.m_TriangulationElement.Invalidated -= this.Element_Invalidated;
					}

					this.m_TriangulationElement = value;

					if (this.m_TriangulationElement != null) {
						this.m_TriangulationElement.Invalidated += this.Element_Invalidated;
					}

					this.RaiseInvalidatedEvent();
					this.RaisePropertyChangedEvent("TriangulationElement");
				}
			}
		}

		/// <summary>
		///   <para>Gets or sets <see cref="P:LorlaTo.Views.Controls.MapViewSurveyElement.DataRouteElement" /> for current <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		/// </summary>
		/// <value>
		///   <para>The instance of <see cref="P:LorlaTo.Views.Controls.MapViewSurveyElement.DataRouteElement" />, for current <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		///   <para>The default value is <c>null</c>.</para>
		/// </value>
		public MapViewDataRouteElement DataRouteElement {
			get { return this.m_DataRouteElement; }
			set {
				if (this.m_DataRouteElement != value) {
					if (this.m_DataRouteElement != null) {
						this.m_DataRouteElement.Invalidated -= this.Element_Invalidated;
					}

					this.m_DataRouteElement = value;

					if (this.m_DataRouteElement != null) {
						this.m_DataRouteElement.Invalidated += this.Element_Invalidated;
					}

					this.RaiseInvalidatedEvent();
					this.RaisePropertyChangedEvent("DataRouteElement");
				}
			}
		}

		/// <summary>
		///   <para>Gets or sets <see cref="P:LorlaTo.Views.Controls.MapViewSurveyElement.MarkersElement" /> for current <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		/// </summary>
		/// <value>
		///   <para>The instance of <see cref="P:LorlaTo.Views.Controls.MapViewSurveyElement.MarkersElement" />, for current <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		///   <para>The default value is <c>null</c>.</para>
		/// </value>
		public MapViewMarkersElement<AccessPointDescription> MarkersElement {
			get { return this.m_MarkersElement; }
			set {
				if (this.m_MarkersElement != value) {
					if (this.m_MarkersElement != null) {
						this.m_MarkersElement.Invalidated -= this.Element_Invalidated;
					}

					this.m_MarkersElement = value;

					if (this.m_MarkersElement != null) {
						this.m_MarkersElement.Invalidated += this.Element_Invalidated;
					}

					this.RaiseInvalidatedEvent();
					this.RaisePropertyChangedEvent("MarkersElement");
				}
			}
		}

		/// <summary>
		///   <para>Gets or sets <see cref="P:LorlaTo.Views.Controls.MapViewSurveyElement.ScanMarkerElement" /> for current <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		/// </summary>
		/// <value>
		///   <para>The instance of <see cref="P:LorlaTo.Views.Controls.MapViewSurveyElement.ScanMarkerElement" />,
		///   for current <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		///   <para>The default value is <c>null</c>.</para>
		/// </value>
		public MapViewScanMarkerElement ScanMarkerElement {
			get { return this.m_ScanMarkerElement; }
			set {
				if (this.m_ScanMarkerElement != value) {
					if (this.m_ScanMarkerElement != null) {
						this.m_ScanMarkerElement.Invalidated -= this.Element_Invalidated;
					}

					this.m_ScanMarkerElement = value;

					if (this.m_ScanMarkerElement != null) {
						this.m_ScanMarkerElement.Invalidated += this.Element_Invalidated;
					}

					this.RaiseInvalidatedEvent();
					this.RaisePropertyChangedEvent("ScanMarkerElement");
				}
			}
		}

		/// <summary>
		///   <para>Initializes a new instance of the <see cref="T:MapViewSurveyElement" /> class.</para>
		/// </summary>
		public MapViewSurveyElement()
		{
			this.m_IsDisposed = false;
			this.m_IsSurveyingEnabled = true;
			
			this.m_SurveyedRegionElement = null;
			this.m_VisualizationElement = null;
			this.m_TriangulationElement = null;
			this.m_DataRouteElement = null;
			this.m_MarkersElement = null;
			this.m_ScanMarkerElement = null;
		}

		/// <summary>
		///   <para>Releases all resources which are used by current instance of <see cref="T:LorlaTo.Views.Controls.MapViewElement" />.</para>
		/// </summary>
		public override void Dispose()
		{
			// The flag makes children be disposed and nulled only once, but base.Dispose still
			// runs on every call. Children are released before the base element.
			if (!this.m_IsDisposed) {
				this.m_ScanMarkerElement?.Dispose();
				this.m_ScanMarkerElement = null;

				this.m_MarkersElement?.Dispose();
				this.m_MarkersElement = null;

				this.m_DataRouteElement?.Dispose();
				this.m_DataRouteElement = null;

				this.m_TriangulationElement?.Dispose();
				this.m_TriangulationElement = null;

				this.m_VisualizationElement?.Dispose();
				this.m_VisualizationElement = null;

				this.m_SurveyedRegionElement?.Dispose();
				this.m_SurveyedRegionElement = null;

				this.m_IsDisposed = true;
			}

			base.Dispose();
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

			base.Render(renderer, navigator);

			if (this.IsVisible) {
				// The two modes draw disjoint sets of children. In each branch the order is the
				// paint order, so later children are drawn over earlier ones.
				if (this.m_IsSurveyingEnabled) {
					this.m_SurveyedRegionElement?.Render(renderer, navigator);
					this.m_DataRouteElement?.Render(renderer, navigator);

					this.m_ScanMarkerElement?.Render(renderer, navigator);
				} else {
					this.m_VisualizationElement?.Render(renderer, navigator);
					this.m_TriangulationElement?.Render(renderer, navigator);

					// The route is drawn in this mode only when there is no triangulation element.
					if (this.m_TriangulationElement == null) {
						this.m_DataRouteElement?.Render(renderer, navigator);
					}

					this.m_MarkersElement?.Render(renderer, navigator);
				}
			}
		}

		/// <summary>
		/// Any child invalidation is forwarded as this element's own, so a single subscription on
		/// the group covers all children.
		/// </summary>
		private void Element_Invalidated(Object sender, EventArgs args)
		{
			this.RaiseInvalidatedEvent();
		}
	}
}
