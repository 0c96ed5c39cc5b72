using System;
using System.Windows;
using LorlaTo.ViewModels.Planning;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Zone combination window.
    /// </summary>
    public partial class ZoneCombinationWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZoneCombinationWindow"/> class.
        /// </summary>
        public ZoneCombinationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Queues work at Background priority, so previews load after the window has rendered and
        /// input is still handled.
        /// </summary>
        private void Defer(Action action)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, action);
        }

        private void Window_Loaded(object sender, RoutedEventArgs args)
        {
            if (DataContext is ZoneCombinationViewModel viewModel)
            {
                // The view model is given the deferral callback so preview loading is spread over
                // dispatcher idle time.
                viewModel.BeginLoadPreviews(Defer);
            }
        }
    }
}
