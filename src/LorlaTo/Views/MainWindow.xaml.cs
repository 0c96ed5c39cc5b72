using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents the program's main window; Navigator.Main gives it the MainViewModel as its
    /// DataContext, and closing it ends the application.</para>
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
