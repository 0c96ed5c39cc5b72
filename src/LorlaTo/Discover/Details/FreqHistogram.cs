/*
 * Draws a chart of signal strength against frequency for the networks in Dashboard.Default. It
 * shows a dashed grid labelled -10 to -90 on the left, channel frequency and number ticks along
 * the top and bottom, and one Bezier outline per network. Subclasses define the band through the
 * abstract members: which networks fit, channel frequencies, range start and length, a slope
 * factor, and the tick style. UpdateView rebuilds each shape in a fixed 1000x1000 model space.
 * OnPaint recomputes the plot rectangle and maps model points onto it. A click selects the curve
 * lying nearest above the pointer, and Dashboard events toggle visibility or trigger a repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using LorlaTo.Core;
using BaseFramework.Diagnostics;

namespace LorlaTo.Discover.Details {
    public abstract class FreqHistogram : Control {

        #region Fields

        /// <summary>
        /// One shape per dashboard row, rebuilt from scratch by UpdateView; its points stay in
        /// model space and are mapped to the screen on every paint or click.
        /// </summary>
        private readonly Dictionary<Row,Trapeze> m_Graphs;
        /// <summary>
        /// Model space: X runs from 0 to 1000 across the band, and Y runs from 0 at the top (signal
        /// 0) to 1000 at the bottom (signal -100).
        /// </summary>
        private readonly Rectangle  m_BaseRect;
        /// <summary>
        /// Set in OnPaint; OnMouseClick maps points with whatever rectangle the last paint left
        /// here.
        /// </summary>
        private Rectangle           m_InnerRect;
        private bool                m_IsShowingInactiveNetworks;

        #endregion

        #region Constructors

        public FreqHistogram () {
            m_Graphs    = new Dictionary<Row,Trapeze>();
            m_BaseRect  = new Rectangle(0, 0, 1000, 1000);
            m_InnerRect = new Rectangle();

            m_IsShowingInactiveNetworks = true;

            SetStyle (ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Dashboard.Default.CurrentChanged += Dashboard_CurrentChanged;
            // Dashboard.Default keeps these handlers, and so this control, alive until Dispose
            // removes them.
            Dashboard.Default.RowIsCheckedChanged += Dashboard_RowIsCheckedChanged;
        }

        #endregion

        #region Abstract Members

        protected abstract bool IsNetworkInRange (Network network);
        protected abstract int GetChannelFrequency (int i);
        protected abstract int GetRangeBegin ();
        protected abstract int GetRangeLength ();
        protected abstract double GetSlopeFactor ();
        protected abstract int[] GetChannelNumbers ();
        protected abstract bool IsTickLong (int index, int number);

        #endregion

        #region Public Members

        public bool IsShowingInactiveNetworks {

            get { return m_IsShowingInactiveNetworks; }

            set { m_IsShowingInactiveNetworks = value; }
        }

        /// <summary>
        /// Networks outside the subclass's band are skipped. Absent networks are drawn at their
        /// average signal, and present ones at their current signal.
        /// </summary>
        public void UpdateView () {
            m_Graphs.Clear();
            foreach (Row row in Dashboard.Default) {
                if (IsNetworkInRange(row.Network)) {
                    try {
                        // isLeft is true when SecondaryChannel is negative, which puts the
                        // secondary width on the left flank instead of the right.
                        Trapeze graph = new Trapeze(
                                BuildGraph(
                                        row.Network.IsAbsent ? row.Network.AverageSignal : row.Network.Signal,
                                        row.Network.Channel,
                                        row.Network.Width,
                                        row.Network.SecondaryWidth,
                                        row.Network.SecondaryChannel < 0
                                ),
                                row.Tone, row.IsChecked, !row.Network.IsAbsent);
                        m_Graphs.Add(row, graph);
                    }
                    catch (Exception error) {
                        // A row whose shape cannot be built is logged and left out, so the other
                        // networks still draw.
                        Program.Debugger.Log(
                                ImportanceType.Info, error,
                                String.Format("Unable to build graph for {0} with channel {1}.", row.Network.Ssid, row.Network.Channel)
                        );
                    }
                }

            }
            Invalidate();
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Returns "-10" to "-90" for i from 1 to 9, and an empty string otherwise, so the top grid
        /// line has no label.
        /// </summary>
        private String GetSignalLabel (int i) {
            if (!(0 < i && i < 10)) {
                return String.Empty;
            }
            return (-i * 10).ToString();
        }

        /// <summary>
        /// Insets the client area by 2 px on every side.
        /// </summary>
        private Rectangle GetOuterRect () {
            Rectangle outer = ClientRectangle;

            outer.X += 2;
            outer.Y += 2;
            outer.Width -= 4;
            outer.Height -= 4;
            return outer;
        }

        /// <summary>
        /// Reserves a left margin as wide as "-00" plus 3 px for signal labels. It reserves two
        /// text rows plus 5 px each at the top, because long ticks lift their frequency label into
        /// the upper row, and one row plus 5 px at the bottom for channel numbers.
        /// </summary>
        private Rectangle GetInnerRect (Graphics gs) {
            Rectangle outer = GetOuterRect();
            SizeF sSignal = gs.MeasureString("-00",  Font);
            SizeF sFreqBeg = gs.MeasureString("0000",   Font);
            SizeF sFreqEnd = gs.MeasureString("00",     Font);

            outer.X += (int) (sSignal.Width + 1) + 2;
            outer.Y += 2 * ((int) sFreqBeg.Height + 5);
            outer.Width -= (int) (sSignal.Width + 1) + 2;
            outer.Height -= 2 * ((int) sFreqBeg.Height + 5) + (int) sFreqEnd.Height + 5;
            return outer;
        }

        /// <summary>
        /// Linear map from model space onto m_InnerRect using integer arithmetic. For example, with
        /// an inner left of 40 and width 500, model X 370 becomes 40 + 370 × 500 / 1000 = 225.
        /// </summary>
        private Point Transform (Point point) {
            return new Point() {
                X = m_InnerRect.Left + (point.X - m_BaseRect.Left) * m_InnerRect.Width / m_BaseRect.Width,
                Y = m_InnerRect.Top + (point.Y - m_BaseRect.Top) * m_InnerRect.Height / m_BaseRect.Height
            };
        }

        /// <summary>
        /// Builds ten points, the 3n+1 count that DrawBeziers needs for three segments. These are a
        /// baseline start, a shoulder, a flat top, a doubled centre point, the mirrored top and
        /// shoulder, and a baseline end. For example, with begin 2400, range 100, frequency 2437,
        /// width 20, no extra width and rssi -50: a = 370, c = 100, b = 500 and t2 = 50, so the
        /// shape spans X 220 to 520.
        /// </summary>
        private List<Point> BuildGraph (double rssi, int channel, int width, int additional, Boolean isLeft) {
            int begin               = GetRangeBegin();
            int range               = GetRangeLength();
            double К                = GetSlopeFactor();
            int freq                = GetChannelFrequency(channel);
            List<Point> graph       = new List<Point>(10);
            int a                   = m_BaseRect.Left + m_BaseRect.Width * (freq - begin) / range;
            // Higher signal gives a smaller Y, meaning higher on screen; -50 maps to 500, halfway
            // down the model.
            int b                   = m_BaseRect.Top - (int) (m_BaseRect.Height * rssi / 100);
            int c_left              = m_BaseRect.Width * ((width / 2) + (isLeft ? additional : 0)) / range;
            int c_right             = m_BaseRect.Width * ((width / 2) + (isLeft ? 0 : additional)) / range;
            // Inset of the top's inner control points from each edge, scaled by the subclass slope
            // factor held in К.
            int t1                  = (int) (4 * К * m_BaseRect.Width) / range;
            // Flank spread grows with signal: rssi -100 gives no spread, and -50 gives 5 frequency
            // units.
            int t2                  = (int) (m_BaseRect.Width * ((rssi + 100) * 0.1) / range);


            graph.Add(new Point(a - c_left - t2,        m_BaseRect.Bottom));
            graph.Add(new Point(a - c_left - t2 / 16,   b + (m_BaseRect.Bottom - b) / 16));

            graph.Add(new Point(a - c_left,             b));
            graph.Add(new Point(a - c_left + t1,        b));

            // The centre point is added twice so that the count stays at ten, keeping the curve a
            // valid chain of three Bezier segments.
            graph.Add(new Point(a + (c_right - c_left) / 2, b));
            graph.Add(new Point(a + (c_right - c_left) / 2, b));

            graph.Add(new Point(a + c_right - t1,       b));
            graph.Add(new Point(a + c_right,            b));

            graph.Add(new Point(a + c_right + t2 / 16,  b + (m_BaseRect.Bottom - b) / 16));
            graph.Add(new Point(a + c_right + t2,       m_BaseRect.Bottom));
            return graph;
        }

        private void DrawHorisontalLines (Graphics gs) {
            for (int i = 0; i < 10; i++) {
                // Ten dashed lines at tenths of the height, matching model steps of 100, which are
                // 10 signal units each.
                int y = m_InnerRect.Top + i * m_InnerRect.Height / 10;

                using (Pen borderDraw = new Pen(Color.LightGray) { DashCap = DashCap.Round, DashPattern = new Single[] {1,1} }) {
                    gs.DrawLine(borderDraw, m_InnerRect.Left, y, m_InnerRect.Right, y);
                }

                using (Brush foreBrush = new SolidBrush(Color.FromArgb(60, 60, 60)))
                using (StringFormat format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center }) {
                    String text = GetSignalLabel(i);
                    SizeF size = gs.MeasureString(text, Font);

                    gs.DrawString(text, Font, foreBrush, new RectangleF (m_InnerRect.Left - (size.Width + 2), y - size.Height / 2, size.Width, size.Height), format);
                }
            }

            // The solid bottom line marks model Y 1000, the baseline every shape starts and ends
            // on.
            using (Pen borderDraw = new Pen(Color.DarkGray)) {
                gs.DrawLine(borderDraw, m_InnerRect.Left, m_InnerRect.Bottom, m_InnerRect.Right, m_InnerRect.Bottom);
            }
        }

        private void DrawVerticalLines (Graphics gs) {
            int[] channels  = GetChannelNumbers();
            int freq, x, heightOffset;
            int begin       = GetRangeBegin();
            int range       = GetRangeLength();

            for (int i = 0; i < channels.Length; i++) {
                int channel = channels[i];
                freq        = GetChannelFrequency(channel);
                // Same mapping as BuildGraph, but computed directly in screen space, so ticks line
                // up with shape centres.
                x           = m_InnerRect.Left + m_InnerRect.Width * (freq - begin) / range;
                SizeF size  = gs.MeasureString(freq.ToString(), Font);
                // Long ticks extend one text row higher so that their frequency label sits in the
                // upper of the two rows that GetInnerRect reserved.
                heightOffset = IsTickLong(i, channel) ? (int) (size.Height + 5) : 0;

                using (Pen borderDraw = new Pen(Color.DarkGray) { DashCap = DashCap.Round, DashPattern = new Single[]{1,1} }) {
                    gs.DrawLine(borderDraw, x, m_InnerRect.Top - heightOffset, x, m_InnerRect.Bottom);
                }

                using (Brush foreBrush = new SolidBrush(Color.FromArgb(60, 60, 60)))
                using (StringFormat format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center }) {
                    gs.DrawString(
                            freq.ToString(),
                            Font,
                            foreBrush,
                            new RectangleF() { X = (x - size.Width / 2), Y = (m_InnerRect.Top - heightOffset - (size.Height + 5)), Size = size },
                            format
                    );
                }

                size = gs.MeasureString(channel.ToString(), Font);
                using (Brush foreBrush = new SolidBrush(Color.FromArgb(60, 60, 60)))
                using (StringFormat format = new StringFormat() { Alignment = StringAlignment.Center,LineAlignment = StringAlignment.Center }) {
                    gs.DrawString(
                            channel.ToString(),
                            Font,
                            foreBrush,
                            new RectangleF() { X = (x - size.Width / 2), Y = m_InnerRect.Bottom + 5, Size = size },
                            format
                    );
                }
            }
        }

        private void DrawGraphs (Graphics gs) {
            if (m_Graphs.Count != 0) {

                // The graphics state is saved so the antialiasing set here is undone by Restore
                // after the shapes are drawn.
                GraphicsState state = gs.Save();
                gs.SmoothingMode = SmoothingMode.HighQuality;
                Point[] screenPoints;

                foreach (var item in m_Graphs) {
                    // Hidden rows are skipped, and absent rows are drawn only while inactive
                    // networks are shown; OnMouseClick applies the same filter.
                    if (item.Value.IsVisible && (item.Value.IsPresent || this.m_IsShowingInactiveNetworks)) {
                        screenPoints = item.Value.Points.Select(x => Transform(x)).ToArray();

                        // The current row gets a thicker outline and an 80-alpha fill closed along
                        // the baseline. Absent networks are dashed in both branches.
                        if (item.Key == Dashboard.Default.Current) {
                            using (Pen penDraw = new Pen(item.Value.Color,  2.5f) { LineJoin = LineJoin.Round , DashStyle = item.Value.IsPresent ? DashStyle.Solid : DashStyle.Dash })
                            {
                                gs.DrawBeziers(penDraw, screenPoints);
                            }

                            using (Brush fill = new SolidBrush(Color.FromArgb(80, item.Value.Color)))
                            using (GraphicsPath path = new GraphicsPath()) {
                                path.AddBeziers(screenPoints);
                                path.CloseFigure();
                                gs.FillPath(fill, path);
                            }
                        }
                        else
                        {
                            using (Pen penDraw = new Pen(item.Value.Color, 2.0f) { LineJoin = LineJoin.Round, DashStyle = item.Value.IsPresent ? DashStyle.Solid : DashStyle.Dash })
                            {
                                gs.DrawBeziers(penDraw, screenPoints);
                            }
                        }
                    }
                }
                gs.Restore(state);
            }
        }

        /// <summary>
        /// Finds control points c and g, which sit just left and just right of the click; ties go
        /// to the higher point. It interpolates straight between them, not along the Bezier. Since
        /// b.X equals a.X, the result is (click Y - line Y) / click Y. For example, a click at Y
        /// 300 under a line at Y 150 gives 0.5. NaN means the line is below the click, above the
        /// top, or not spanning the click's X.
        /// </summary>
        private Double GetGraphRate (Point[] arr, Point o) {
            PointF a = new PointF(o.X, 0);
            PointF b = o;
            PointF? nullablePoint_c = default(PointF?);
            PointF? nullablePoint_g;
            Double slope;

            foreach (Point point in arr) {
                if (point.X <= b.X && (!nullablePoint_c.HasValue || nullablePoint_c.Value.X < point.X || (nullablePoint_c.Value.X == point.X && point.Y < nullablePoint_c.Value.Y))) {
                    nullablePoint_c = point;
                }
            }

            nullablePoint_g = default(PointF?);
            foreach (Point point in arr) {
                if (b.X < point.X && (!nullablePoint_g.HasValue || point.X < nullablePoint_g.Value.X || (nullablePoint_g.Value.X == point.X && point.Y < nullablePoint_g.Value.Y))) {
                    nullablePoint_g = point;
                }
            }

            if (nullablePoint_c.HasValue && nullablePoint_g.HasValue) {
                slope = b.Y - nullablePoint_c.Value.Y - (nullablePoint_g.Value.Y - nullablePoint_c.Value.Y) * ((b.X - nullablePoint_c.Value.X) / (nullablePoint_g.Value.X - nullablePoint_c.Value.X));
                slope = slope / (b.Y - a.Y - (nullablePoint_g.Value.Y - nullablePoint_c.Value.Y) * ((b.X - a.X) / (nullablePoint_g.Value.X - nullablePoint_c.Value.X)));
                if (0 <= slope && slope <= 1) {
                    return slope;
                }
            }

            return Double.NaN;
        }

        #endregion

        protected override void OnPaint (PaintEventArgs args) {
            base.OnPaint(args);
            m_InnerRect = GetInnerRect(args.Graphics);

            DrawHorisontalLines(args.Graphics);
            DrawVerticalLines(args.Graphics);
            DrawGraphs(args.Graphics);
        }

        protected override void OnMouseClick (MouseEventArgs args) {
            base.OnMouseClick(args);

            // Smaller ratios mean the curve is closer above the click, so the first key wins.
            SortedList<Double,Row> rowsBySlope = new SortedList<Double,Row>();
            foreach (var item in m_Graphs) {
                if (item.Value.IsVisible && (item.Value.IsPresent || this.m_IsShowingInactiveNetworks)) {
                    Point[] screenPoints = item.Value.Points.Select(x => Transform(x)).ToArray();
                    Double slope = GetGraphRate(screenPoints, args.Location);
                    if (!Double.IsNaN(slope)) {
                        // Equal ratios are nudged up so that the first row enumerated keeps the
                        // lowest key.
                        while (rowsBySlope.ContainsKey(slope)) {
                            slope += 0.0001;
                        }
                        rowsBySlope.Add(slope, item.Key);
                    }
                }
            }

            if (rowsBySlope.Count != 0) {
                Dashboard.Default.Current = rowsBySlope.First().Value;
                Invalidate();
            }
        }

        private void Dashboard_RowIsCheckedChanged (object sender, RowEventArgs args) {
            Trapeze point;
            // Only rows that have a built shape are updated; other rows are ignored.
            if (m_Graphs.TryGetValue(args.Row, out point)) {
                point.IsVisible = args.Row.IsChecked;
                Invalidate();
            }
        }

        private void Dashboard_CurrentChanged (Object sender, EventArgs args) {
            Invalidate();
        }

        protected override void Dispose (bool disposing) {
            if (disposing) {
                Dashboard.Default.CurrentChanged -= Dashboard_CurrentChanged;
                Dashboard.Default.RowIsCheckedChanged -= Dashboard_RowIsCheckedChanged;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// One network's shape: model-space points, a colour, a visibility flag that starts from the
    /// row's checked state and can change, and a presence flag fixed when UpdateView built it.
    /// </summary>
    internal class Trapeze {
        private readonly IEnumerable<Point> m_Points;
        private readonly Color m_Color;
        private Boolean m_IsVisible;
        private readonly Boolean m_IsPresent;

        public Trapeze(IEnumerable<Point> points, Color color, Boolean visible, Boolean present) {
            m_Points = points;
            m_Color = color;
            m_IsVisible = visible;
            m_IsPresent = present;
        }

        public IEnumerable<Point> Points { get { return m_Points; } }

        public Color Color { get { return m_Color; } }

        public Boolean IsVisible {
            get { return m_IsVisible; }
            set { m_IsVisible = value; }
        }

        public Boolean IsPresent { get { return m_IsPresent; } }

    }
}
