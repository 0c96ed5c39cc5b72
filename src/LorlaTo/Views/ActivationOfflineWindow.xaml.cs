using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents a activation offline window.</para>
    /// </summary>
    public partial class ActivationOfflineWindow : Window
    {
        /// <summary>
        /// <para>Initializes new instance of <see cref="ActivationOfflineWindow"/> class.</para>
        /// </summary>
        public ActivationOfflineWindow()
        {
            // Builds the window from its XAML markup; no other setup is done here.
            this.InitializeComponent();
        }
    }
}
