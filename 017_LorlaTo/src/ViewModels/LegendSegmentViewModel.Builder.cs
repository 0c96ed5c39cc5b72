/*
 * Holds the display data for one discrete legend entry: its color, width, label and a tag copied
 * from the legend sector it came from. LegendViewModel creates these, and all entries of one
 * visualization type get the same width. Only IsHighlighted can change after construction, and it
 * notifies bindings only when its value actually changes.
 */
using System;
using System.Windows.Media;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    public class LegendSegmentViewModel : ViewModel
    {
        private readonly Color m_BackgroundColor;
        private readonly double m_Width;
        private readonly string m_Text;
        /// <summary>
        /// Passed through unchanged. Its type and use are left to consumers.
        /// </summary>
        private readonly Object m_Tag;

        private bool m_IsHighlighted;

        public Color BackgroundColor
        {
            get
            {
                return m_BackgroundColor;
            }
        }

        public double Width
        {
            get
            {
                return m_Width;
            }
        }

        public string Text
        {
            get
            {
                return m_Text;
            }
        }

        public object Tag
        {
            get
            {
                return m_Tag;
            }
        }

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

        public LegendSegmentViewModel(Color background, double width, string text, object tag)
        {
            m_BackgroundColor = background;
            m_Width = width;
            m_Text = text;
            m_Tag = tag;

            // Every segment starts unhighlighted.
            m_IsHighlighted = false;
        }
    }
}
