using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using static System.Math;

namespace LorlaTo.Discover.Details
{
    public partial class Chart
    {
        /// <summary>
        ///     The horizontal line color.
        /// </summary>
        private readonly Color m_HorizontalLineColor;

        /// <summary>
        ///     The horizontal border color.
        /// </summary>
        private readonly Color m_HorizontalBorderColor;

        /// <summary>
        ///     The vertical line color.
        /// </summary>
        private readonly Color m_VerticalLineColor;

        /// <summary>
        ///     The label color.
        /// </summary>
        private readonly Color m_LabelColor;

        /// <summary>
        ///     The scroll border color.
        /// </summary>
        private readonly Color m_ScrollLineColor;

        /// <summary>
        ///     The scroll color.
        /// </summary>

        private readonly Color m_ScrollColor;
        /// <summary>
        ///     The scroll hovered color.
        /// </summary>
        private readonly Color m_ScrollHoveredColor;

        /// <summary>
        ///     The tip background color.
        /// </summary>
        private readonly Color m_TipBackgroundColor;
        /// <summary>
        ///     The tip border color.
        /// </summary>
        private readonly Color m_TipBorderColor;

        /// <summary>
        ///     The short time label pattern.
        /// </summary>
        private readonly String m_ShortTimeLabelPattern;
        /// <summary>
        ///     The long time label pattern.
        /// </summary>
        private readonly String m_LongTimeLabelPattern;

        /// <summary>
        ///     The padding.
        /// </summary>
        private Int32 m_ChartPadding;

        /// <summary>
        ///     The margins between a grid and a label.
        /// </summary>
        private Int32 m_LabelMargin;

        /// <summary>
        ///     The scrollbar thickness.
        /// </summary>
        private Int32 m_ScrollThickness;

        /// <summary>
        ///     The distance from a scroll to a label.
        /// </summary>
        private Int32 m_ScrollMargin;

        /// <summary>
        ///     The minimum scroll width.
        /// </summary>
        private Int32 m_ScrollMinSize;

        /// <summary>
        ///     A grid rectangle.
        /// </summary>
        private Rectangle m_GridRectangle;

        /// <summary>
        ///     A scroll box rectangle.
        /// </summary>
        private Rectangle m_ScrollBoxRectangle;

        /// <summary>
        ///     A scroll rectangle.
        /// </summary>
        private Rectangle m_ScrollRectangle;

        /// <summary>
        ///     A tip box rectangle.
        /// </summary>

        private Rectangle m_TipBoxRectangle;
        /// <summary>
        ///     The canvas range.
        /// </summary>
        private Range m_Canvas;
        /// <summary>
        ///     The view range.
        /// </summary>
        private Range m_View;

        /// <summary>
        ///     The drawings.
        /// </summary>
        private readonly Dictionary<Row, Polygon> m_Drawings;

        /// <summary>
        ///     The mouse offset from a scroll image origin.
        /// </summary>
        private Int32 m_Offset;
        /// <summary>
        ///     True if a scroll is currently visible.
        /// </summary>
        private Boolean m_IsScrollVisible;
        /// <summary>
        ///     True if a scroll is currently being dragged.
        /// </summary>
        private Boolean m_IsScrollTracked;
        /// <summary>
        ///     True is a mouse hovers on a scroll.
        /// </summary>
        private Boolean m_IsScrollHovered;

        /// <summary>
        ///     True if the display must be refreshed.
        /// </summary>
        private Boolean m_MustBeUpdated;

        /// <summary>
        ///     The tip origin.
        /// </summary>
        private Int32 m_TipOrigin;
        /// <summary>
        ///     True is a tip is visible.
        /// </summary>
        private Boolean m_IsTipVisible;
        /// <summary>
        ///     True if the first update occured.
        /// </summary>
        private Boolean m_IsFirstUpdate;
        /// <summary>
        ///     A show tip timer.
        /// </summary>
        private readonly Timer m_ShowTipTimer;
        /// <summary>
        ///     A hide tip timer.
        /// </summary>
        private readonly Timer m_HideTipTimer;
    }
}
