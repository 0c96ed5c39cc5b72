using BaseFramework.ViewModels;
using System.Windows.Media;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Legend segment view model for the Predictive Map visualization.
    /// </summary>
    public class PredictiveMapLegendSegmentViewModel : ViewModel
    {
        #region Data Members

        /// <summary>
        /// Every field but the highlight flag is fixed at construction, so a segment never changes
        /// after it is built; a change of legend replaces the segments instead.
        /// </summary>
        private readonly Color m_BackgroundColor;
        private readonly double m_Width;
        private readonly string m_Text;
        private readonly object m_Tag;
        private bool m_IsHighlighted;

        #endregion //Data Members

        #region Properties

        /// <summary>
        /// Gets the segment background color.
        /// </summary>
        public Color BackgroundColor
        {
            get { return m_BackgroundColor; }
        }

        /// <summary>
        /// Gets the segment width.
        /// </summary>
        public double Width
        {
            get { return m_Width; }
        }

        /// <summary>
        /// Gets the segment text.
        /// </summary>
        public string Text
        {
            get { return m_Text; }
        }

        /// <summary>
        /// Gets the segment tag.
        /// </summary>
        public object Tag
        {
            get { return m_Tag; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the segment is highlighted.
        /// </summary>
        public bool IsHighlighted
        {
            // The only mutable state of a segment, meant to be toggled from outside, for example
            // when the pointer is over the matching part of the map.
            get { return m_IsHighlighted; }
            set
            {
                if (m_IsHighlighted != value)
                {
                    m_IsHighlighted = value;
                    RaisePropertyChangedEvent(nameof(IsHighlighted));
                }
            }
        }

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveMapLegendSegmentViewModel"/> class.
        /// </summary>
        /// <param name="background">The segment background color.</param>
        /// <param name="width">The segment width.</param>
        /// <param name="text">The segment text.</param>
        /// <param name="tag">The segment tag.</param>
        public PredictiveMapLegendSegmentViewModel(Color background, double width, string text, object tag = null)
        {
            m_BackgroundColor = background;
            m_Width = width;
            m_Text = text;
            m_Tag = tag;

            // Segments always start unhighlighted; only the IsHighlighted setter changes this, and
            // it raises a change notice only on a real change.
            m_IsHighlighted = false;
        }

        #endregion //Constructor
    }
}
