/*
 * Provides a grid column whose header shows a custom-painted, DPI-scaled rounded check box with
 * checked, unchecked and indeterminate looks, while its body cells use the standard check box
 * cell. The header cell stores the state and a gray-out flag, and PaintContent reads both each
 * time it paints, after the base class has drawn the background and border. Setting either
 * property only stores the value; nothing here asks the grid to repaint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Discover.Components
{
    internal sealed class CheckBoxColumn : DataGridViewColumn
    {
        public CheckBoxColumn()
        {
            // Only the header is custom; rows get the stock check box cell as their template.
            HeaderCell = new CheckBoxHeaderCell();
            CellTemplate = new DataGridViewCheckBoxCell();
        }
    }

    internal sealed class CheckBoxHeaderCell : PaintedHeaderCell
    {
        #region Constants

        private const int PADDING = 4;
        private const int SIZE = 14;
        private const float FACE = 2.0f;
        private const float RADIUS = 0.15f;
        private const float SQUARE = 0.3f;

        #endregion

        #region Variables

        /// <summary>
        /// Chooses which of the three looks PaintContent draws; starts as Unchecked.
        /// </summary>
        private CheckState m_CheckBoxState;
        private bool m_IsGrayedOut;
        /// <summary>
        /// Each of these is a two-stop vertical gradient, top color first, applied to the shared
        /// overlay brush through LinearColors.
        /// </summary>
        private readonly Color[] m_BackgroundGradientColors;
        private readonly Color[] m_ForegroundOverlayGradientColors;
        private readonly Color[] m_IndeterminateSquareOverlayGradientColors;
        private readonly Color m_BorderColor;
        private readonly Color m_ForegroundColor;
        private readonly Color m_TickShadowColor;
        private readonly Color m_TickColor;
        private readonly Color m_GrayedOutColor;

        #endregion

        #region Properties

        public CheckState CheckBoxState
        {
            get
            {
                return m_CheckBoxState;
            }
            set
            {
                // Enum.IsDefined rejects integers cast to CheckState that are not one of its three
                // values, so PaintContent never gets a state it has no branch for; such a value
                // throws PropertyAssignmentException and the old state is kept.
                if(!Enum.IsDefined(typeof(CheckState), value))
                    throw new PropertyAssignmentException(value, "CheckBoxState");

                m_CheckBoxState = value;
            }
        }

        /// <summary>
        /// When true, PaintContent lays a translucent white layer over its drawing after the
        /// state-specific parts.
        /// </summary>
        public bool IsGrayedOut
        {
            get
            {
                return m_IsGrayedOut;
            }
            set
            {
                m_IsGrayedOut = value;
            }
        }

        #endregion
    
        #region Constructors

        public CheckBoxHeaderCell()
        {
            m_BackgroundGradientColors = new[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 255, 255, 255) };
            m_ForegroundOverlayGradientColors = new[] { Color.FromArgb(20, 255, 255, 255), Color.FromArgb(20, 150, 150, 150) };
            m_IndeterminateSquareOverlayGradientColors = new[] { Color.FromArgb(20, 255, 255, 255), Color.FromArgb(0, 255, 255, 255) };
            m_CheckBoxState = CheckState.Unchecked;
            m_IsGrayedOut = false;
            m_BorderColor = Color.FromArgb(255, 180, 180, 180);
            m_ForegroundColor = Color.FromArgb(255, 60, 60, 60);
            m_TickShadowColor = Color.FromArgb(20, 0, 0, 0);
            m_TickColor = Color.FromArgb(255, 255, 255, 255);
            m_GrayedOutColor = Color.FromArgb(160, 255, 255, 255);
            this.ValueType = typeof(CheckState);
        }

        #endregion

        #region Class methods

        /// <summary>
        /// The size depends only on the DPI of gs, not on the style, row or constraint: the box
        /// plus padding on both sides.
        /// </summary>
        protected override Size GetPreferredSize(Graphics gs, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            // Standard checkbox size
            var dpi = new PointF(gs.DpiX / 96.0f, gs.DpiY / 96.0f);
            // Example: 14 + 4 + 4 = 22 logical pixels; on a 144 DPI screen the scale is 1.5,
            // giving 33 x 33.
            const int PREFERRED_SIZE = SIZE + PADDING + PADDING;
            return new Size((int)(dpi.X * PREFERRED_SIZE), (int)(dpi.Y * PREFERRED_SIZE));
        }

        protected override void PaintContent(Graphics gs, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // DPI scaling factors
            var dpi = new PointF(gs.DpiX / 96.0f, gs.DpiY / 96.0f);
            // The box sits PADDING from the cell's top-left in cell-local coordinates; at 96 DPI
            // that is (4, 4, 14, 14).
            var checkbox = new Rectangle((int)(dpi.X * PADDING), (int)(dpi.Y * PADDING), (int)(dpi.X * SIZE), (int)(dpi.Y * SIZE));

            // Push cell rendering origin
            var gstate = gs.Save();
            gs.SmoothingMode = SmoothingMode.HighQuality;
            // After this translation every coordinate below is relative to the cell's top-left
            // corner; Restore at the end undoes it along with the smoothing mode, so later grid
            // painting is not affected.
            gs.TranslateTransform(cellBounds.Left, cellBounds.Top);

            // Center the checkbox if there's additional space
            var offset = (int)Math.Floor((double)(cellBounds.Height - dpi.Y * SIZE) / 2);
            // Centering never moves the box above the padding: a 30 px tall cell gives (30 - 14) /
            // 2 = 8, so Y becomes 8; a 20 px cell gives 3, so Y stays 4. The horizontal position
            // is not centered.
            checkbox.Y = Math.Max(checkbox.Y, offset);

            // Draw a round-square checkbox (widget)
            var roundness = 2 * RADIUS * Math.Min(checkbox.Width, checkbox.Height);
            var path = new GraphicsPath(FillMode.Winding);
            path.AddArc(checkbox.Right - roundness, checkbox.Top, roundness, roundness, 270, 90);
            path.AddArc(checkbox.Right - roundness, checkbox.Bottom - roundness, roundness, roundness, 0, 90);
            path.AddArc(checkbox.Left, checkbox.Bottom - roundness, roundness, roundness, 90, 90);
            path.AddArc(checkbox.Left, checkbox.Top, roundness, roundness, 180, 90);
            path.CloseFigure();

            // Checkmark (tick) that we are about to render
            var tick = new[] 
                           { 
                                new PointF(checkbox.X + 0.25f * checkbox.Width, checkbox.Y + 0.55f * checkbox.Height), 
                                new PointF(checkbox.X + 0.40f * checkbox.Width, checkbox.Y + 0.70f * checkbox.Height), 
                                new PointF(checkbox.X + 0.75f * checkbox.Width, checkbox.Y + 0.35f * checkbox.Height)
                           };
            // Margins are 30% of each side, floored: a 14 px box gives 4, so the indeterminate
            // square is 6 x 6 and inset by 4. Like the tick points above, it is worked out after
            // the Y adjustment, so it follows the centered box.
            var margins = new Point((int)Math.Floor(SQUARE * checkbox.Width), (int)Math.Floor(SQUARE * checkbox.Height));
            var square = new Rectangle(checkbox.X + margins.X, checkbox.Y + margins.Y, checkbox.Width - 2 * margins.X, checkbox.Height - 2 * margins.Y);
            
            // Fill the checkbox
            using(var overlay = new LinearGradientBrush(path.GetBounds(), Color.Empty, Color.Empty, LinearGradientMode.Vertical))
            using(var fill = new SolidBrush(Color.Empty))
            using(var border = new Pen(Color.Empty))
            {
                // The overlay gradient spans the path bounds, and each branch sets its own
                // LinearColors before filling; the pen and the solid brush are reused by setting
                // Color before each use.
                if(CheckBoxState == CheckState.Checked)
                {
                    // Fill
                    fill.Color = m_ForegroundColor;
                    gs.FillPath(fill, path);

                    // Overlay
                    overlay.LinearColors = m_ForegroundOverlayGradientColors;
                    gs.FillPath(overlay, path);

                    // Outline
                    border.Color = m_ForegroundColor;
                    gs.DrawPath(border, path);

                    // Draw checkmark
                    border.LineJoin = LineJoin.Miter;
                    // Square caps and miter joins give the tick sharp ends.
                    border.StartCap = LineCap.Square;
                    border.EndCap = LineCap.Square;
                    
                    // Shadow
                    border.Color = m_TickShadowColor;
                    // The shadow pen is twice as wide as the tick (4 px against 2 px at 96 DPI)
                    // and is drawn first, so the thin white tick sits centered on a faint dark
                    // band.
                    border.Width = 2.0f * dpi.X * 2;
                    gs.DrawLines(border, tick);

                    // Tick
                    border.Color = m_TickColor;
                    border.Width = dpi.X * 2;
                    gs.DrawLines(border, tick);
                }
                else
                {
                    // Fill
                    overlay.LinearColors = m_BackgroundGradientColors;
                    // Unchecked and indeterminate share the light background gradient and the gray
                    // outline.
                    gs.FillPath(overlay, path);

                    // Outline
                    border.Color = m_BorderColor;
                    gs.DrawPath(border, path);

                    // Draw square
                    if(CheckBoxState == CheckState.Indeterminate)
                    {
                        // Inside square
                        var priorSmoothingMode = gs.SmoothingMode;
                        // Antialiasing is turned off for the inner square so its edges fall on
                        // whole pixels; the previous mode is put back right after.
                        gs.SmoothingMode = SmoothingMode.Default;
                        fill.Color = m_ForegroundColor;
                        gs.FillRectangle(fill, square);
                        overlay.LinearColors = m_IndeterminateSquareOverlayGradientColors;
                        gs.FillRectangle(overlay, square);
                        border.Color = m_ForegroundColor;
                        gs.DrawRectangle(border, square);
                        gs.SmoothingMode = priorSmoothingMode;
                    }
                }

                // Gray-out
                if (IsGrayedOut)
                {
                    // This runs for every state and after all other drawing, so the translucent
                    // white fill (alpha 160) dims what lies under it.
                    fill.Color = m_GrayedOutColor;
                    gs.FillRectangle(fill, cellBounds);
                }
            }
            gs.Restore(gstate);
        }

        #endregion
    }
}
