using System.Windows;
using System.Windows.Input;

namespace BaseFramework.ViewModels
{
    /// <summary>
    /// A button of a <see cref="DgBoxViewModel"/>.
    /// </summary>
    public class DgBoxButtonViewModel : ViewModel
    {
        /// <summary>
        /// Called with the button's context when it is pressed; true lets the box close with the
        /// button's result, false keeps the box open.
        /// </summary>
        public delegate bool PressingButtonCallback(object context);

        private readonly PressingButtonCallback m_Callback;
        private readonly object m_Context;

        public DgBoxButtonViewModel(string text, DgBoxButtonType type, DgBoxButtonResult result,
            PressingButtonCallback callback = null, object context = null)
        {
            Text = text;
            Type = type;
            Result = result;
            m_Callback = callback;
            m_Context = context;
        }

        public string Text { get; }

        public DgBoxButtonType Type { get; }

        public DgBoxButtonResult Result { get; }

        internal DgBoxViewModel Owner { get; set; }

        /// <summary>
        /// Presses the button; the parameter is the box's window, which it closes.
        /// </summary>
        public ICommand PressCommand => Cmd.Create<Window>(window =>
        {
            if (m_Callback == null || m_Callback(m_Context))
            {
                if (Owner != null)
                    Owner.Result = Result;
                window?.Close();
            }
        });
    }
}
