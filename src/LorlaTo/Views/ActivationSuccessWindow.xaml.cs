using System;
using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents a activation success window.</para>
    /// </summary>
    public partial class ActivationSuccessWindow : Window
    {
        /// <summary>
        /// <para>Initializes new instance of <see cref="ActivationSuccessWindow"/> class.</para>
        /// </summary>
        public ActivationSuccessWindow()
        {
            this.InitializeComponent();
        }

        private void ExploreButton_Click(Object sender, RoutedEventArgs e)
        {
            // Closing is the only action on this button; no result is set.
            this.Close();
        }
    }
}
