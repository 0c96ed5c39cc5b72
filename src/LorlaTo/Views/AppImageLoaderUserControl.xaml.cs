using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents an application image loader user control.</para>
    /// </summary>
    public partial class AppImageLoaderUserControl : UserControl
    {
        /// <summary>
        /// <para>Initializes new instance of <see cref="AppImageLoaderUserControl"/> class.</para>
        /// </summary>
        public AppImageLoaderUserControl()
        {
            // Builds the control from its XAML markup.
            this.InitializeComponent();
        }
    }
}
