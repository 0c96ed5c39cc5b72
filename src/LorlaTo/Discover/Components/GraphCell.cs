/*
 * Draws a filled area chart inside a grid cell from normalized points carried in the cell value.
 * The value must be a boxed GraphCell.Params. PaintContent turns its points into a closed
 * GraphicsPath with GetSmoothPath, clips to the cell's interior, then fills and strokes the path:
 * with a green-to-red gradient normally, or with flat translucent white when the cell is selected.
 * GraphColumn sets this cell as the template for its rows.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Discover.Components
{
    internal sealed class GraphCell : PaintedCell
    {
        #region Types
        internal struct Params
        {
            private readonly PointF[] m_Points;

            public PointF[] Points
            {
                get
                {
                    return m_Points;
                }
            }

            /// <summary>
            /// Copies the list into a new array, so later changes to the caller's list do not reach
            /// the painted graph; a null list throws ParameterException.
            /// </summary>
            public Params(IList<PointF> points)
            {
                if(points == null)
                    throw new ParameterException("points", points);

                m_Points = new PointF[points.Count];
                points.CopyTo(m_Points, 0);
            }
        }
        #endregion

        #region Variables

        /// <summary>
        /// The stops at 0, 0.3, 0.6, 0.9 and 1 pair with the five colors in each gradient array
        /// below; ColorBlend needs Positions and Colors of equal length.
        /// </summary>
        private readonly float[] m_GradientPositions;
        private readonly Color[] m_ForegroundGradientColors;
        private readonly Color[] m_BorderGradientColors;
        private readonly Color m_HighlightedForegroundColor;
        private readonly Color m_HighlightedBorderColor;

        #endregion

        #region Constructors

        public GraphCell()
        {
            m_GradientPositions = new[] { 0, 0.3f, 0.6f, 0.9f, 1 };
            m_ForegroundGradientColors = new[] { Color.FromArgb(150, 0, 180, 0), Color.FromArgb(150, 0, 180, 0), Color.FromArgb(150, 255, 165, 0), Color.FromArgb(150, 255, 0, 0), Color.FromArgb(150, 255, 0, 0) };
            m_BorderGradientColors = new[] { Color.FromArgb(255, 0, 180, 0), Color.FromArgb(255, 0, 180, 0), Color.FromArgb(255, 255, 165, 0), Color.FromArgb(255, 255, 0, 0), Color.FromArgb(255, 255, 0, 0) };
            m_HighlightedForegroundColor = Color.FromArgb(150, 255, 255, 255);
            m_HighlightedBorderColor = Color.FromArgb(255, 255, 255, 255);
            ValueType = typeof(Params);
        }

        #endregion

        #region Class methods

        /// <summary>
        /// Builds the area under a smoothed curve. Point X and Y are fractions of the drawing area:
        /// X = 0 lands at the right edge and X = 1 at the left, Y = 0 at the bottom and Y = 1 at
        /// the top. At least one point is needed; with an empty array the closing indexes fall
        /// below zero.
        /// </summary>
        private GraphicsPath GetSmoothPath(Rectangle rect, PointF[] points)
        {
            // Assemble points and connect them with Bezier curves
            var count = 3 * points.Length;
            var pts = new Point[count];
            var types = new byte[count];
            for (var i = 0; i < points.Length; i++)
            {
                if (i == 0)
                {
                    var p = points[i];
                    pts[i] = new Point(rect.Width - (int)(p.X * rect.Width), rect.Height - (int)(p.Y * (rect.Height - 1)));
                    types[i] = (byte)PathPointType.Start;
                }
                else
                {
                    var p = points[i];
                    var q = points[i - 1];
                    // Both control points sit halfway between the two samples horizontally, the
                    // first at the previous height and the second at the new height, so each
                    // segment leaves one sample level and arrives level at the next. Example: a
                    // 100 x 40 area and point (0.25, 0.5) map to (100 - 25, 40 - 19) = (75, 21).
                    pts[3 * i - 2] = new Point(rect.Width - (int)(0.5f * (p.X + q.X) * rect.Width), rect.Height - (int)(q.Y * (rect.Height - 1)));
                    types[3 * i - 2] = (byte)PathPointType.Bezier;
                    pts[3 * i - 1] = new Point(rect.Width - (int)(0.5f * (p.X + q.X) * rect.Width), rect.Height - (int)(p.Y * (rect.Height - 1)));
                    types[3 * i - 1] = (byte)PathPointType.Bezier;
                    pts[3 * i] = new Point(rect.Width - (int)(p.X * rect.Width), rect.Height - (int)(p.Y * (rect.Height - 1)));
                    types[3 * i] = (byte)PathPointType.Bezier;
                }
            }
            // Drops to the bottom-left and then the bottom-right corner; the CloseSubpath flag on
            // the last point closes the shape back to the first sample so it can be filled.
            pts[3 * (points.Length - 1) + 1] = new Point(0, rect.Height);
            types[3 * (points.Length - 1) + 1] = (byte)PathPointType.Line;
            pts[3 * (points.Length - 1) + 2] = new Point(rect.Width, rect.Height);
            types[3 * (points.Length - 1) + 2] = (byte)((int)PathPointType.CloseSubpath + PathPointType.Line);

            // Draw graph
            return new GraphicsPath(pts, types);
        }

        /// <summary>
        /// Uses the same mapping and closing corners as GetSmoothPath but with straight segments
        /// and n + 2 points, and scales Y by the full height rather than height - 1.
        /// </summary>
        private GraphicsPath GetPath(Rectangle rect, PointF[] points)
        {
            // Assemble points and connect them with lines
            var count = points.Length + 2;
            var pts = new Point[count];
            var types = new byte[count];
            for (var i = 0; i < points.Length; i++)
            {
                var p = points[i];
                pts[i] = new Point(rect.Width - (int)(p.X * rect.Width), rect.Height - (int)(p.Y * rect.Height));
                types[i] = (byte)(i == 0 ? PathPointType.Start : PathPointType.Line);
            }
            pts[points.Length] = new Point(0, rect.Height);
            types[points.Length] = (byte)PathPointType.Line;
            pts[points.Length + 1] = new Point(rect.Width, rect.Height);
            types[points.Length + 1] = (byte)((int)PathPointType.CloseSubpath + PathPointType.Line);

            // Draw graph
            return new GraphicsPath(pts, types);
        }
        
        /// <summary>
        /// value must be a boxed Params, or the unboxing cast fails. The path is built in the
        /// translated, cell-local coordinates and drawn within the clip set on rect.
        /// </summary>
        protected override void PaintContent(Graphics gs, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Push cell rendering origin
            var gstate = gs.Save();
            gs.SmoothingMode = SmoothingMode.HighQuality;
            gs.TranslateTransform(cellBounds.Left, cellBounds.Top);

            // Calculate drawing area: cellBounds except for right, left, and bottom borders
            var rect = new Rectangle(1, 1, cellBounds.Width - 3, cellBounds.Height - 2);

            // Clip cell area
            gs.SetClip(rect);

            // Create graph shape
            var path = GetSmoothPath(rect, ((Params)value).Points);

            // Graphic primitives
            using(var overlay = new LinearGradientBrush(rect, Color.Empty, Color.Empty, 270f))
            using(var fill = new SolidBrush(Color.Empty))
            using(var border = new Pen(Color.Empty))
            {
                // The 270-degree angle runs the gradient upward, so position 0 is the bottom:
                // green up to 30% of the height, blending through orange at 60% to red from 90%
                // up.
                var channels = new ColorBlend();
                channels.Positions = m_GradientPositions;
                border.LineJoin = LineJoin.Round;
                border.StartCap = LineCap.Round;
                border.EndCap = LineCap.Round;

                // Fill graph
                if (cellState.HasFlag(DataGridViewElementStates.Selected))
                {
                    // Selected rows drop the gradient and use a flat translucent white fill with
                    // an opaque white outline.
                    fill.Color = m_HighlightedForegroundColor;
                    gs.FillPath(fill, path);

                    // Stroke graph
                    border.Color = m_HighlightedBorderColor;
                    gs.DrawPath(border, path);
                }
                else
                {
                    // The shared gradient brush fills first with the translucent colors; only then
                    // are its colors swapped to the opaque border set and handed to the pen, so
                    // these steps must stay in this order.
                    channels.Colors = m_ForegroundGradientColors;
                    overlay.InterpolationColors = channels;
                    gs.FillPath(overlay, path);

                    // Stroke graph
                    channels.Colors = m_BorderGradientColors;
                    overlay.InterpolationColors = channels;
                    border.Brush = overlay;
                    gs.DrawPath(border, path);
                }
            }
            gs.Restore(gstate);
        }

        #endregion
    }

    internal sealed class GraphColumn : DataGridViewColumn
    {
        public GraphColumn()
        {
            // Rows added to this column get copies of this GraphCell template.
            CellTemplate = new GraphCell();
        }
    }
}
