/*
 * Draws one line of text in a grid cell, with chosen character ranges boxed by a two-tone
 * highlight. The value must be a boxed MarkedTextCell.Params holding the text and the ranges.
 * GetPreferredSize measures that text to size the cell. PaintContent measures each range with the
 * same StringFormat it uses to draw the text, so the boxes line up with the glyphs;
 * MarkedTextColumn sets this cell as the template for its rows.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Discover.Components
{
    internal sealed class MarkedTextCell : PaintedCell
    {
        #region Types
        internal struct Params
        {
            private readonly string m_Text;
            private readonly CharacterRange[] m_Markers;

            public string Text
            {
                get
                {
                    return m_Text;
                }
            }

            public CharacterRange[] Markers
            {
                get
                {
                    return m_Markers;
                }
            }

            /// <summary>
            /// Text may not be null (ParameterException). Markers are copied into a new array, and
            /// a null collection becomes an empty one, so a Params built here never has null
            /// Markers.
            /// </summary>
            public Params(string text, System.Collections.Generic.ICollection<CharacterRange> markers = null)
            {
                if(text == null)
                    throw new ParameterException("text", text);

                m_Text = text;

                if (markers == null)
                    m_Markers = new CharacterRange[0];
                else
                {
                    m_Markers = new CharacterRange[markers.Count];
                    markers.CopyTo(m_Markers, 0);
                }
            }
        }
        #endregion

        #region Constants

        /// <summary>
        /// PADDING insets the highlight boxes from the top and bottom, and ADDITIONAL_WIDTH adds
        /// slack to the preferred width; both are scaled by DPI.
        /// </summary>
        private const int PADDING = 2;
        private const int ADDITIONAL_WIDTH = 10;

        #endregion

        #region Variables

        private readonly float[] m_GradientPositions;
        private readonly Color[] m_GradientColors;
        private readonly Color[] m_HighlightedGradientColors;
        private readonly Color m_BorderColor;
        private readonly Color m_HighlightedBorderColor;

        #endregion
    
        #region Constructors

        public MarkedTextCell()
        {
            // The stops at 0.49 and 0.50 make a near-hard edge: the upper half of each highlight
            // is one flat color and the lower half another.
            m_GradientPositions = new[] { 0, 0.49f, 0.50f, 1f };
            m_GradientColors = new[] { Color.FromArgb(255, 190, 210, 240), Color.FromArgb(255, 190, 210, 240), Color.FromArgb(255, 160, 180, 220), Color.FromArgb(255, 160, 180, 220) };
            m_HighlightedGradientColors = new[] { Color.FromArgb(255, 60, 70, 180), Color.FromArgb(255, 60, 70, 180), Color.FromArgb(255, 20, 30, 180), Color.FromArgb(255, 20, 30, 180) };
            m_BorderColor = Color.FromArgb(255, 160, 180, 220);
            m_HighlightedBorderColor = Color.FromArgb(255, 20, 30, 180);
            ValueType = typeof(Params);
        }

        #endregion

        #region Class methods

        /// <summary>
        /// Width and height come from the text in this row's value, measured with a regular-style
        /// copy of the cell font as PaintContent uses. Example at 120 DPI (scale 1.25): an 83.2 x
        /// 15.1 measurement gives 84 + 12.5, truncated to 96, by 16.
        /// </summary>
        protected override Size GetPreferredSize(Graphics gs, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            // DPI scaling factors
            var dpi = new PointF(gs.DpiX / 96.0f, gs.DpiY / 96.0f);

            // Construct a font that does not have underlined style
            SizeF size;
            var params_ = (Params)GetValue(rowIndex); 
            using(var font = new Font(cellStyle.Font, FontStyle.Regular))
            {
                // Measure the text
                size = gs.MeasureString(params_.Text, font);
            }
            return new Size((int)(Math.Ceiling(size.Width) + dpi.X * ADDITIONAL_WIDTH), (int)Math.Ceiling(size.Height));
        }

        protected override void PaintContent(Graphics gs, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Push cell rendering origin
            var gstate = gs.Save();
            gs.TranslateTransform(cellBounds.Left, cellBounds.Top);

            // DPI scaling factors
            var dpi = new PointF(gs.DpiX / 96.0f, gs.DpiY / 96.0f);

            // Cell rendering bounds
            var rect = new RectangleF(new PointF(1,0), cellBounds.Size);
            
            // Graphic primitives
            using(var overlay = new LinearGradientBrush(rect, Color.Empty, Color.Empty, LinearGradientMode.Vertical))
            using(var fill = new SolidBrush(Color.Empty))
            using(var border = new Pen(Color.Empty))
            using(var format = new StringFormat()) 
            using(var font = new Font(cellStyle.Font, FontStyle.Regular))
            {
                var channels = new ColorBlend();
                channels.Positions = m_GradientPositions;

                // Switch between rendering modes
                if(cellState.HasFlag(DataGridViewElementStates.Selected)) 
                {
                    // Selected cells switch to dark-blue boxes and to the style's selection text
                    // color.
                    channels.Colors = m_HighlightedGradientColors;
                    border.Color = m_HighlightedBorderColor;
                    fill.Color = cellStyle.SelectionForeColor;
                }
                else
                {
                    channels.Colors = m_GradientColors;
                    border.Color = m_BorderColor;
                    fill.Color = cellStyle.ForeColor;
                }
                overlay.InterpolationColors = channels;

                // Mark every marker character
                format.Alignment = StringAlignment.Near;
                // Vertical centering, no wrapping and ellipsis trimming keep the text on one line;
                // MeasureCharacterRanges below uses this same format, so the marker boxes fall
                // where DrawString places the characters.
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.FormatFlags = StringFormatFlags.NoWrap;
                // GDI+ accepts at most 32 measurable ranges; each range is a start index and a
                // length into Text.
                format.SetMeasurableCharacterRanges(((Params)value).Markers);

                // Highlight marked character ranges
                foreach(var region in gs.MeasureCharacterRanges(((Params)value).Text, font, rect, format))
                {
                    // Only the horizontal extent of each measured region is kept. The box height
                    // is the cell height minus the scaled padding at top and bottom: a 20 px cell
                    // at 96 DPI gives y = 2 and height 16.
                    var markedRect = region.GetBounds(gs);
                    var r = new RectangleF(markedRect.X, rect.Y + PADDING * dpi.Y, markedRect.Width, rect.Height - 2.0f * (PADDING * dpi.Y));
                    // Boxes are filled before the text is drawn, so the characters stay on top.
                    gs.FillRectangle(overlay, r);
                    // Subtracting 1 keeps the 1 px outline inside the filled box.
                    gs.DrawRectangle(border, r.X, r.Y, r.Width - 1, r.Height - 1);
                }

                // Draw the text
                gs.DrawString(((Params)value).Text, font, fill, rect, format);
            }
            gs.Restore(gstate);
        }

        #endregion
    }

    internal sealed class MarkedTextColumn : DataGridViewColumn
    {
        public MarkedTextColumn()
        {
            // Rows added to this column get copies of this MarkedTextCell template.
            CellTemplate = new MarkedTextCell();
        }
    }
}
