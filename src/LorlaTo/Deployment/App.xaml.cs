/*
 * Starts the installer: sets the localization culture, then shows the main window bound to a
 * deployer and starts that deployer.
 */
using System.Threading;
using LorlaTo.Deployment.ViewModels.Main;
using LorlaTo.Deployment.Views;

namespace LorlaTo.Deployment
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public sealed partial class App
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        public App()
        {
            Localization.LangBridge.Culture = Thread.CurrentThread.CurrentUICulture;
        }

        #endregion

        #region Override methods

        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            var deployer = new Models.Deployer();
            {
                var window = new MainWindow();
                window.DataContext = new MainViewModel(deployer);
                window.Show();
            }
            // Start runs only after the view model has received the deployer, so a Started handler
            // attached while the view model was being built is in place when the event fires.
            deployer.Start();
            base.OnStartup(e);
        }

        #endregion
    }

}
