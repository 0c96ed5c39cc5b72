/*
 * Code-behind for the yes/no request window, which only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace LorlaTo.Deployment.Views
{
    public partial class YesNoRequestWindow : Window
    {
        #region Ctor(s)

        public YesNoRequestWindow()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
