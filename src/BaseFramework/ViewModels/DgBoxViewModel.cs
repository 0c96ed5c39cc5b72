using System.Collections.ObjectModel;

using BaseFramework.Exceptions;

namespace BaseFramework.ViewModels
{
    /// <summary>
    /// A dialog box: caption, message, an optional explanation and its buttons. The button
    /// pressed sets <see cref="Result"/>; a box closed without one answers
    /// <see cref="DgBoxButtonResult.Cancel"/>.
    /// </summary>
    public class DgBoxViewModel : ViewModel
    {
        private DgBoxButtonResult m_Result;

        public DgBoxViewModel(string caption, string message, string explanation, params DgBoxButtonViewModel[] buttons)
        {
            if (buttons == null)
                throw new ParameterException(nameof(buttons), buttons);

            Caption = caption;
            Message = message;
            Explanation = explanation;
            Buttons = new ReadOnlyCollection<DgBoxButtonViewModel>(buttons);
            foreach (var button in buttons)
                button.Owner = this;
            m_Result = DgBoxButtonResult.Cancel;
        }

        public string Caption { get; }

        public string Message { get; }

        /// <summary>
        /// The smaller text under the message, or null.
        /// </summary>
        public string Explanation { get; }

        public ReadOnlyCollection<DgBoxButtonViewModel> Buttons { get; }

        public DgBoxButtonResult Result
        {
            get => m_Result;
            set
            {
                if (m_Result != value)
                {
                    m_Result = value;
                    RaisePropertyChangedEvent(nameof(Result));
                }
            }
        }
    }
}
