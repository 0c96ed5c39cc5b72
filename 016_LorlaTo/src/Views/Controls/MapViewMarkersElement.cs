using BaseFramework.Core.Exceptions;
using LorlaTo.Models.Wireless.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// The <see cref="MapViewMarkersElement"/> class represents markers of acc points on the project map.
    /// </summary>
    public class MapViewMarkersElement : MapViewElement
    {
        // Determines whether the element was disposed
        private bool m_IsDisposed;    // = false;

        // Markers' elements
        private readonly MapViewElementCollection m_Markers;

        // Show labels
        private bool m_IsLabelsVisible;   // = true

        /// <summary>
        /// The <see cref="MapViewMarkersElement.IsLabelsVisible"/> property gets or sets flag whether markers' labels are visible.
        /// </summary>
        public bool IsLabelsVisible
        {
            // The value only changes what Render draws, so toggling it invalidates the element and
            // the next render rebuilds the label layout.
            get
            {
                return m_IsLabelsVisible;
            }
            set
            {
                // Setting the same value raises no Invalidated event, so repeated assignments
                // cause no redraw.
                if (m_IsLabelsVisible != value)
                {
                    m_IsLabelsVisible = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        // Cached geometries of the rendered markers with their elements
        private List<(Geometry geometry, MapViewRouterElement element)> m_GeometryMarkers;  // = null

        /// <summary>
        /// The <see cref="MapViewMarkersElement.Markers"/> property gets markers' elements.
        /// </summary>
        public MapViewElementCollection Markers
        {
            get
            {
                return m_Markers;
            }
        }

        /// <summary>
        /// Initializes a new instance of the MapViewMarkersElement class
        /// with specified markers.
        /// </summary>
        /// <param name="markers">
        /// The markers that are contained in this <see cref="MapViewMarkersElement"/>.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="markers"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ParameterException">
        /// <paramref name="markers"/> contains <see langword="null"/>.
        /// </exception>
        public MapViewMarkersElement(List<MapViewElement> markers)
        {
            // A null list is rejected before any field is set, so a failed construction leaves no
            // event subscriptions behind.
            if (markers is null)
            {
                throw new ParameterException(nameof(markers), markers);
            }
            m_IsDisposed = false;
            m_Markers = new MapViewElementCollection();
            m_IsLabelsVisible = true;
            m_GeometryMarkers = null;

            // Copy items from different collection
            foreach (MapViewRouterElement item in markers)
            {
                // The null check comes inside the loop, so items before the first null are already
                // added and subscribed when the exception is thrown.
                if (item is null)
                {
                    throw new ParameterException(nameof(markers), markers);
                }
                if (item is MapViewRouterElement element)
                {
                    m_Markers.Add(element);
                    element.Invalidated += Element_Invalidated;
                }
            }
            // Set event handlers for collection adding and removing
            m_Markers.Added += Markers_Added;
            m_Markers.Removed += Markers_Removed;
        }

        /// <summary>
        /// Releases all resources used by this <see cref="MapViewMarkersElement"/> element.
        /// </summary>
        public void Dispose()
        {
            // The flag makes a second call do nothing, so markers are never unsubscribed or
            // disposed twice.
            if (!m_IsDisposed)
            {
                // Dispose each marker
                foreach (MapViewElement element in m_Markers)
                {
                    // Each marker is unsubscribed before it is disposed, so anything it raises
                    // while being disposed no longer reaches this element.
                    element.Invalidated -= Element_Invalidated;

                    if (element is MapViewRouterElement markerElement)
                    {
                        markerElement.Dispose();
                    }
                }
                // Relieve the collection
                m_Markers.Clear();
                // Release geometry markers
                m_GeometryMarkers = null;

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Handles the Added event of the collection of markers.
        /// </summary>
        private void Markers_Added(object sender, MapViewElementEventArgs args)
        {
            // Every marker added to the collection later is subscribed here, mirroring the
            // subscriptions made in the constructor.
            RaiseInvalidatedEvent();
            // Set event handler for marker invalidating
            args.Element.Invalidated += Element_Invalidated;
        }

        /// <summary>
        /// Handles the Removed event of the collection of markers.
        /// </summary>
        private void Markers_Removed(object sender, MapViewElementEventArgs args)
        {
            // A removed marker is unsubscribed, so changes to it no longer redraw this element.
            RaiseInvalidatedEvent();
            // Remove event handler for marker invalidating
            args.Element.Invalidated -= Element_Invalidated;
        }

        /// <summary>
        /// Handles the Invalidated event of the elements in the collection of <see cref="m_Markers"></see>.
        /// </summary>
        private void Element_Invalidated(object sender, EventArgs args)
        {
            RaiseInvalidatedEvent();
        }

        /// <summary>
        /// Gets a list of accessPoint's markers for marker that are located under the specified position in user interface coordinates.
        /// </summary>
        /// <param name="position">
        /// A <see cref="Point"/> that specifies position relative to the element coordinates.
        /// </param>
        public List<MapViewRouterElement> HitTest(Point position)
        {
            // HitTest reads only the geometries saved by the last Render; before the first Render
            // it returns an empty list rather than throwing.
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Several markers can overlap, so every geometry that contains the point is returned
            // in render order, not just the first hit.
            if (m_GeometryMarkers is object)
            {
                var result = new List<MapViewRouterElement>(m_GeometryMarkers.Count);

                foreach ((Geometry geometry, MapViewRouterElement element) in m_GeometryMarkers)
                {
                    if (geometry.FillContains(position))
                    {
                        result.Add(element);
                    }
                }
                return result;
            }
            else
            {
                return new List<MapViewRouterElement>();
            }
        }

        /// <summary>
        /// Draws this <see cref="MapViewElement"/> using specified renderer.
        /// </summary>
        /// <param name="renderer">
        /// A <see cref="MapViewRenderer"/> to use for drawing operations.
        /// </param>
        /// <param name="navigator">
        /// A <see cref="MapViewNavigator"/> that represents a navigator to coordinate system of parent element.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="renderer"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ParameterException">
        /// <paramref name="navigator"/> is <see langword="null"/>.
        /// </exception>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            // Render rebuilds m_GeometryMarkers each time, so hit testing always matches the most
            // recent frame.
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            if (renderer is null)
            {
                throw new ParameterException(nameof(renderer), renderer);
            }
            if (navigator is null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            // Prepare resources
            Brush brushWhite = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
            Pen penBlackAlpha = new Pen(new SolidColorBrush(Color.FromArgb(0x32, 0x00, 0x00, 0x00)), 4.0);

            // One scale is used for both axes; with DpiScaleX 1.25 and DpiScaleY 1.5 it is 1.375.
            double dpiScale = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2.0;

            // Prepare fonts
            Typeface typefaceSmallBold = new Typeface(renderer.TypefaceDefault.FontFamily,
                renderer.TypefaceDefault.Style, FontWeights.Bold, renderer.TypefaceDefault.Stretch);

            // Cache of labels rectangles for automatic arrangement
            List<Rect> rectangleCache;
            // The rectangle cache exists only when labels are shown, and every later use of it
            // sits behind the same flag.
            if (m_IsLabelsVisible)
            {
                rectangleCache = new List<Rect>(m_Markers.Count);
            }
            else
            {
                rectangleCache = null;
            }
            // Cache of markers geometries
            m_GeometryMarkers = new List<(Geometry geometry, MapViewRouterElement element)>(m_Markers.Count);

            // Draw markers
            foreach (MapViewRouterElement element in m_Markers)
            {
                // It's necessary to check visibility only for rendering, but not for coordinate system alignment, thus this isn't contained in the function
                if (element.IsChecked && element.AccessPointElements.Count > 0)
                {
                    // An element whose access points have no markers still gets an entry, with an
                    // empty geometry that no point hits.
                    Geometry geometry = Geometry.Empty;

                    // Align marker's position with the bird view
                    Point position = navigator.GetTargetCoords(element.PointCenterCur);

                    // Each later marker of the same element is shifted by (2, 2) from the previous
                    // one, so stacked access points stay visible as a cascade.
                    foreach (MapViewAccessPointElement accessPointElement in element.AccessPointElements.Where(o => o is MapViewAccessPointElement))
                    {
                        if (accessPointElement.Marker is object)
                        {
                            // Measure
                            double sizeHalf = Math.Round(((accessPointElement.Marker.Size.Width / 2.0) * dpiScale)) / dpiScale;

                            // Align
                            double x;
                            // Coordinates are rounded in device pixels and converted back; at
                            // scale 1.5 a position of 10.2 becomes 15 device pixels, that is 10.0.
                            x = Math.Round(((position.X - sizeHalf) * dpiScale)) / dpiScale;
                            double y;
                            y = Math.Round(((position.Y - sizeHalf) * dpiScale)) / dpiScale;

                            // Every marker rectangle goes into the label cache, so labels are
                            // pushed away from markers as well as from other labels.
                            Rect rectangleMarker = new Rect(x, y, sizeHalf * 2.0, sizeHalf * 2.0);

                            BitmapSource markerSource = accessPointElement.Marker.GetImageSourceFor(renderer.DpiScale);
                            GuidelineSet guidelinesMarker = new GuidelineSet();
                            guidelinesMarker.GuidelinesX.Add(x);
                            guidelinesMarker.GuidelinesY.Add(y);
                            // The guideline set snaps the image edges to device pixels so markers
                            // do not look blurred.
                            renderer.Context.PushGuidelineSet(guidelinesMarker);
                            renderer.Context.DrawImage(markerSource, rectangleMarker);
                            renderer.Context.Pop();

                            if (m_IsLabelsVisible)
                            {
                                rectangleCache.Add(rectangleMarker);
                            }

                            // Combine markers shapes
                            geometry = Geometry.Combine(geometry, new RectangleGeometry(rectangleMarker),
                                    GeometryCombineMode.Union, Transform.Identity);

                            // Shift the next marker next to the previous one
                            position = position + new Vector(2.0, 2.0);
                        }
                    }
                    // Cache geometry marker for its gravity center point element
                    m_GeometryMarkers.Add((geometry, element));
                }
            }
            // Draw labels
            if (m_IsLabelsVisible)
            {
                // Labels are drawn in a second pass after all markers, so no marker is painted
                // over a label and every marker rectangle is already in the cache.
                foreach (MapViewRouterElement element in m_Markers)
                {
                    if (element.IsChecked && element.AccessPointElements.Count > 0)
                    {
                        // Align label's position with the bird view
                        Point position = navigator.GetTargetCoords(element.PointCenterCur);

                        foreach (MapViewAccessPointElement accessPointElement in element.AccessPointElements.Where(o => o is MapViewAccessPointElement))
                        {
                            // Access points without a marker or a name get no label, matching the
                            // first pass that skips markers which are null.
                            if (accessPointElement.Marker is object
                                && !string.IsNullOrEmpty(accessPointElement.Name))
                            {
                                // Cut the name if it's longer than 32 chars, add ellipsis sign
                                var formatted = renderer.GetFormattedText(accessPointElement.Name.Length <= 32
                                    ? accessPointElement.Name
                                    : accessPointElement.Name.Substring(0, 31) + "…",
                                    typefaceSmallBold, 12.0, brushWhite);

                                // Measure
                                double sizeHalf = Math.Round(((accessPointElement.Marker.Size.Width / 2.0) * dpiScale)) / dpiScale;

                                // Colliding labels handling
                                Rect rectangleLabel;
                                {
                                    double x;
                                    // The label is centred horizontally under the marker and
                                    // starts 2 units below the marker's bottom edge.
                                    x = Math.Round(((position.X - formatted.Width / 2.0) * dpiScale)) / dpiScale;
                                    double y;
                                    y = Math.Round(((position.Y + sizeHalf + 2.0) * dpiScale)) / dpiScale;
                                    rectangleLabel = new Rect(x, y, formatted.Width, formatted.Height);

                                    bool isChecking;
                                    // After each shift the whole cache is scanned again from the
                                    // start, since moving down can create a new overlap with an
                                    // earlier rectangle; labels only ever move downward.
                                    do
                                    {
                                        isChecking = false;

                                        foreach (Rect rectangle in rectangleCache)
                                        {
                                            if (rectangle.IntersectsWith(rectangleLabel))
                                            {
                                                isChecking = true;

                                                // Shift the label below the overlapping rectangle,
                                                // with respect to line height
                                                rectangleLabel.Y = Math.Round(((rectangle.Bottom + 1) * dpiScale)) / dpiScale;
                                                break;
                                            }
                                        }
                                    } while (isChecking);
                                    // Each placed label joins the cache, so later labels avoid it
                                    // too.
                                    rectangleCache.Add(rectangleLabel);
                                }
                                // New geometry for outline text rendering
                                var geometryText = formatted.BuildGeometry(rectangleLabel.Location);

                                GuidelineSet guidelinesText = new GuidelineSet();
                                guidelinesText.GuidelinesX.Add(geometryText.Bounds.Left);
                                guidelinesText.GuidelinesY.Add(geometryText.Bounds.Top);
                                renderer.Context.PushGuidelineSet(guidelinesText);
                                // The translucent 4-unit outline is drawn first and the white fill
                                // on top, so text stays legible over any background.
                                renderer.Context.DrawGeometry(null, penBlackAlpha, geometryText);
                                renderer.Context.DrawGeometry(brushWhite, null, geometryText);
                                renderer.Context.Pop();
                            }
                        }
                    }
                }
            }
        }
    }
}
