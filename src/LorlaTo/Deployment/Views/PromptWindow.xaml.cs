/*
 * Code-behind for the prompt dialog; it only loads its XAML.
 */
using System.Windows;

namespace LorlaTo.Deployment.Views
{
    public partial class PromptWindow : Window
    {
        public PromptWindow() { InitializeComponent(); }
    }
}
