/*
 * Draws a pannable, zoomable map with a ruler along the top and left edges, a tool overlay on top
 * of the map, and a scroll-bar child placed inside the rulers. All view state lives in a
 * navigator: the Bundle's navigator when a Bundle is set, otherwise a built-in default one. Input
 * and tools change that live navigator (m_Navigator). A zoom animator follows it and exposes
 * Current, the possibly mid-animation state that is actually drawn and hit-tested. Navigator
 * events drive the animator, and the animator's Changed event drives redraws and scroll-bar
 * updates. Tool hover and hit testing are refreshed lazily at the start of OnRender. Two flags,
 * m_IsUpdatingViewport and m_IsSynchronizingNavigator, mark changes the control makes itself so
 * that its own event handlers do not react to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;
using Thickness = System.Windows.Thickness;
using Vector = System.Windows.Vector;

namespace LorlaTo.Controls {
    using Visual = System.Windows.Media.Visual; // the namespace LorlaTo.Visual (the Windows Forms screens) would hide it here
    /// <summary>
    /// Has exactly one visual and logical child, the scroll bars; everything else is drawn directly
    /// in OnRender.
    /// </summary>
    public class MapView : System.Windows.FrameworkElement {
        /// <summary>
        /// Width of the top ruler and the left ruler in device-independent units. The map viewport
        /// therefore starts at (30, 30), and the hard-coded 30.5 guidelines in RenderMapRules
        /// depend on this value.
        /// </summary>
        public const double RULE_THICKNESS = 30.0;

        /// <summary>
        /// Every property registered with AffectsRender triggers a redraw. Through
        /// OnPropertyChanged it also invalidates every cached heatmap scene.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register("BackgroundBrush", typeof(Brush), typeof(MapView), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(255, 255, 255)), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(MapView), new FrameworkPropertyMetadata(new FontFamily("Segoe UI"), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty FontStyleProperty = DependencyProperty.Register("FontStyle", typeof(FontStyle), typeof(MapView), new FrameworkPropertyMetadata(FontStyles.Normal, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty FontWeightProperty = DependencyProperty.Register("FontWeight", typeof(FontWeight), typeof(MapView), new FrameworkPropertyMetadata(FontWeights.Normal, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty FontStretchProperty = DependencyProperty.Register("FontStretch", typeof(FontStretch), typeof(MapView), new FrameworkPropertyMetadata(FontStretches.Normal, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty IsMapImageVisibleProperty = DependencyProperty.Register("IsMapImageVisible", typeof(bool), typeof(MapView), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Multiplied by the navigator's Scale to get ruler pixels per map unit. The ruler labels
        /// count in these units.
        /// </summary>
        public static readonly DependencyProperty MapScaleProperty = DependencyProperty.Register("MapScale", typeof(double), typeof(MapView), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty MapPhysicalUnitNameProperty = DependencyProperty.Register("MapPhysicalUnitName", typeof(string), typeof(MapView), new FrameworkPropertyMetadata("m", FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty MapFrameBrushProperty = DependencyProperty.Register("MapFrameBrush", typeof(Brush), typeof(MapView), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(245, 245, 245)), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty RuleBackgroundBrushProperty = DependencyProperty.Register("RuleBackgroundBrush", typeof(Brush), typeof(MapView), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(255, 255, 255)), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty RuleBorderBrushProperty = DependencyProperty.Register("RuleBorderBrush", typeof(Brush), typeof(MapView), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(200, 200, 200)), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty RuleCursorTickBrushProperty = DependencyProperty.Register("RuleCursorTickBrush", typeof(Brush), typeof(MapView), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(80, 80, 80)), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty RuleTextBrushProperty = DependencyProperty.Register("RuleTextBrush", typeof(Brush), typeof(MapView), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(0, 0, 0)), FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Setting a tool deactivates the previous one, activates the new one and hooks its
        /// Invalidated event; see ToolPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ToolProperty = DependencyProperty.Register("Tool", typeof(MapViewTool), typeof(MapView), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(MapView.ToolPropertyChanged)));
        /// <summary>
        /// The assigned menu is positioned relative to this control at MenuPosition, and its IsOpen
        /// is bound two-way to IsMenuOpen.
        /// </summary>
        public static readonly DependencyProperty MenuProperty = DependencyProperty.Register("Menu", typeof(ContextMenu), typeof(MapView), new FrameworkPropertyMetadata(new PropertyChangedCallback(MapView.MenuPropertyChanged)));
        public static readonly DependencyProperty MenuPositionProperty = DependencyProperty.Register("MenuPosition", typeof(Point), typeof(MapView), new FrameworkPropertyMetadata(new Point(), new PropertyChangedCallback(MapView.MenuPositionPropertyChanged)));
        public static readonly DependencyProperty IsMenuOpenProperty = DependencyProperty.Register("IsMenuOpen", typeof(bool), typeof(MapView), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Supplies the map image and the navigator that replaces the default one while a Bundle is
        /// set.
        /// </summary>
        public static readonly DependencyProperty BundleProperty = DependencyProperty.Register(nameof(Bundle), typeof(MapViewBundle), typeof(MapView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(BundlePropertyChanged)));

        /// <summary>
        /// Used as m_Navigator whenever Bundle is null.
        /// </summary>
        private readonly MapViewNavigator m_DefaultNavigator;
        /// <summary>
        /// Its Current navigator is what gets drawn. During an animated zoom it trails m_Navigator;
        /// otherwise it is kept in step through Synchronize.
        /// </summary>
        private readonly MapViewZoomAnimator m_ZoomAnimator;
        /// <summary>
        /// Heatmap scenes cached per element. They are only created while a zoom animation runs,
        /// and any scene not rendered during a frame is disposed at the end of that frame.
        /// </summary>
        private readonly Dictionary<MapViewVisualizationElement, MapViewScene> m_HeatmapScenes;
        /// <summary>
        /// Elements rendered during the current OnRender pass; cleared at the start of each pass.
        /// </summary>
        private readonly HashSet<MapViewVisualizationElement> m_RenderedHeatmaps;
        /// <summary>
        /// Scratch list used to remove scenes after enumerating the dictionary, because the
        /// dictionary cannot be changed while it is being enumerated.
        /// </summary>
        private readonly List<MapViewVisualizationElement> m_UnusedHeatmaps;
        /// <summary>
        /// Created once so that OnRender does not allocate a new delegate every frame.
        /// </summary>
        private readonly Action<MapViewRenderer, MapViewNavigator, MapViewVisualizationElement> m_RenderHeatmap;
        private readonly MapViewScrollBars m_ScrollBars;
        /// <summary>
        /// The live navigator, either m_DefaultNavigator or Bundle.Navigator. Input, tool callbacks
        /// and interaction contexts all change this one.
        /// </summary>
        private MapViewNavigator m_Navigator;
        /// <summary>
        /// True while the control itself resizes the navigator's target rectangle. While set, tools
        /// cannot block zoom, zoom is not animated and scroll bars are not updated.
        /// </summary>
        private bool m_IsUpdatingViewport;
        /// <summary>
        /// True while the control writes into m_Navigator itself. Navigator_Navigated ignores
        /// events raised during that time.
        /// </summary>
        private bool m_IsSynchronizingNavigator;
        /// <summary>
        /// True when the tool has not been rendered since it, the view or the tool instance
        /// changed. UpdateToolInteraction renders it off-screen before asking it for hit-test
        /// results.
        /// </summary>
        private bool m_IsToolRenderingRequired;
        /// <summary>
        /// Set by RequestToolInteractionUpdate and consumed by UpdateToolInteraction at the next
        /// OnRender.
        /// </summary>
        private bool m_IsToolInteractionUpdateRequired;
        /// <summary>
        /// True from a left press on the control until the matching left release. The mouse is
        /// captured for this whole time.
        /// </summary>
        private bool m_IsDragCaptured;
        /// <summary>
        /// Position the last drag delta was measured from. It moves forward after each reported
        /// movement.
        /// </summary>
        private Point m_DragCapturePosition;
        private Point m_PointerPosition;
        /// <summary>
        /// True when the last known pointer position lies inside the control's bounds, rulers
        /// included.
        /// </summary>
        private bool m_IsPointerOverMap;
        /// <summary>
        /// What the tool wants to do with a drag starting at the current pointer position. When it
        /// is null, a left drag pans the view.
        /// </summary>
        private MapViewTool.DragCaptureRequest m_DragCaptureRequest;
        /// <summary>
        /// Set once a drag has moved more than 5 pixels. It turns the left release into a drag end
        /// instead of a click.
        /// </summary>
        private bool m_IsDragged;
        /// <summary>
        /// Records whether the last left or right press had a click count of two or more. It is
        /// passed to the tool's click handlers on release.
        /// </summary>
        private bool m_IsDoubleClicked;

        public Brush BackgroundBrush {
            get {
                return (Brush) this.GetValue(MapView.BackgroundBrushProperty);
            }
            set {
                this.SetValue(MapView.BackgroundBrushProperty, value);
            }
        }

        public FontFamily FontFamily {
            get {
                return (FontFamily) this.GetValue(MapView.FontFamilyProperty);
            }
            set {
                this.SetValue(MapView.FontFamilyProperty, value);
            }
        }

        public FontStyle FontStyle {
            get {
                return (FontStyle) this.GetValue(MapView.FontStyleProperty);
            }
            set {
                this.SetValue(MapView.FontStyleProperty, value);
            }
        }

        public FontWeight FontWeight {
            get {
                return (FontWeight) this.GetValue(MapView.FontWeightProperty);
            }
            set {
                this.SetValue(MapView.FontWeightProperty, value);
            }
        }

        public FontStretch FontStretch {
            get {
                return (FontStretch) this.GetValue(MapView.FontStretchProperty);
            }
            set {
                this.SetValue(MapView.FontStretchProperty, value);
            }
        }

        public bool IsMapImageVisible {
            get {
                return (bool) this.GetValue(MapView.IsMapImageVisibleProperty);
            }
            set {
                this.SetValue(MapView.IsMapImageVisibleProperty, value);
            }
        }

        public double MapScale {
            get {
                return (double) this.GetValue(MapView.MapScaleProperty);
            }
            set {
                this.SetValue(MapView.MapScaleProperty, value);
            }
        }

        public string MapPhysicalUnitName {
            get {
                return (string) this.GetValue(MapView.MapPhysicalUnitNameProperty);
            }
            set {
                this.SetValue(MapView.MapPhysicalUnitNameProperty, value);
            }
        }

        public Brush MapFrameBrush {
            get {
                return (Brush) this.GetValue(MapView.MapFrameBrushProperty);
            }
            set {
                this.SetValue(MapView.MapFrameBrushProperty, value);
            }
        }

        public Brush RuleBackgroundBrush {
            get {
                return (Brush) this.GetValue(MapView.RuleBackgroundBrushProperty);
            }
            set {
                this.SetValue(MapView.RuleBackgroundBrushProperty, value);
            }
        }

        public Brush RuleBorderBrush {
            get {
                return (Brush) this.GetValue(MapView.RuleBorderBrushProperty);
            }
            set {
                this.SetValue(MapView.RuleBorderBrushProperty, value);
            }
        }

        public Brush RuleCursorTickBrush {
            get {
                return (Brush) this.GetValue(MapView.RuleCursorTickBrushProperty);
            }
            set {
                this.SetValue(MapView.RuleCursorTickBrushProperty, value);
            }
        }

        public Brush RuleTextBrush {
            get {
                return (Brush) this.GetValue(MapView.RuleTextBrushProperty);
            }
            set {
                this.SetValue(MapView.RuleTextBrushProperty, value);
            }
        }

        public MapViewTool Tool {
            get {
                return (MapViewTool) this.GetValue(MapView.ToolProperty);
            }
            set {
                this.SetValue(MapView.ToolProperty, value);
            }
        }

        public ContextMenu Menu {
            get {
                return (ContextMenu) this.GetValue(MapView.MenuProperty);
            }
            set {
                this.SetValue(MapView.MenuProperty, value);
            }
        }

        public Point MenuPosition {
            get {
                return (Point) this.GetValue(MapView.MenuPositionProperty);
            }
            set {
                this.SetValue(MapView.MenuPositionProperty, value);
            }
        }

        public bool IsMenuOpen {
            get {
                return (bool) this.GetValue(MapView.IsMenuOpenProperty);
            }
            set {
                this.SetValue(MapView.IsMenuOpenProperty, value);
            }
        }

        public MapViewBundle Bundle {
            get {
                return (MapViewBundle) this.GetValue(MapView.BundleProperty);
            }
            set {
                this.SetValue(MapView.BundleProperty, value);
            }
        }

        /// <summary>
        /// Zero only while m_ScrollBars is still unassigned; from the end of the constructor the
        /// count is one.
        /// </summary>
        protected override int VisualChildrenCount {
            get {
                return this.m_ScrollBars != null ? 1 : 0;
            }
        }

        /// <summary>
        /// Yields the scroll bars so that they take part in logical-tree lookups such as resources
        /// and inherited properties.
        /// </summary>
        protected override IEnumerator LogicalChildren {
            get {
                yield return this.m_ScrollBars;
            }
        }

        public MapView() {
            this.m_DefaultNavigator = new MapViewNavigator();
            // Starts at the inner corner of the rulers with zero size. UpdateViewport gives it the
            // real size during the first arrange.
            this.m_DefaultNavigator.TargetRectangle = new Rect(RULE_THICKNESS, RULE_THICKNESS, 0.0, 0.0);
            this.m_Navigator = this.m_DefaultNavigator;
            this.m_ZoomAnimator = new MapViewZoomAnimator();
            // Makes the animator's Current match the navigator before anything is drawn.
            this.m_ZoomAnimator.Synchronize(this.m_Navigator);
            this.m_HeatmapScenes = new Dictionary<MapViewVisualizationElement, MapViewScene>();
            this.m_RenderedHeatmaps = new HashSet<MapViewVisualizationElement>();
            this.m_UnusedHeatmaps = new List<MapViewVisualizationElement>();
            this.m_RenderHeatmap = new Action<MapViewRenderer, MapViewNavigator, MapViewVisualizationElement>(this.RenderHeatmap);
            this.m_ScrollBars = new MapViewScrollBars();
            this.m_IsUpdatingViewport = false;
            this.m_IsSynchronizingNavigator = false;
            this.m_IsToolRenderingRequired = true;
            this.m_IsToolInteractionUpdateRequired = true;
            this.m_IsDragCaptured = false;
            this.m_DragCapturePosition = new Point(0.0, 0.0);
            this.m_PointerPosition = new Point(0.0, 0.0);
            this.m_IsPointerOverMap = false;
            this.m_DragCaptureRequest = null;
            this.m_IsDragged = false;
            this.m_IsDoubleClicked = false;
            // The scroll bars must be added as both a visual child and a logical child;
            // GetVisualChild and LogicalChildren report them.
            this.AddVisualChild(this.m_ScrollBars);
            this.AddLogicalChild(this.m_ScrollBars);
            MapViewRuleCursorTicks.Create(this);
            // Bundle navigators are hooked to the same handlers in BundlePropertyChanged.
            this.m_DefaultNavigator.Navigated += new EventHandler(this.Navigator_Navigated);
            this.m_DefaultNavigator.ZoomChanging += new EventHandler<MapViewZoomEventArgs>(this.Navigator_ZoomChanging);
            this.m_ZoomAnimator.Changed += new EventHandler(this.ZoomAnimator_Changed);
            this.m_ScrollBars.ScrollRequested += new EventHandler(this.ScrollBars_ScrollRequested);
            this.m_ScrollBars.ReservedSpaceChanged += new EventHandler(this.ScrollBars_ReservedSpaceChanged);
            // Loaded and Unloaded both snap the animator to the live navigator, so no animation
            // carries across these transitions.
            this.Loaded += new RoutedEventHandler(this.MapView_Loaded);
            this.Unloaded += new RoutedEventHandler(this.MapView_Unloaded);
        }

        /// <summary>
        /// Overrides the default style key so a theme style for MapView can be applied to this
        /// element.
        /// </summary>
        static MapView() {
            PropertyMetadata metadata = (PropertyMetadata) new FrameworkPropertyMetadata(typeof(MapView));
            MapView.DefaultStyleKeyProperty.OverrideMetadata(typeof(MapView), metadata);
        }

        /// <summary>
        /// Order matters here. The tool interaction is refreshed first, because it may render the
        /// tool off-screen and pick the drag request. Everything is then clipped to the control and
        /// the background is filled. Next the map and tool are clipped to the animated navigator's
        /// target rectangle and drawn, and stale heatmap scenes are dropped. That inner clip is
        /// popped before the rulers are drawn, because the rulers lie outside the target rectangle.
        /// </summary>
        protected override void OnRender(DrawingContext context) {
            base.OnRender(context);
            this.UpdateToolInteraction();
            Typeface typeface = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);
            // The heatmap callback is passed only during a zoom animation. Outside an animation
            // the renderer gets null, so no scenes are cached, and ZoomAnimator_Changed clears the
            // scenes when the animation ends.
            MapViewRenderer renderer = new MapViewRenderer(context, typeface, VisualTreeHelper.GetDpi(this), new Rect?(), this.m_ZoomAnimator.IsAnimating ? this.m_RenderHeatmap : (Action<MapViewRenderer, MapViewNavigator, MapViewVisualizationElement>) null);
            // All drawing uses the animated state, not m_Navigator.
            MapViewNavigator current = this.m_ZoomAnimator.Current;
            Rect rectangle = new Rect(0.0, 0.0, this.ActualWidth, this.ActualHeight);
            RectangleGeometry clipGeometry = new RectangleGeometry(rectangle);
            context.PushClip((Geometry) clipGeometry);
            context.DrawRectangle(this.BackgroundBrush, null, rectangle);
            clipGeometry = new RectangleGeometry(current.TargetRectangle);
            context.PushClip((Geometry) clipGeometry);
            // Cleared before rendering, so RenderHeatmap records exactly the elements used in this
            // frame.
            this.m_RenderedHeatmaps.Clear();
            this.RenderScene(renderer, current);
            this.RemoveUnusedHeatmapScenes();
            context.Pop();
            this.RenderMapRules(renderer, current);
            context.Pop();
        }

        private void RenderScene(MapViewRenderer renderer, MapViewNavigator navigator) {
            this.RenderMapImage(renderer, navigator);
            this.RenderMapViewTool(renderer, navigator);
        }

        /// <summary>
        /// Does nothing without a Bundle. With one, it fills the map's screen rectangle white and
        /// then draws the image over it unless IsMapImageVisible is false. The white backing is
        /// drawn even when the image is hidden.
        /// </summary>
        private void RenderMapImage(MapViewRenderer renderer, MapViewNavigator navigator) {
            if (this.Bundle == null) {
                return;
            }
            // Converts the map's origin-space rectangle into screen coordinates through the
            // animated navigator.
            Rect rectangle = navigator.GetTargetCoords(navigator.OriginRectangle);
            // Rounded to whole pixels so the image edges stay sharp. For example, X 30.4 becomes
            // 30 and a width of 199.6 becomes 200.
            rectangle.X = Math.Round(rectangle.X);
            rectangle.Y = Math.Round(rectangle.Y);
            rectangle.Width = Math.Round(rectangle.Width);
            rectangle.Height = Math.Round(rectangle.Height);
            GuidelineSet backingGuidelineSet = new GuidelineSet();
            // The +0.5 guidelines snap the white backing. The image below uses guidelines on the
            // integer edges instead.
            backingGuidelineSet.GuidelinesX.Add(rectangle.X + 0.5);
            backingGuidelineSet.GuidelinesY.Add(rectangle.Y + 0.5);
            renderer.Context.PushGuidelineSet(backingGuidelineSet);
            renderer.Context.DrawRectangle(Brushes.White, null, rectangle);
            renderer.Context.Pop();
            if (!this.IsMapImageVisible) {
                return;
            }
            GuidelineSet imageGuidelineSet = new GuidelineSet();
            imageGuidelineSet.GuidelinesX.Add(rectangle.X);
            imageGuidelineSet.GuidelinesY.Add(rectangle.Y);
            renderer.Context.PushGuidelineSet(imageGuidelineSet);
            renderer.Context.DrawImage(this.Bundle.MapSource.Image, rectangle);
            renderer.Context.Pop();
        }

        /// <summary>
        /// Clears m_IsToolRenderingRequired even when no tool is set, so UpdateToolInteraction
        /// stops asking for an off-screen render.
        /// </summary>
        private void RenderMapViewTool(MapViewRenderer renderer, MapViewNavigator navigator) {
            this.Tool?.Render(renderer, navigator);
            this.m_IsToolRenderingRequired = false;
        }

        /// <summary>
        /// Called by the renderer for each heatmap element during a zoom animation. The scene is
        /// created on first use and then reused across frames. It receives both the animated
        /// navigator and the live m_Navigator, and the element is marked as used this frame.
        /// </summary>
        private void RenderHeatmap(MapViewRenderer renderer, MapViewNavigator navigator, MapViewVisualizationElement element) {
            MapViewScene mapViewScene;
            if (!this.m_HeatmapScenes.TryGetValue(element, out mapViewScene))
            {
                mapViewScene = new MapViewScene(element);
                this.m_HeatmapScenes.Add(element, mapViewScene);
            }
            mapViewScene.Render(renderer, navigator, this.m_Navigator);
            this.m_RenderedHeatmaps.Add(element);
        }

        /// <summary>
        /// Disposes and removes every cached scene whose element was not rendered in this pass.
        /// Keys are collected first because removing entries while enumerating the dictionary's
        /// keys would throw.
        /// </summary>
        private void RemoveUnusedHeatmapScenes() {
            this.m_UnusedHeatmaps.Clear();
            foreach (MapViewVisualizationElement key in this.m_HeatmapScenes.Keys)
            {
                if (!this.m_RenderedHeatmaps.Contains(key))
                    this.m_UnusedHeatmaps.Add(key);
            }
            foreach (MapViewVisualizationElement unusedHeatmap in this.m_UnusedHeatmaps)
            {
                this.m_HeatmapScenes[unusedHeatmap].Dispose();
                this.m_HeatmapScenes.Remove(unusedHeatmap);
            }
            this.m_UnusedHeatmaps.Clear();
        }

        /// <summary>
        /// Disposes every cached scene and resets all three heatmap collections. It runs when a
        /// zoom animation ends.
        /// </summary>
        private void ClearHeatmapScenes() {
            foreach (MapViewScene mapViewScene in this.m_HeatmapScenes.Values)
                mapViewScene.Dispose();
            this.m_HeatmapScenes.Clear();
            this.m_RenderedHeatmaps.Clear();
            this.m_UnusedHeatmaps.Clear();
        }

        private void RenderMapRules(MapViewRenderer renderer, MapViewNavigator navigator) {
            double minTickSpacing = 5.0;
            // Screen pixels per displayed ruler unit. For example, a navigator scale of 3 with
            // MapScale 0.5 gives 1.5.
            double pixelsPerUnit = navigator.Scale * this.MapScale;
            // Tick spacing in map units is the smallest power of ten whose on-screen length is at
            // least 5 pixels. For example, with a navigator scale of 2 and a MapScale of 0.5, pixelsPerUnit
            // is 1 pixel per unit. log10(5 / 1) is about 0.7, which rounds up to 1, giving a
            // spacing of 10 units, or 10 pixels.
            double tickStep = Math.Pow(10.0, Math.Ceiling(Math.Log(minTickSpacing / pixelsPerUnit, 10.0)));
            double labelPadding = 4.0;
            double minorTickLength = 4.0;
            // The top ruler starts right of the corner square, and the left ruler starts below it.
            // Math.Max keeps their sizes from going negative when the control is smaller than the
            // rulers.
            Rect topRule = new Rect(RULE_THICKNESS, 0.0, Math.Max(0.0, this.ActualWidth - RULE_THICKNESS), RULE_THICKNESS);
            renderer.Context.DrawRectangle(this.RuleBackgroundBrush, null, topRule);
            Rect leftRule = new Rect(0.0, RULE_THICKNESS, RULE_THICKNESS, Math.Max(0.0, this.ActualHeight - RULE_THICKNESS));
            renderer.Context.DrawRectangle(this.RuleBackgroundBrush, null, leftRule);
            Pen pen = new Pen(this.RuleBorderBrush, 1.0);
            pen.StartLineCap = PenLineCap.Flat;
            pen.EndLineCap = PenLineCap.Flat;
            // Tick index 0 sits at navigator.X, and ticks at or right of the ruler edge are drawn.
            // For example, with navigator.X at -75 and 10 pixels per tick, (30 + 75) / 10 = 10.5
            // rounds up to 11, so the first tick is at -75 + 110 = 35. The last tick index is the
            // floor of the same ratio taken at the right edge.
            int firstXTick = (int) Math.Ceiling((RULE_THICKNESS - navigator.X) / (tickStep * pixelsPerUnit));
            int lastXTick = (int) Math.Floor((this.ActualWidth - navigator.X) / (tickStep * pixelsPerUnit));
            for (int index = firstXTick; index <= lastXTick; ++index) {
                double tickPosition = navigator.X + index * tickStep * pixelsPerUnit;
                double tickLength;
                // Every tenth tick is a labelled major tick. It is drawn long enough to reach just
                // under the label: the ruler thickness minus the text height and two paddings. All
                // other ticks are minorTickLength pixels long.
                if (index % 10 == 0) {
                    // The format prints up to three decimals and drops trailing zeros. For
                    // example, 20 × 0.1 gives 2.0000000000000004, which prints as "2". The label
                    // is centred on the tick and sits labelPadding below the top edge.
                    FormattedText formattedText = renderer.GetFormattedText(string.Format("{0:#0.###}", index * tickStep), renderer.TypefaceDefault, 10.0, this.RuleTextBrush);
                    // Worked example: a label 13.3 high rounds up to 14, so the major tick is 30 −
                    // 14 − 8 = 8 pixels long.
                    tickLength = RULE_THICKNESS - Math.Ceiling(formattedText.Height) - 2.0 * labelPadding;
                    Point origin = new Point(tickPosition - 0.5 * formattedText.Width, labelPadding);
                    renderer.Context.DrawText(formattedText, origin);
                } else
                    tickLength = minorTickLength;
                // The half-pixel guideline keeps the 1-pixel tick on a single device pixel column
                // instead of blurring across two.
                GuidelineSet guidelineSet = new GuidelineSet();
                guidelineSet.GuidelinesX.Add(tickPosition + 0.5);
                renderer.Context.PushGuidelineSet(guidelineSet);
                // Ticks grow upward from the ruler's inner edge, toward the labels.
                Point tickStart = new Point(tickPosition, RULE_THICKNESS);
                Point tickEnd = new Point(tickPosition, RULE_THICKNESS - tickLength);
                renderer.Context.DrawLine(pen, tickStart, tickEnd);
                renderer.Context.Pop();
            }
            // The left ruler mirrors the top ruler, using navigator.Y as the position of tick 0.
            int firstYTick = (int) Math.Ceiling((RULE_THICKNESS - navigator.Y) / (tickStep * pixelsPerUnit));
            int lastYTick = (int) Math.Floor((this.ActualHeight - navigator.Y) / (tickStep * pixelsPerUnit));
            for (int index = firstYTick; index <= lastYTick; ++index) {
                double tickPosition = navigator.Y + index * tickStep * pixelsPerUnit;
                double tickLength;
                if (index % 10 == 0) {
                    FormattedText formattedText = renderer.GetFormattedText(string.Format("{0:#0.###}", index * tickStep), renderer.TypefaceDefault, 10.0, this.RuleTextBrush);
                    // Vertical-ruler labels sit to the left of the tick, so the major tick length
                    // subtracts the label width. For example, a width of 17 gives 30 − 17 − 8 = 5.
                    // The label is vertically centred on the tick.
                    tickLength = RULE_THICKNESS - Math.Ceiling(formattedText.Width) - 2.0 * labelPadding;
                    Point origin = new Point(labelPadding, tickPosition - 0.5 * formattedText.Height);
                    renderer.Context.DrawText(formattedText, origin);
                } else
                    tickLength = minorTickLength;
                GuidelineSet guidelineSet = new GuidelineSet();
                guidelineSet.GuidelinesY.Add(tickPosition + 0.5);
                renderer.Context.PushGuidelineSet(guidelineSet);
                Point tickStart = new Point(RULE_THICKNESS, tickPosition);
                Point tickEnd = new Point(RULE_THICKNESS - tickLength, tickPosition);
                renderer.Context.DrawLine(pen, tickStart, tickEnd);
                renderer.Context.Pop();
            }
            // Painted after the ticks so that labels centred on ticks near the rulers' start,
            // which can extend into the corner square, are covered.
            Rect corner = new Rect(0.0, 0.0, RULE_THICKNESS, RULE_THICKNESS);
            renderer.Context.DrawRectangle(this.RuleBackgroundBrush, null, corner);
            GuidelineSet cornerGuidelineSet = new GuidelineSet();
            // 30.5 is RULE_THICKNESS plus half a pixel, so both 1-pixel border lines snap to whole
            // device pixels.
            cornerGuidelineSet.GuidelinesX.Add(30.5);
            cornerGuidelineSet.GuidelinesY.Add(30.5);
            renderer.Context.PushGuidelineSet(cornerGuidelineSet);
            Point topRuleEdgeStart = new Point(0.0, RULE_THICKNESS);
            Point topRuleEdgeEnd = new Point(this.ActualWidth, RULE_THICKNESS);
            // The two border lines span the whole control and cross at (30, 30), separating the
            // rulers from the map area.
            renderer.Context.DrawLine(pen, topRuleEdgeStart, topRuleEdgeEnd);
            Point leftRuleEdgeStart = new Point(RULE_THICKNESS, 0.0);
            Point leftRuleEdgeEnd = new Point(RULE_THICKNESS, this.ActualHeight);
            renderer.Context.DrawLine(pen, leftRuleEdgeStart, leftRuleEdgeEnd);
            renderer.Context.Pop();
        }

        /// <summary>
        /// Only index 0 exists, and it is the scroll bars; any other index throws.
        /// </summary>
        protected override Visual GetVisualChild(int index) {
            if (index != 0 || this.m_ScrollBars == null)
                throw new ArgumentOutOfRangeException(nameof(index));
            return this.m_ScrollBars;
        }

        /// <summary>
        /// The scroll bars are measured in the area right of and below the rulers. The control's
        /// own desired size comes from the base implementation.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize) {
            this.m_ScrollBars.Measure(new Size(Math.Max(0.0, availableSize.Width - RULE_THICKNESS), Math.Max(0.0, availableSize.Height - RULE_THICKNESS)));
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// UpdateViewport runs first so the navigator's target rectangle reflects the new size and
        /// the scroll bars' reserved space. The scroll bars are then updated from that navigator
        /// state and arranged in the area inside the rulers.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize) {
            this.UpdateViewport(finalSize);
            this.UpdateScrollBars();
            this.m_ScrollBars.Arrange(new Rect(RULE_THICKNESS, RULE_THICKNESS, Math.Max(0.0, finalSize.Width - RULE_THICKNESS), Math.Max(0.0, finalSize.Height - RULE_THICKNESS)));
            return finalSize;
        }

        /// <summary>
        /// The preview tunnels here before the scroll bars see the press. A press on a child clears
        /// the pointer position, marking the pointer as off the map. Any button except the middle
        /// one stops a running zoom animation; the middle button triggers ZoomReset, which may
        /// animate. Focus is taken here only for presses on children, because OnMouseDown handles
        /// presses on the control itself.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs args) {
            base.OnPreviewMouseDown(args);
            this.UpdatePointerPosition(args.OriginalSource == this ? new Point?(args.GetPosition(this)) : new Point?());
            if (args.ChangedButton != MouseButton.Middle && this.m_ZoomAnimator.IsAnimating)
                this.StopZoomAnimation();
            if (args.OriginalSource == this || !this.Focusable)
                return;
            this.Focus();
        }

        /// <summary>
        /// Handles only presses on the control itself. A left or right press refreshes the tool
        /// interaction immediately, so m_DragCaptureRequest matches the press position before any
        /// drag begins.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs args) {
            base.OnMouseDown(args);
            if (args.OriginalSource != this)
                return;
            Point position = args.GetPosition(this);
            this.UpdatePointerPosition(new Point?(position));
            if (args.ChangedButton == MouseButton.Left || args.ChangedButton == MouseButton.Right)
                this.UpdateToolInteraction();
            switch (args.ChangedButton)
            {
                case MouseButton.Left:
                    this.m_IsDoubleClicked = 2 <= args.ClickCount;
                    // A second left press during an existing capture is ignored. The request's
                    // CursorChanged is hooked so the tool can change the cursor mid-drag.
                    // Capturing the mouse keeps move and release events coming when the pointer
                    // leaves the control.
                    if (!this.m_IsDragCaptured)
                    {
                        this.m_IsDragCaptured = true;
                        this.m_DragCapturePosition = position;
                        this.m_IsDragged = false;
                        if (this.m_DragCaptureRequest != null)
                        {
                            this.m_DragCaptureRequest.CursorChanged += new EventHandler(this.DragCaptureRequest_CursorChanged);
                            this.m_DragCaptureRequest.DragBegin(this.CreateInteractionContext(position));
                        }
                        Mouse.Capture(this, CaptureMode.Element);
                    }
                    break;
                case MouseButton.Right:
                    this.m_IsDoubleClicked = 2 <= args.ClickCount;
                    break;
                case MouseButton.Middle:
                    // The middle button resets the zoom around the pressed point.
                    this.m_Navigator.ZoomReset(position);
                    break;
            }
            if (!this.Focusable)
                return;
            this.Focus();
        }

        /// <summary>
        /// Moves from child elements only clear the pointer position. During a drag, nothing
        /// happens until the pointer is more than 5 pixels from the press. After that, every move
        /// is reported as the delta since the previous move. For example, a press at (100,100)
        /// ignores (103,103), which is 4.2 away, and (104,104) gives a delta of (4,4). The delta
        /// goes to the tool's drag request, or pans the view when there is none.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs args) {
            base.OnMouseMove(args);
            if (args.OriginalSource != this)
            {
                this.UpdatePointerPosition(new Point?());
            }
            else
            {
                Point position = args.GetPosition(this);
                this.UpdatePointerPosition(new Point?(position));
                if (!this.m_IsDragCaptured)
                    return;
                Vector vector = position - this.m_DragCapturePosition;
                if (5.0 >= vector.Length && !this.m_IsDragged)
                    return;
                this.m_DragCapturePosition = position;
                this.m_IsDragged = true;
                if (this.m_DragCaptureRequest != null)
                    this.m_DragCaptureRequest.DragContinue(this.CreateInteractionContext(position), vector);
                else
                    this.CreateInteractionContext(position).Pan(vector);
            }
        }

        /// <summary>
        /// Leaving the control marks the pointer as off the map, so hover feedback from the tool
        /// can be cleared.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs args) {
            base.OnMouseLeave(args);
            this.UpdatePointerPosition(new Point?());
        }

        /// <summary>
        /// The left-release branch copies the drag state into locals and resets the fields before
        /// calling the tool. DragEnd and the click handler therefore see the control out of drag
        /// mode, and a new tool interaction can be computed afterwards. A click is reported only
        /// when the drag never passed the 5-pixel threshold. A right release during a left drag is
        /// ignored.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs args) {
            base.OnMouseUp(args);
            if (args.OriginalSource != this)
                return;
            Point position = args.GetPosition(this);
            this.UpdatePointerPosition(new Point?(position));
            switch (args.ChangedButton)
            {
                case MouseButton.Left:
                    if (!this.m_IsDragCaptured)
                        break;
                    MapViewTool.DragCaptureRequest dragCaptureRequest = this.m_DragCaptureRequest;
                    bool isDragged = this.m_IsDragged;
                    bool isDoubleClicked = this.m_IsDoubleClicked;
                    this.m_DragCaptureRequest = null;
                    this.m_DragCapturePosition = new Point(0.0, 0.0);
                    this.m_IsDragCaptured = false;
                    if (dragCaptureRequest != null)
                        dragCaptureRequest.CursorChanged -= new EventHandler(this.DragCaptureRequest_CursorChanged);
                    // Capture mode None releases the capture taken on the left press.
                    Mouse.Capture(this, CaptureMode.None);
                    dragCaptureRequest?.DragEnd(this.CreateInteractionContext(position));
                    if (!isDragged)
                        this.Tool?.DoMouseLeftButtonClick(this.m_Navigator, position, isDoubleClicked);
                    this.RequestToolInteractionUpdate();
                    break;
                case MouseButton.Right:
                    if (this.m_IsDragCaptured)
                        break;
                    this.Tool?.DoMouseRightButtonClick(this.m_Navigator, position, this.m_IsDoubleClicked);
                    this.RequestToolInteractionUpdate();
                    break;
                default:
                    if (this.m_IsDragCaptured)
                        break;
                    this.RequestToolInteractionUpdate();
                    break;
            }
        }

        /// <summary>
        /// Each wheel event zooms by exactly one step around the pointer, whatever its magnitude.
        /// For example, a Delta of −240 still zooms out once. A Delta of 0 has sign 0, so it zooms
        /// in.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs args) {
            base.OnMouseWheel(args);
            if (args.OriginalSource != this)
                return;
            Point position = args.GetPosition(this);
            this.UpdatePointerPosition(new Point?(position));
            if (Math.Sign(args.Delta / 120.0) < 0)
                this.m_Navigator.ZoomOut(position, 1);
            else
                this.m_Navigator.ZoomIn(position, 1);
        }

        /// <summary>
        /// Ctrl+0, Ctrl+plus and Ctrl+minus leave a running zoom animation alone, so repeated
        /// presses chain smoothly; any other key stops the animation. The tool gets the key first.
        /// The built-in shortcuts apply only when the tool does not handle the key and the
        /// modifiers are exactly Control, so Ctrl+Shift+plus is not a shortcut. After a handled
        /// key, the pointer is re-read so hover feedback reflects the changed view, except during a
        /// drag.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs args) {
            base.OnKeyDown(args);
            bool isZoomShortcut = false;
            if (Keyboard.Modifiers == ModifierKeys.Control) {
                switch (args.Key) {
                    case Key.D0:
                    case Key.Add:
                    case Key.Subtract:
                    case Key.OemPlus:
                    case Key.OemMinus:
                        isZoomShortcut = true;
                        break;
                }
            }
            if (!isZoomShortcut)
                this.StopZoomAnimation();
            bool? nullable = this.Tool?.DoKeyDown(this.m_Navigator, args.Key, Keyboard.Modifiers);
            // With no tool, the nullable is null and the key counts as unhandled.
            args.Handled = nullable.HasValue && nullable.Value;
            if (!args.Handled) {
                switch (args.Key) {
                    case Key.D0:
                        if (Keyboard.Modifiers != ModifierKeys.Control)
                            break;
                        this.m_Navigator.Fit();
                        args.Handled = true;
                        break;
                    case Key.Subtract:
                    case Key.OemMinus:
                        if (Keyboard.Modifiers != ModifierKeys.Control)
                            break;
                        this.m_Navigator.ZoomOut(1);
                        args.Handled = true;
                        break;
                    case Key.Add:
                    case Key.OemPlus:
                        if (Keyboard.Modifiers != ModifierKeys.Control)
                            break;
                        this.m_Navigator.ZoomIn(1);
                        args.Handled = true;
                        break;
                }
            }
            if (!args.Handled || this.m_IsDragCaptured)
                return;
            this.UpdatePointerPosition(this.m_IsPointerOverMap ? new Point?(Mouse.GetPosition(this)) : new Point?());
        }

        /// <summary>
        /// Key releases go only to the tool. A handled release refreshes the pointer state in the
        /// same way as OnKeyDown.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs args) {
            base.OnKeyUp(args);
            bool? nullable = this.Tool?.DoKeyUp(this.m_Navigator, args.Key, Keyboard.Modifiers);
            args.Handled = nullable.HasValue && nullable.Value;
            if (!args.Handled || this.m_IsDragCaptured)
                return;
            this.UpdatePointerPosition(this.m_IsPointerOverMap ? new Point?(Mouse.GetPosition(this)) : new Point?());
        }

        /// <summary>
        /// Any change to a property whose metadata has AffectsRender invalidates all cached heatmap
        /// scenes; nothing is invalidated while the dictionary is unassigned. A DataContext change
        /// is forwarded to the menu, which does not inherit it through this element's tree. A
        /// visibility change snaps the animator when the control becomes hidden, then refreshes the
        /// navigator, which does nothing while hidden.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs args) {
            base.OnPropertyChanged(args);
            if (this.m_HeatmapScenes != null && args.Property.GetMetadata(this.GetType()) is FrameworkPropertyMetadata metadata && metadata.AffectsRender) {
                foreach (MapViewScene mapViewScene in this.m_HeatmapScenes.Values)
                    mapViewScene.Invalidate();
            }
            if (args.Property == DataContextProperty) {
                ContextMenu menu = this.Menu;
                if (menu == null)
                    return;
                menu.DataContext = args.NewValue;
            }
            else {
                if (args.Property != IsVisibleProperty)
                    return;
                if (!this.IsVisible)
                    this.m_ZoomAnimator?.Synchronize(this.m_Navigator);
                this.UpdateNavigator();
            }
        }

        /// <summary>
        /// A null position means the pointer is not over the map surface. The last known position
        /// is kept, but m_IsPointerOverMap becomes false. During a drag, no tool update is
        /// requested, because the drag request stays fixed until the release.
        /// </summary>
        private void UpdatePointerPosition(Point? position) {
            if (position.HasValue)
                this.m_PointerPosition = position.Value;
            this.m_IsPointerOverMap = position.HasValue && new Rect(0.0, 0.0, this.ActualWidth, this.ActualHeight).Contains(position.Value);
            if (this.m_IsDragCaptured)
                return;
            this.RequestToolInteractionUpdate();
        }

        /// <summary>
        /// The update is deferred: it only sets a flag and schedules a redraw, and OnRender
        /// performs it.
        /// </summary>
        private void RequestToolInteractionUpdate() {
            this.m_IsToolInteractionUpdateRequired = true;
            this.InvalidateVisual();
        }

        /// <summary>
        /// During a drag, the active request refreshes its interaction at the pointer. Otherwise
        /// the tool is asked for a drag request at the pointer, using the animated navigator that
        /// matches the screen. During an animation the pointer is hidden from the tool unless the
        /// tool opts in. When not animating, a tool that needs rendering is rendered off-screen
        /// first. The cursor falls back to Arrow when there is no request.
        /// </summary>
        private void UpdateToolInteraction() {
            if (!this.m_IsToolInteractionUpdateRequired)
                return;
            this.m_IsToolInteractionUpdateRequired = false;
            if (this.m_IsDragCaptured) {
                this.m_DragCaptureRequest?.UpdateInteraction(this.CreateInteractionContext(this.m_PointerPosition));
            }
            else {
                Point? position = this.m_IsPointerOverMap ? new Point?(this.m_PointerPosition) : new Point?();
                if (this.m_ZoomAnimator.IsAnimating) {
                    bool? isPointerUpdateRequiredDuringZoom = this.Tool?.IsPointerUpdateRequiredDuringZoom;
                    bool valueOrDefault = isPointerUpdateRequiredDuringZoom.GetValueOrDefault();
                    // True only when a tool exists and it returns true; a missing tool counts as
                    // false.
                    if (!(isPointerUpdateRequiredDuringZoom.HasValue & valueOrDefault))
                        position = new Point?();
                }
                else if (position.HasValue && this.m_IsToolRenderingRequired)
                    this.EnsureToolRendered();
                this.m_DragCaptureRequest = this.Tool?.GetDragCaptureRequestForMousePosition(this.m_ZoomAnimator.Current, position);
                this.SetCursor(this.m_DragCaptureRequest?.Cursor ?? Cursors.Arrow);
            }
        }

        /// <summary>
        /// SetCurrentValue changes the effective cursor without replacing a binding or style value
        /// set on Cursor.
        /// </summary>
        private void SetCursor(Cursor cursor) {
            this.SetCurrentValue(CursorProperty, cursor);
        }

        /// <summary>
        /// Fits a bundle navigator whose target rectangle is still the all-zero rectangle;
        /// otherwise it only updates the navigator to the new target rectangle. It does nothing
        /// while hidden or without a Bundle. m_IsUpdatingViewport is set so these changes are
        /// neither blocked by the tool nor animated.
        /// </summary>
        private void UpdateNavigator() {
            if (!this.IsVisible)
                return;
            MapViewBundle bundle = this.Bundle;
            if (bundle == null)
                return;
            this.StopZoomAnimation();
            this.m_IsUpdatingViewport = true;
            try {
                if (bundle.Navigator.TargetRectangle == new Rect(0.0, 0.0, 0.0, 0.0)) {
                    bundle.Navigator.TargetRectangle = this.GetViewport(this.RenderSize);
                    bundle.Navigator.Fit();
                }
                else {
                    bundle.Navigator.TargetRectangle = this.GetViewport(this.RenderSize);
                    bundle.Navigator.Update();
                }
            }
            finally {
                this.m_IsUpdatingViewport = false;
            }
        }

        /// <summary>
        /// The area inside the rulers, minus the space the scroll bars reserve at the right and
        /// bottom. For example, a size of 800×600 with 17 reserved on each side gives (30, 30, 753,
        /// 553).
        /// </summary>
        private Rect GetViewport(Size size) {
            Thickness reservedSpace = this.m_ScrollBars.ReservedSpace;
            return new Rect(RULE_THICKNESS, RULE_THICKNESS, Math.Max(0.0, size.Width - RULE_THICKNESS - reservedSpace.Right), Math.Max(0.0, size.Height - RULE_THICKNESS - reservedSpace.Bottom));
        }

        /// <summary>
        /// Runs only when visible and when the viewport actually differs from the target rectangle.
        /// The view moves by half the size change in each direction. For example, a width change
        /// from 700 to 800 gives a move of (50, 0).
        /// </summary>
        private void UpdateViewport(Size size) {
            Rect targetRectangle = this.m_Navigator.TargetRectangle;
            Rect viewport = this.GetViewport(size);
            if (!this.IsVisible || !(targetRectangle != viewport))
                return;
            this.StopZoomAnimation();
            Vector vector = new Vector((viewport.Width - targetRectangle.Width) / 2.0, (viewport.Height - targetRectangle.Height) / 2.0);
            this.m_IsUpdatingViewport = true;
            try {
                this.m_Navigator.TargetRectangle = viewport;
                this.m_Navigator.Move(vector);
            }
            finally {
                this.m_IsUpdatingViewport = false;
            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// A zoom is animated only when the control is loaded, visible, has a Bundle and is not
        /// resizing its viewport. During a drag it is also animated only when there is no drag
        /// request, the request is panning, or the request allows animated zoom.
        /// </summary>
        private bool CanAnimateZoom() {
            return this.IsLoaded && this.IsVisible && this.Bundle != null && !this.m_IsUpdatingViewport && (!this.m_IsDragCaptured || this.m_DragCaptureRequest == null || this.m_DragCaptureRequest.IsPanning || this.m_DragCaptureRequest.IsAnimatedZoomEnabled);
        }

        /// <summary>
        /// Pairs the live navigator, which tools change, with a transform of the animated
        /// navigator, which matches what is on screen.
        /// </summary>
        private MapViewInteractionContext CreateInteractionContext(Point position) {
            return new MapViewInteractionContext(this.m_Navigator, new MapViewTransform(this.m_ZoomAnimator.Current), position);
        }

        /// <summary>
        /// The animator's mid-animation state is copied into the live navigator, so the view
        /// freezes where it is displayed instead of jumping to the zoom target. The flag keeps
        /// Navigator_Navigated from reacting to that copy, and the animator is then resynchronized
        /// to the live navigator.
        /// </summary>
        private void StopZoomAnimation() {
            if (!this.m_ZoomAnimator.IsAnimating)
                return;
            this.m_ZoomAnimator.Stop();
            this.m_IsSynchronizingNavigator = true;
            try {
                this.m_Navigator.CopyFrom(this.m_ZoomAnimator.Current);
            }
            finally {
                this.m_IsSynchronizingNavigator = false;
            }
            this.m_ZoomAnimator.Synchronize(this.m_Navigator);
        }

        /// <summary>
        /// The drawing is thrown away. Its purpose is to run the tool's Render against the animated
        /// navigator and clear m_IsToolRenderingRequired before hit testing.
        /// </summary>
        private void EnsureToolRendered() {
            DrawingGroup drawingGroup = new DrawingGroup();
            Typeface typeface = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);
            using (DrawingContext context = drawingGroup.Open()) {
                MapViewRenderer renderer = new MapViewRenderer(context, typeface, VisualTreeHelper.GetDpi(this));
                this.RenderMapViewTool(renderer, this.m_ZoomAnimator.Current);
            }
        }

        /// <summary>
        /// Skipped while the viewport is being changed; ArrangeOverride calls this again once
        /// UpdateViewport has finished.
        /// </summary>
        private void UpdateScrollBars() {
            if (this.m_IsUpdatingViewport)
                return;
            this.m_ScrollBars.Update(this.m_Navigator, this.m_ZoomAnimator.Current, this.Bundle != null);
        }

        /// <summary>
        /// Stops any animation before switching tools. The old tool is deactivated and unhooked,
        /// and the new one is activated and hooked. A tool render and an interaction update are
        /// then requested.
        /// </summary>
        private static void ToolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            if (!(obj is MapView mapView))
                return;
            mapView.StopZoomAnimation();
            mapView.m_IsToolRenderingRequired = true;
            if (args.OldValue is MapViewTool oldValue1) {
                oldValue1.Deactivate(mapView);
                oldValue1.Invalidated -= new EventHandler(mapView.Element_Invalidated);
            }
            if (args.NewValue is MapViewTool newValue1) {
                newValue1.Activate(mapView);
                newValue1.Invalidated += new EventHandler(mapView.Element_Invalidated);
            }
            mapView.RequestToolInteractionUpdate();
        }

        /// <summary>
        /// The old menu gets its placement and offsets reset to their metadata defaults, and its
        /// IsOpen binding is removed. The new menu receives this control's data context, is placed
        /// relative to the control at MenuPosition, and has its IsOpen bound two-way to IsMenuOpen.
        /// </summary>
        private static void MenuPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            if (!(obj is MapView mapView))
                return;
            if (args.OldValue is ContextMenu oldValue) {
                oldValue.PlacementTarget = null;
                oldValue.Placement = (PlacementMode) ContextMenu.PlacementProperty.GetMetadata(oldValue).DefaultValue;
                oldValue.HorizontalOffset = (double) ContextMenu.HorizontalOffsetProperty.GetMetadata(oldValue).DefaultValue;
                oldValue.VerticalOffset = (double) ContextMenu.VerticalOffsetProperty.GetMetadata(oldValue).DefaultValue;
                BindingOperations.ClearBinding(oldValue, ContextMenu.IsOpenProperty);
            }
            if (!(args.NewValue is ContextMenu newValue))
                return;
            Binding binding = new Binding();
            binding.Source = obj;
            binding.Path = new PropertyPath(nameof(IsMenuOpen), new object[0]);
            binding.Mode = BindingMode.TwoWay;
            newValue.DataContext = mapView.DataContext;
            newValue.PlacementTarget = mapView;
            newValue.Placement = PlacementMode.RelativePoint;
            newValue.HorizontalOffset = mapView.MenuPosition.X;
            newValue.VerticalOffset = mapView.MenuPosition.Y;
            BindingOperations.SetBinding(newValue, ContextMenu.IsOpenProperty, binding);
        }

        /// <summary>
        /// Moves an assigned menu to the new position; without a menu the change has no effect
        /// here.
        /// </summary>
        private static void MenuPositionPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            if (!(obj is MapView mapView))
                return;
            if (!(mapView.GetValue(MapView.MenuProperty) is ContextMenu menu))
                return;
            if (!(args.NewValue is Point newValue))
                return;
            menu.HorizontalOffset = newValue.X;
            menu.VerticalOffset = newValue.Y;
        }

        /// <summary>
        /// The animator is stopped without copying its state, so the outgoing navigator is left as
        /// it was. UpdateNavigator sizes the new navigator before its events are hooked, so its
        /// initial fit or update does not reach Navigator_Navigated. Clearing the Bundle switches
        /// back to the default navigator. The animator is then synchronized to the active navigator
        /// and layout and drawing are refreshed.
        /// </summary>
        private static void BundlePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            if (!(obj is MapView mapView))
                return;
            mapView.m_ZoomAnimator.Stop();
            if (args.OldValue is MapViewBundle oldValue) {
                oldValue.Navigator.Navigated -= new EventHandler(mapView.Navigator_Navigated);
                oldValue.Navigator.ZoomChanging -= new EventHandler<MapViewZoomEventArgs>(mapView.Navigator_ZoomChanging);
            }
            if (args.NewValue is MapViewBundle newValue) {
                mapView.UpdateNavigator();
                newValue.Navigator.Navigated += new EventHandler(mapView.Navigator_Navigated);
                newValue.Navigator.ZoomChanging += new EventHandler<MapViewZoomEventArgs>(mapView.Navigator_ZoomChanging);
                mapView.m_Navigator = newValue.Navigator;
            }
            else
                mapView.m_Navigator = mapView.m_DefaultNavigator;
            mapView.m_ZoomAnimator.Synchronize(mapView.m_Navigator);
            mapView.InvalidateArrange();
            mapView.InvalidateVisual();
        }

        /// <summary>
        /// Events raised while the control writes into the navigator are ignored. Outside a drag,
        /// every navigation refreshes tool hover. During an animation, a bounds change updates the
        /// navigator and the animator's bounds, while a move shifts the animation. A zoom starts an
        /// animation when one is allowed. Anything else snaps the animator to the navigator.
        /// </summary>
        private void Navigator_Navigated(object sender, EventArgs args) {
            if (this.m_IsSynchronizingNavigator)
                return;
            if (!this.m_IsDragCaptured)
                this.RequestToolInteractionUpdate();
            if (args is MapViewBoundsEventArgs && this.m_ZoomAnimator.IsAnimating) {
                this.m_IsSynchronizingNavigator = true;
                try {
                    this.m_Navigator.Update();
                }
                finally {
                    this.m_IsSynchronizingNavigator = false;
                }
                this.m_ZoomAnimator.UpdateBounds(this.m_Navigator);
                this.UpdateScrollBars();
                this.InvalidateVisual();
            }
            else if (args is MapViewMoveEventArgs moveArgs && this.m_ZoomAnimator.IsAnimating && this.CanAnimateZoom())
                this.m_ZoomAnimator.Move(this.m_Navigator, moveArgs.Offset);
            else if (args is MapViewZoomEventArgs && this.CanAnimateZoom())
                this.m_ZoomAnimator.AnimateTo(this.m_Navigator);
            else
                this.m_ZoomAnimator.Synchronize(this.m_Navigator);
        }

        /// <summary>
        /// A tool can cancel a zoom, except while the control is resizing its viewport. When the
        /// zoom may animate and no origin was given, the origin is taken from the state currently
        /// on screen, so the zoom stays anchored to what the user sees mid-animation.
        /// </summary>
        private void Navigator_ZoomChanging(object sender, MapViewZoomEventArgs args) {
            bool isUpdatingViewport = this.m_IsUpdatingViewport;
            bool? isBlockingZoom = this.Tool?.IsBlockingZoom;
            bool valueOrDefault = isBlockingZoom.GetValueOrDefault();
            if (!isUpdatingViewport && (isBlockingZoom.HasValue & valueOrDefault)) {
                args.Cancel = true;
            }
            else {
                if (!this.CanAnimateZoom() || args.IsOriginSpecified)
                    return;
                args.Origin = this.m_ZoomAnimator.Current.GetOriginCoords(args.Target);
            }
        }

        /// <summary>
        /// Heatmap scenes are cleared once an animation ends, and the tool is marked for
        /// re-rendering on every change. During a drag the interaction is refreshed at once.
        /// Otherwise a refresh is requested when the animation ends or when the tool asks for
        /// pointer updates during zoom. Scroll bars and drawing follow the animated state.
        /// </summary>
        private void ZoomAnimator_Changed(object sender, EventArgs args) {
            if (!this.m_ZoomAnimator.IsAnimating)
                this.ClearHeatmapScenes();
            this.m_IsToolRenderingRequired = true;
            if (this.m_IsDragCaptured) {
                this.RequestToolInteractionUpdate();
                this.UpdateToolInteraction();
            }
            else {
                bool? isPointerUpdateRequiredDuringZoom;
                int isUpdateRequired;
                if (!this.m_ZoomAnimator.IsAnimating)
                    isUpdateRequired = 1;
                else {
                    isPointerUpdateRequiredDuringZoom = this.Tool?.IsPointerUpdateRequiredDuringZoom;
                    bool valueOrDefault = isPointerUpdateRequiredDuringZoom.GetValueOrDefault();
                    isUpdateRequired = isPointerUpdateRequiredDuringZoom.HasValue & valueOrDefault ? 1 : 0;
                }
                if (isUpdateRequired != 0)
                    this.RequestToolInteractionUpdate();
            }
            this.UpdateScrollBars();
            this.InvalidateVisual();
        }

        /// <summary>
        /// Scrolling always starts from the view as displayed, so any running zoom animation is
        /// frozen first.
        /// </summary>
        private void ScrollBars_ScrollRequested(object sender, EventArgs args) {
            this.StopZoomAnimation();
        }

        private void MapView_Loaded(object sender, RoutedEventArgs args) {
            this.m_ZoomAnimator.Synchronize(this.m_Navigator);
        }

        private void MapView_Unloaded(object sender, RoutedEventArgs args) {
            this.m_ZoomAnimator.Synchronize(this.m_Navigator);
        }

        /// <summary>
        /// The reserved space changes the viewport, so arrange runs again and calls UpdateViewport.
        /// </summary>
        private void ScrollBars_ReservedSpaceChanged(object sender, EventArgs args) {
            this.InvalidateArrange();
            this.InvalidateVisual();
        }

        /// <summary>
        /// Raised by the active tool; the next interaction update renders the tool off-screen
        /// again.
        /// </summary>
        private void Element_Invalidated(object sender, EventArgs args) {
            this.m_IsToolRenderingRequired = true;
            this.InvalidateVisual();
        }

        /// <summary>
        /// Lets the active drag request change the cursor while the mouse is captured.
        /// </summary>
        private void DragCaptureRequest_CursorChanged(object sender, EventArgs args) {
            if (!(sender is MapViewTool.DragCaptureRequest request))
                return;
            this.SetCursor(request.Cursor);
        }
    }
}
