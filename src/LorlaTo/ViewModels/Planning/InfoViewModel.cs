/*
 * Holds a single text string for binding and notifies listeners when that text changes.
 */
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels.Planning
{
    public class InfoViewModel : ViewModel
    {
        private string m_Text;

        public string Text
        {
            get { return m_Text; }
            set
            {
                // Only an actual change raises "Text".
                if (m_Text != value)
                {
                    m_Text = value;
                    RaisePropertyChangedEvent("Text");
                }
            }
        }

        public InfoViewModel(string text)
        {
            m_Text = text;
        }
    }
}
