using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents a about window.</para>
    /// </summary>
    public partial class AboutWindow : Window
    {
        /// <summary>
        /// <para>Initializes new instance of <see cref="AboutWindow"/> class.</para>
        /// </summary>
        public AboutWindow()
        {
            // Builds the window from its XAML markup.
            this.InitializeComponent();
        }
    }
}
