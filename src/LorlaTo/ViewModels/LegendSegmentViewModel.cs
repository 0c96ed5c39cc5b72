using System.Windows.Media;

using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    /// <summary>A "baked" segment that represents a segment of a legend.</summary>
    public class LegendSegmentViewModel : ViewModel
    {
        private readonly Color m_BackgroundColor;
        /// <summary>
        /// No range is enforced; the value is passed straight to the binding and is taken as given.
        /// </summary>
        private readonly double m_Width;
        private readonly string m_Text;
        /// <summary>
        /// Any object can be the tag, and it is never read here; it lets callers map a segment back
        /// to its value.
        /// </summary>
        private readonly object m_Tag;

        /// <summary>Gets the background color of a legend segment.</summary>
        /// <value>The background color of a legend segment.</value>
        public Color BackgroundColor { get { return m_BackgroundColor; } }

        /// <summary>Gets the width of a legend segment.</summary>
        /// <value>The width of a legend segment.</value>
        public double Width { get { return m_Width; } }

        /// <summary>Gets the value that defines a text of a legend segment.</summary>
        /// <value>A value that defines a text of a legend segment.</value>
        public string Text { get { return m_Text; } }

        /// <summary>Gets the value that identifies a value of a legend segment.</summary>
        /// <value>A value that identifies a value of a legend segment.</value>
        public object Tag { get { return m_Tag; } }

        /// <summary>
        /// Changes only through the setter below, which raises a notification only when the value
        /// actually changes.
        /// </summary>
        private bool m_IsHighlighted;

        /// <summary>Gets or sets the value indicating whether a segment is highlighted.</summary>
        /// <value><c>true</c> if a segment is highlighted.</value>
        public bool IsHighlighted
        {
            get
            {
                return m_IsHighlighted;
            }
            set
            {
                if (m_IsHighlighted != value)
                {
                    m_IsHighlighted = value;
                    RaisePropertyChangedEvent("IsHighlighted");
                }
            }
        }

        /// <summary>Initializes a new instance of the <see cref="LegendSegmentViewModel"/> class.</summary>
        /// <param name="background">The background color of a legend segment.</param>
        /// <param name="width">The width of a legend segment.</param>
        /// <param name="text">The value that defines a text of a legend segment.</param>
        /// <param name="tag">The value that identifies a value of a legend segment.</param>
        public LegendSegmentViewModel(Color background, double width, string text, object tag)
        {
            m_BackgroundColor = background;
            m_Width = width;
            m_Text = text;
            m_Tag = tag;
            // Segments always start out not highlighted.
            m_IsHighlighted = false;
        }
    }
}
