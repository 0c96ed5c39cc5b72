namespace LorlaTo.Views.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// The <b>MapViewPaintTextElement</b> class represents a visual map element that renders
    /// text information in map view. It derives from <see cref="MapViewSelectableElement"/>,
    /// thus providing selection capability. This class can be a subject of
    /// hit-testing.
    /// </summary>
    public class MapViewPaintTextElement : MapViewSelectableElement
    {
        #region Instance fields

        /// <summary>
        /// Designates a private instance field of the <see cref="Rect"/> type that serves to
        /// store the bounding box of the map view paint text element. The bounding box
        /// represents the geographic map view bounds in which the text has to be painted.
        /// A corresponding property <see cref="Bounds"/> reads and writes the field value.
        /// </summary>
        private Rect m_Bounds;

        /// <summary>
        /// Designates a private instance field of the <see cref="FontFamily"/> type that stores
        /// the base font family of the map view paint text element. A corresponding property
        /// <see cref="FontFamily"/> reads and writes the field value.
        /// </summary>
        private FontFamily m_FontFamily;

        /// <summary>
        /// Designates a private instance field of the <see cref="FontStyle"/> type that stores
        /// the font style of the map view paint text element. A corresponding property
        /// <see cref="FontStyle"/> reads and writes the field value.
        /// </summary>
        private System.Windows.FontStyle m_FontStyle;

        /// <summary>
        /// Designates a private instance field of the <see cref="FontWeight"/> type that stores
        /// the font weight of the map view paint text element. A corresponding property
        /// <see cref="FontWeight"/> reads and writes the field value.
        /// </summary>
        private System.Windows.FontWeight m_FontWeight;

        /// <summary>
        /// Designates a private instance field of the <see cref="FontStretch"/> type that stores
        /// the font stretch of the map view paint text element. A corresponding property
        /// <see cref="FontStretch"/> reads and writes the field value.
        /// </summary>
        private System.Windows.FontStretch m_FontStretch;

        /// <summary>
        /// Designates a private instance field of the <see cref="Double"/> type that stores
        /// the font size of the map view paint text element. A corresponding property
        /// <see cref="FontSize"/> reads and writes the field value.
        /// </summary>
        private Double m_FontSize;

        /// <summary>
        /// Designates a private instance field of the <see cref="TextAlignment"/> type that stores
        /// the text alignment of the map view paint text element. A corresponding property
        /// <see cref="TextAlignment"/> reads and writes the field value.
        /// </summary>
        private TextAlignment m_TextAlignment;

        /// <summary>
        /// Designates a private instance field of the <see cref="Brush"/> type that stores
        /// the text brush of the map view paint text element. A corresponding property
        /// <see cref="TextBrush"/> reads and writes the field value.
        /// </summary>
        private Brush m_TextBrush;

        /// <summary>
        /// Designates a private instance field of the <see cref="String"/> type that stores
        /// the displayed text of the map view paint text element. A corresponding property
        /// <see cref="Text"/> reads and writes the field value.
        /// </summary>
        private String m_Text;

        /// <summary>
        /// Designates a private instance field of the <see cref="List{String}"/> type that serves
        /// to store the strings extracted from the <see cref="m_Text"/> member that are separated
        /// with Unicode NEWLINE characters.
        /// </summary>
        private List<String> m_Strings;

        /// <summary>
        /// Designates a private instance field of the <see cref="Geometry"/> type that serves to
        /// store the text geometry. It is computed in <see cref="Render"/> method and is used in
        /// later <see cref="Contains"/> calls to perform hit-test on this paint text element.
        /// </summary>
        private Geometry m_Geometry;

        #endregion Instance fields

        #region Instance properties

        /// <summary>
        /// Gets or sets the bounds of the map view paint text element. This value represents
        /// the geographic map view bounds in which the text has to be painted.
        /// </summary>
        public override Rect Bounds
        {
            get
            {
                return m_Bounds;
            }

            set
            {
                if (m_Bounds != value)
                {
                    m_Bounds = value;
                    // Setters raise the invalidation event only when the value actually changes,
                    // which avoids redundant repaints.
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the base font family of the map view paint text element.
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                return m_FontFamily;
            }

            set
            {
                if (value == null)
                {
                    throw new BaseFramework.Core.Exceptions.PropertyAssignmentException(value, nameof(FontFamily));
                }

                if (m_FontFamily != value)
                {
                    m_FontFamily = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font style of the map view paint text element.
        /// </summary>
        public System.Windows.FontStyle FontStyle
        {
            get
            {
                return m_FontStyle;
            }

            set
            {
                if (m_FontStyle != value)
                {
                    m_FontStyle = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font weight of the map view paint text element.
        /// </summary>
        public System.Windows.FontWeight FontWeight
        {
            get
            {
                return m_FontWeight;
            }

            set
            {
                if (m_FontWeight != value)
                {
                    m_FontWeight = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font stretch of the map view paint text element.
        /// </summary>
        public System.Windows.FontStretch FontStretch
        {
            get
            {
                return m_FontStretch;
            }

            set
            {
                if (m_FontStretch != value)
                {
                    m_FontStretch = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font size of the map view paint text element.
        /// </summary>
        public Double FontSize
        {
            get
            {
                return m_FontSize;
            }

            set
            {
                // Zero, negative, NaN and infinite sizes are rejected because they would give
                // degenerate or undefined text metrics and line spacing.
                if (value <= 0.0 || Double.IsNaN(value) || Double.IsInfinity(value))
                {
                    throw new BaseFramework.Core.Exceptions.PropertyAssignmentException(value, nameof(FontSize));
                }

                if (m_FontSize != value)
                {
                    m_FontSize = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text alignment of the map view paint text element.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get
            {
                return m_TextAlignment;
            }

            set
            {
                // Enum.IsDefined rejects values cast from integers that are outside the enum. An
                // undefined value would otherwise fall through to left alignment.
                if (!Enum.IsDefined(typeof(TextAlignment), value))
                {
                    throw new BaseFramework.Core.Exceptions.PropertyAssignmentException(value, nameof(TextAlignment));
                }

                if (m_TextAlignment != value)
                {
                    m_TextAlignment = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text brush of the map view paint text element.
        /// </summary>
        public Brush TextBrush
        {
            get
            {
                return m_TextBrush;
            }

            set
            {
                if (m_TextBrush != value)
                {
                    m_TextBrush = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the map view paint text element.
        /// </summary>
        public String Text
        {
            get
            {
                return m_Text;
            }

            set
            {
                if (value == null)
                {
                    throw new BaseFramework.Core.Exceptions.PropertyAssignmentException(value, nameof(Text));
                }

                if (m_Text != value)
                {
                    m_Text = value;
                    // Both CRLF and LF count as line breaks. StringSplitOptions.None keeps empty
                    // entries, so consecutive or trailing breaks produce blank lines, and an empty
                    // string yields one empty line.
                    m_Strings = new List<String>(m_Text.Split(new String[] { "\r\n", "\n" }, StringSplitOptions.None));
                    RaiseInvalidatedEvent();
                }
            }
        }

        #endregion Instance properties

        #region Instance constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewPaintTextElement"/> class with
        /// default settings.
        /// </summary>
        public MapViewPaintTextElement()
        {
            m_Bounds = new Rect(0.0, 0.0, 0.0, 0.0);
            m_FontFamily = new FontFamily(@"Segoe UI");
            m_FontStyle = FontStyles.Normal;
            m_FontWeight = FontWeights.Normal;
            m_FontStretch = FontStretches.Normal;
            m_FontSize = 14.0;
            m_TextAlignment = TextAlignment.Left;
            m_TextBrush = Brushes.Black;
            m_Text = String.Empty;
            // The list starts with one empty line so that it matches the empty text and has the
            // same shape that splitting an empty string produces.
            m_Strings = new List<String>(1);
            m_Strings.Add(String.Empty);
            m_Geometry = null;
        }

        #endregion Instance constructors

        #region Class methods

        /// <summary>
        /// Performs hit-test on this map view paint text element using given origin point.
        /// This method returns <b>true</b> if the origin point is over the map view paint text
        /// element; otherwise the method returns <b>false</b>.
        /// </summary>
        /// <param name="position">
        /// The origin point to hit-test the map view paint text element with.
        /// </param>
        /// <returns>
        /// The method yields <b>true</b> if the origin point is over the map view paint text
        /// element; otherwise the method yields <b>false</b>.
        /// </returns>
        public override Boolean Contains(Point position)
        {
            // The geometry exists only after the first Render call, so before that every hit-test
            // reports false. It holds the highlight (line box) geometry rather than the glyph
            // outlines, so a point in the gaps between letters still counts as a hit.
            return m_Geometry?.FillContains(position) ?? false;
        }

        /// <summary>
        /// Renders this map view paint text element using this map view renderer and this
        /// map view navigator, for the specified visual state.
        /// </summary>
        /// <param name="renderer">
        /// The map view renderer to use for rendering this paint text element.
        /// </param>
        /// <param name="navigator">
        /// The map view navigator to use for rendering this paint text element.
        /// </param>
        /// <param name="state">
        /// The visual state of this paint text element.
        /// </param>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator, VisualStateFlags state)
        {
            if (renderer == null)
            {
                throw new BaseFramework.Core.Exceptions.ParameterException(nameof(renderer), renderer);
            }

            if (navigator == null)
            {
                throw new BaseFramework.Core.Exceptions.ParameterException(nameof(navigator), navigator);
            }

            Brush brush;
            if (state.HasFlag(VisualStateFlags.Hovered))
            {
                // The hover colour replaces the text brush for the glyphs. The same colour is used
                // for the selection frame below.
                brush = new SolidColorBrush(Color.FromArgb((Byte)0xFF, (Byte)0, (Byte)120, (Byte)0xD8));
            }
            else
            {
                brush = m_TextBrush;
            }

            Point origin;
            Rect bounds;
            Geometry g;

            // The first clip is the map image area converted to target coordinates, intersected
            // with the visible target rectangle, so text never spills outside the map or the
            // viewport.
            g = Geometry.Combine(new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle)), new RectangleGeometry(navigator.TargetRectangle), GeometryCombineMode.Intersect, null);
            renderer.Context.PushClip(g);
            bounds = navigator.GetTargetCoords(m_Bounds);
            // The clip rectangle is one unit wider and taller than the bounds so that a dashed
            // frame drawn along the right and bottom edges is not cut off.
            g = new RectangleGeometry(new Rect(bounds.X, bounds.Y, bounds.Width + 1.0, bounds.Height + 1.0));
            renderer.Context.PushClip(g);
            Geometry geometry = Geometry.Empty;
            Geometry geometry2 = Geometry.Empty;
            Typeface typeface = new Typeface(m_FontFamily, m_FontStyle, m_FontWeight, m_FontStretch);
            // Line spacing is rounded up in unscaled font units before scaling, so every line
            // advances by a whole number of font units. For example, a line spacing factor of 1.33
            // at size 14 gives 18.62, rounded up to 19, which at a scale of 2.0 becomes 38.
            Double lineSpacing = Math.Ceiling(m_FontFamily.LineSpacing * m_FontSize) * navigator.Scale;
            // The line index still advances for empty strings, so blank lines keep their vertical
            // space even though nothing is built for them.
            for (Int32 i = 0; i < m_Strings.Count; i++)
            {
                if (m_Strings[i] != String.Empty)
                {
                    FormattedText text = renderer.GetFormattedText(m_Strings[i], typeface, m_FontSize, brush);
                    // Text width is measured in unscaled units and must be multiplied by the scale
                    // before it is compared with the bounds width, which is already in target
                    // units. For example, with bounds 200 wide, text 60 wide and a scale of 2.0,
                    // Right alignment gives 80 and Center gives 40. Text wider than the bounds
                    // gives a negative offset, and the clip then cuts it off.
                    Double columnOffset =
                        m_TextAlignment switch
                        {
                            TextAlignment.Right => bounds.Width - text.WidthIncludingTrailingWhitespace * navigator.Scale,
                            TextAlignment.Center => 0.5 * (bounds.Width - text.WidthIncludingTrailingWhitespace * navigator.Scale),

                            _ => 0.0,
                        };
                    // The transform scales the glyphs, which are built at the origin, and then
                    // moves each line to its row inside the bounds.
                    Transform transform = new MatrixTransform(navigator.Scale, 0.0, 0.0, navigator.Scale, bounds.X + columnOffset, bounds.Y + i * lineSpacing);
                    origin = new Point(0.0, 0.0);
                    // Combining with the empty geometry under a transform bakes the transform into
                    // a new geometry, so later unions work in target coordinates.
                    Geometry geometry3 = Geometry.Combine(text.BuildGeometry(origin), Geometry.Empty, GeometryCombineMode.Union, transform);
                    Geometry geometry4 = Geometry.Combine(text.BuildHighlightGeometry(origin), Geometry.Empty, GeometryCombineMode.Union, transform);
                    geometry = Geometry.Combine(geometry, geometry3, GeometryCombineMode.Union, null);
                    // Each accumulated geometry is frozen after every union because the result is
                    // kept past this call for hit-testing.
                    geometry.Freeze();
                    geometry2 = Geometry.Combine(geometry2, geometry4, GeometryCombineMode.Union, null);
                    geometry2.Freeze();
                }
            }
            // Because only non-empty lines are added, empty text leaves an empty geometry and
            // hit-tests then always fail.
            m_Geometry = geometry2;
            // All lines are drawn with a single call using the combined glyph geometry rather than
            // the formatted text objects.
            renderer.Context.DrawGeometry(brush, null, geometry);
            // This pops only the inner bounds clip. The frame below is then clipped by the map
            // area alone.
            renderer.Context.Pop();
            if (state.HasFlag(VisualStateFlags.Selected))
            {
                GuidelineSet guideline;
                guideline = new GuidelineSet();
                // Guidelines offset by half a unit snap the 1-unit pen to device pixels so the
                // dashed frame stays crisp.
                guideline.GuidelinesX.Add(bounds.Left + 0.5);
                guideline.GuidelinesX.Add(bounds.Right + 0.5);
                guideline.GuidelinesY.Add(bounds.Top + 0.5);
                guideline.GuidelinesY.Add(bounds.Bottom + 0.5);
                renderer.Context.PushGuidelineSet(guideline);
                Pen pen;
                pen = new Pen(new SolidColorBrush(Color.FromArgb((Byte)0xFF, (Byte)0, (Byte)120, (Byte)0xD8)), 1.0);
                pen.DashStyle = DashStyles.Dash;
                pen.DashCap = PenLineCap.Flat;
                pen.LineJoin = PenLineJoin.Round;
                renderer.Context.DrawRectangle(null, pen, bounds);
                renderer.Context.Pop();
            }
            // This pops the outer map clip pushed before drawing. The push and pop calls must stay
            // balanced, otherwise the clips leak into elements rendered after this one.
            renderer.Context.Pop();
        }
        #endregion Class methods
    }
}
