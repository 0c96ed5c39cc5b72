using System.Windows;
using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents the window shown while a long operation runs; the operation starts once the
    /// window is loaded, and the view model closes the window when it ends.</para>
    /// </summary>
    public partial class WaitWindow : Window
    {
        public WaitWindow(WaitViewModel model)
        {
            InitializeComponent();
            DataContext = model;
            Loaded += (sender, args) =>
            {
                if (model.BeginOperationCommand.CanExecute(this))
                {
                    model.BeginOperationCommand.Execute(this);
                }
            };
        }
    }
}
